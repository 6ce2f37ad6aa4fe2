// Stand-in for the repository client SDK: whether a user may change the account's own password.
namespace Obnevio.RepositoryAccess
{
    public partial class UserInfo
    {
        /// <summary>The store keeps no restriction on changing passwords: any user not disabled may.</summary>
        public bool CanChangePassword
        {
            get { return !IsDisabled; }
        }
    }
}
