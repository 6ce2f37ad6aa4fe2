// Stand-in for the repository client SDK: the kept versions by position.
namespace Obnevio.RepositoryAccess
{
    public partial class VersionHistory
    {
        public int Length { get { return m_versions.Count; } }

        /// <summary>The version at this 0-based position, oldest first.</summary>
        public IDocumentVersion this[int index]
        {
            get { return m_versions[index]; }
        }
    }
}
