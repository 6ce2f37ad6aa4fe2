// Stand-in for the repository client SDK: whether a session's user holds feature rights.
namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        bool HasAllFeatureRights(FeatureRights rights);
    }
}
