// Stand-in for the repository server's database: a freeze (legal hold) on entries and everything in them.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class RmFreezeRecord
    {
        public int Id;
        public string Reason = "";
        public DateTime ExpectedEnd = DateTime.MaxValue;
        /// <summary>The frozen entries with the time each was frozen.</summary>
        public Dictionary<int, DateTime> Entries = new Dictionary<int, DateTime>();
    }
}
