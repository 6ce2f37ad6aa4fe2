using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.OutlookImport
{
    /// <summary>
    /// The lines of a mail file, read one at a time; Peek looks at the next line without taking it
    /// (null at the end).
    /// </summary>
    sealed class LineReader
    {
        private readonly IList<string> m_lines;
        private int m_next;

        public LineReader(IList<string> lines)
        {
            m_lines = lines;
        }

        public bool AtEnd
        {
            get { return m_next >= m_lines.Count; }
        }

        public string Peek()
        {
            return AtEnd ? null : m_lines[m_next];
        }

        public string Pop()
        {
            return AtEnd ? null : m_lines[m_next++];
        }
    }
}
