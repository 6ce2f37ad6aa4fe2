// Stand-in for the repository client SDK: the kept versions of a document, oldest first.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class VersionHistory : IEnumerable<IDocumentVersion>
    {
        private readonly List<DocumentVersion> m_versions;

        internal VersionHistory(List<DocumentVersion> versions)
        {
            m_versions = versions;
        }

        /// <summary>The version with that number, or null.</summary>
        public DocumentVersion GetVersion(int version)
        {
            return m_versions.FirstOrDefault(v => v.Version == version);
        }

        public IEnumerator<IDocumentVersion> GetEnumerator()
        {
            return m_versions.Cast<IDocumentVersion>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
