// Stand-in for the repository client SDK: the warnings of a long operation (entries a briefcase export left out) and their log.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Obnevio.RepositoryAccess
{
    public partial class LongOperation
    {
        private List<string> m_warnings = new List<string>();

        /// <summary>An operation whose work the caller has done, with the warnings it gave.</summary>
        internal LongOperation(IEnumerable<string> warnings)
        {
            m_warnings.AddRange(warnings);
            IsOpen = true;
            IsCompleted = true;
            PercentComplete = 100;
        }

        public int WarningCount { get { return m_warnings.Count; } }

        public bool HasLog { get { return m_warnings.Count > 0; } }

        /// <summary>The warnings, one a line.</summary>
        public Stream GetLogFile()
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\r\n", m_warnings)));
        }
    }
}
