// Stand-in for the repository client SDK: whether the session may only read. The store has no retrieval-only accounts; feature rights are the account's; personal stamps are the user's.
namespace Obnevio.RepositoryAccess
{
    public partial class Session
    {
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool HasAllFeatureRights(FeatureRights rights)
        {
            return (FeatureRights & rights) == rights;
        }

        public System.Collections.Generic.IEnumerable<StampInfo> EnumPersonalStamps()
        {
            return Stamp.EnumPersonal(this);
        }
    }
}
