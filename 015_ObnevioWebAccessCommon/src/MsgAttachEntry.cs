using System;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// An attachment taken out of an imported mail and kept as an upload, for the client to import
    /// as its own document.
    /// </summary>
    [Serializable]
    public class MsgAttachEntry
    {
        public string ImportToken;
        public string Filename;
        public string FileExt;
        public string ContentType;

        public MsgAttachEntry(string fn, Token tok, string fe, string contentType)
        {
            ImportToken = tok.ToString();
            Filename = fn;
            FileExt = fe;
            ContentType = contentType;
        }
    }
}
