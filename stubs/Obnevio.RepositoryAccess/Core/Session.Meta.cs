// Stand-in for the repository client SDK: whether a session's user holds all of some feature rights.
namespace Obnevio.RepositoryAccess
{
    public partial class Session
    {
        public bool HasAllFeatureRights(FeatureRights rights)
        {
            return (FeatureRights & rights) == rights;
        }
    }
}
