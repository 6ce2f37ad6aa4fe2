// Stand-in for the repository server's database: a running or finished instance of a business process (what the workflow server writes), with its journal.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class BusinessProcessInstanceRecord
    {
        public long Id;
        public string Name;
        public int BusinessProcessId;
        public int EntryId;
        public string Status = "";
        public DateTime StartTimeUtc;
        public DateTime EndTimeUtc;
        public string UserInstructions = "";
        public List<JournalEntryRecord> Journal = new List<JournalEntryRecord>();
    }
}
