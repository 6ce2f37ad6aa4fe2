// Stand-in for the repository client SDK: the privileges of a trustee read through Trustee.GetInfo(AccountReference, ...).
namespace Obnevio.RepositoryAccess
{
    public partial class TrusteeInfo
    {
        public Privileges Privileges { get; set; }

        public bool HasAnyPrivileges(Privileges privileges)
        {
            return (Privileges & privileges) != 0;
        }
    }
}
