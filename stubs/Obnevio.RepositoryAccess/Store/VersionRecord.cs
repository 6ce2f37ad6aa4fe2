// Stand-in for the repository server's version history: one kept version of a document.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    [System.Serializable]
    internal class VersionRecord
    {
        public int Version;
        public DateTime Created;
        public string CreatorSid;
        public string Comment = "";
        public string Name;
        public List<PageRecord> Pages = new List<PageRecord>();
        public EdocRecord Edoc;
        public Dictionary<string, List<object>> Fields = new Dictionary<string, List<object>>();
    }
}
