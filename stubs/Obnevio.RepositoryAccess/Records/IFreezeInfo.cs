// Stand-in for the repository client SDK: what callers use of a freeze.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Records
{
    public interface IFreezeInfo
    {
        int FreezeId { get; }
        string Reason { get; set; }
        DateTime ExpectedEndDate { get; set; }
        /// <summary>The frozen entry the freeze reaches the entry it was looked up for through (the entry itself or a folder above it).</summary>
        int OriginEntryId { get; }
        DateTime FreezeDate { get; }
        IList<int> EntryIds { get; }
        void DeleteEntry(int entryId);
        void Save();
    }
}
