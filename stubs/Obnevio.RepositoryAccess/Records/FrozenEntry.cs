// Stand-in for the repository client SDK: an entry a freeze was put on, with the time.
using System;

namespace Obnevio.RepositoryAccess.Records
{
    public class FrozenEntry
    {
        internal FrozenEntry(int entryId, DateTime frozenDate)
        {
            EntryId = entryId;
            FrozenDate = frozenDate;
        }

        public int EntryId { get; private set; }
        public DateTime FrozenDate { get; private set; }
    }
}
