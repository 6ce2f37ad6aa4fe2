// Stand-in for the repository client SDK: a forward-only reader of journal entries.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class JournalReader
    {
        readonly List<JournalEntry> m_entries;
        int m_index = -1;

        internal JournalReader(List<JournalEntry> entries)
        {
            m_entries = entries;
        }

        public bool Read()
        {
            return ++m_index < m_entries.Count;
        }

        public JournalEntry Item { get { return m_entries[m_index]; } }
    }
}
