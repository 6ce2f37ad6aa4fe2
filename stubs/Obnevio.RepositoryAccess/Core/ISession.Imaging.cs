// Stand-in for the repository client SDK: whether the session may only read (a retrieval licence); whether it has all of some feature rights; the user's personal stamps.
namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        bool IsReadOnly { get; }
        bool HasAllFeatureRights(FeatureRights rights);
        System.Collections.Generic.IEnumerable<StampInfo> EnumPersonalStamps();
    }
}
