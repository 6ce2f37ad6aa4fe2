using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The link an attachment imported on its own gets to the mail it came from: the mail's
    /// document and the link options (the keys of the import's link options).
    /// </summary>
    [Serializable]
    public class MsgLinkData
    {
        public int SrcDocId;
        public Dictionary<string, object> LinkOpts;

        public MsgLinkData(int srcDocId, Dictionary<string, object> linkOpts)
        {
            SrcDocId = srcDocId;
            LinkOpts = linkOpts;
        }
    }
}
