// Stand-in for the repository server's search table: a search run by a session, with its results.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class SearchRecord
    {
        public string Id;
        public string Query;
        public string SessionToken;
        public DateTime Created;
        public List<int> Results = new List<int>();
        public Dictionary<int, int> HitCounts = new Dictionary<int, int>();
    }
}
