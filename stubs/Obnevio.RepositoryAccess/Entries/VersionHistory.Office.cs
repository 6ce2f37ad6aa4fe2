// Stand-in for the repository client SDK: the number of kept versions.
namespace Obnevio.RepositoryAccess
{
    public partial class VersionHistory
    {
        public int Count { get { return m_versions.Count; } }
    }
}
