// Stand-in for the repository client SDK: the number of documents in a version group (the check-in dialogs).
namespace Obnevio.RepositoryAccess
{
    public partial class VersionGroup
    {
        public int VersionCount { get { return Versions.Count; } }
    }
}
