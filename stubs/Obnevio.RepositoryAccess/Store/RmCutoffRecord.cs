// Stand-in for the repository server's database: a cutoff criterion (cutoff instruction).
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class RmCutoffRecord
    {
        public int Id;
        public string Name;
        public string Description = "";
        public int Type;
        public int Interval;
        public int CycleId;
        public List<int> EventIds = new List<int>();
        public bool AnyEvent;
        public int LinkTypeId;
        public int TriggerAction;
        public int TriggerLocationId;
    }
}
