// Stand-in for the repository server's database: one entry of a business process instance's journal.
using System;

namespace Obnevio.RepositoryAccess.Store
{
    internal class JournalEntryRecord
    {
        public long Id;
        public string Schema;
        public string Text;
        public DateTime TimeStampUtc;
    }
}
