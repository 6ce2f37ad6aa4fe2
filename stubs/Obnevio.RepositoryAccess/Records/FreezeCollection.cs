// Stand-in for the repository client SDK: the freezes on an entry.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Records
{
    public class FreezeCollection : RecordsInfoReader<IFreezeInfo>
    {
        internal FreezeCollection(List<IFreezeInfo> freezes) : base(freezes)
        {
            Count = freezes.Count;
        }

        public int Count { get; private set; }
    }
}
