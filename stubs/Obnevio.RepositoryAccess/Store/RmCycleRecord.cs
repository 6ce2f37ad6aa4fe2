// Stand-in for the repository server's database: a calendar cycle, the months of the year (or days of the week) at which it comes round.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class RmCycleRecord
    {
        public int Id;
        public string Code;
        public string Description = "";
        public int Type;
        /// <summary>Month (1-12) or day of the week (0-6) of each item, with the item's description.</summary>
        public List<KeyValuePair<int, string>> Items = new List<KeyValuePair<int, string>>();
    }
}
