/*
 * Describes a token-addressed file; GetReadStream opens its content only when GetFile streams it.
 */
using System;
using System.IO;

namespace Obnevio.Integration.Wopi
{
    public class WopiPhysicalFileInfo
    {
        public string Name;
        public string Extension;
        public long Size;
        public DateTime LastModified;
        public Func<FileStream> GetReadStream;
        public string Token;
    }
}
