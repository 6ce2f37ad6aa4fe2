// Stand-in for the repository client SDK: a repository account as the administration pages create, change and save it.
using System;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class AccountInfo
    {
        protected AccountInfo()
        {
            Description = "";
        }

        public int Id { get; private set; }
        public string Description { get; set; }
        public bool ReadonlyAccess { get; set; }
        public FeatureRights FeatureRights { get; set; }
        public Privileges Privileges { get; set; }
        /// <summary>The session a new account is saved through.</summary>
        public Session Session { get; set; }

        internal virtual void Load(StoreData data, AccountRecord r, Session session)
        {
            Id = r.Id;
            Session = session;
            FeatureRights = (FeatureRights)r.FeatureRights;
            Privileges = (Privileges)r.Privileges;
            TrusteeExtraRecord x;
            if (data.TrusteeExtras.TryGetValue(r.Sid, out x))
            {
                Description = x.Description;
                ReadonlyAccess = x.ReadOnlyAccess;
            }
        }

        /// <summary>Only groups have linked directory accounts.</summary>
        public virtual void UnlinkWindowsAccount(SecurityIdentifier sid)
        {
        }

        internal virtual void SaveTo(StoreData data, AccountRecord r)
        {
        }

        /// <summary>Creates the account when it is new (then it has its SID), else writes its changes. Needs the trustee privilege.</summary>
        public void Save()
        {
            if (Session == null)
                throw new InvalidOperationException("The account has no session to be saved through.");
            Session s = Session;
            bool isUser = this is UserInfo;
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TrusteeAdmin) == 0)
                    throw new AccessDeniedException("Changing accounts needs the trustee privilege.");
                if (string.IsNullOrWhiteSpace(Name))
                    throw new ArgumentException("An account needs a name.");
                AccountRecord r = Sid == null ? null : data.Accounts.FirstOrDefault(a => a.Sid == Sid.Value);
                if (data.Accounts.Any(a => a != r && string.Equals(a.Name, Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("An account named " + Name + " already exists.");
                if (r == null)
                {
                    r = new AccountRecord { Id = data.NextAccountId++, IsUser = isUser };
                    r.Sid = RepositoryStore.LocalSidPrefix + r.Id;
                    data.Accounts.Add(r);
                    Id = r.Id;
                    Sid = new SecurityIdentifier(r.Sid);
                    TrusteeType = isUser ? TrusteeType.LocalUser : TrusteeType.LocalGroup;
                }
                r.Name = Name;
                r.FeatureRights = (int)FeatureRights;
                r.Privileges = (int)Privileges;
                TrusteeExtraRecord x = data.ExtraOf(r.Sid);
                x.Description = Description ?? "";
                x.ReadOnlyAccess = ReadonlyAccess;
                SaveTo(data, r);
            });
        }
    }
}
