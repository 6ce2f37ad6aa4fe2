// Stand-in for the repository client SDK: one entry of a business process instance's journal.
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class JournalEntry
    {
        internal JournalEntry(JournalEntryRecord r)
        {
            Id = r.Id;
            Schema = r.Schema;
            Text = r.Text;
            TimeStamp = r.TimeStampUtc;
        }

        public long Id { get; private set; }
        public string Schema { get; private set; }
        public string Text { get; private set; }
        /// <summary>In UTC.</summary>
        public DateTime TimeStamp { get; private set; }
    }
}
