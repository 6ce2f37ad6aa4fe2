// Stand-in for the repository server's electronic file table: the electronic file of a document.
using System;

namespace Obnevio.RepositoryAccess.Store
{
    [System.Serializable]
    internal class EdocRecord
    {
        public string MimeType = "";
        public string Extension = "";
        public long Size;
        public DateTime Modified;
    }
}
