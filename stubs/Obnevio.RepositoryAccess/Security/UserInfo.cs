// Stand-in for the repository client SDK: a repository user account's record.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class UserInfo : AccountInfo, IUserInfo
    {
        public UserInfo()
        {
        }

        internal UserInfo(AccountRecord r) : base(r)
        {
            IsDisabled = r.IsDisabled;
        }

        public bool IsDisabled { get; set; }

        /// <summary>Set only to give the user a new password when it is saved.</summary>
        public string Password { internal get; set; }

        internal override void SaveTo(StoreData data, AccountRecord r)
        {
            r.IsDisabled = IsDisabled;
            if (Password != null)
                RepositoryStore.SetPassword(r, Password);
        }
    }
}
