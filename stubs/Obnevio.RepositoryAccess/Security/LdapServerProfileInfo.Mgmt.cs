// Stand-in for the repository client SDK: a directory (LDAP) server profile's connection settings, created, changed and saved.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class LdapServerProfileInfo
    {
        private Session m_session;

        public LdapServerProfileInfo()
        {
            Name = "";
            ServerName = "";
            DistinguishedNameBase = "";
            LdapUserName = "";
            UniqueAttribute = "";
        }

        public string ServerName { get; set; }
        public string DistinguishedNameBase { get; set; }
        public LdapSchemaType SchemaType { get; set; }
        public LdapAuthenticationType AuthenticationType { get; set; }
        public bool IsUsingTls { get; set; }
        public string LdapUserName { get; set; }
        /// <summary>Set only to change the password the repository signs in with.</summary>
        public string LdapPassword { internal get; set; }
        public string UniqueAttribute { get; set; }

        internal LdapServerProfileInfo Load(StoreData data, LdapServerProfileRecord r, Session session)
        {
            m_session = session;
            ServerName = r.Server ?? "";
            LdapServerProfileDetailRecord d;
            if (data.LdapServerProfileDetails.TryGetValue(r.Id, out d))
            {
                DistinguishedNameBase = d.DistinguishedNameBase;
                SchemaType = (LdapSchemaType)d.SchemaType;
                AuthenticationType = (LdapAuthenticationType)d.AuthenticationType;
                IsUsingTls = d.IsUsingTls;
                LdapUserName = d.LdapUserName;
                UniqueAttribute = d.UniqueAttribute;
            }
            return this;
        }

        internal void SaveTo(StoreData data, LdapServerProfileRecord r)
        {
            r.Name = Name;
            r.Server = ServerName;
            r.Port = IsUsingTls ? 636 : 389;
            LdapServerProfileDetailRecord d;
            if (!data.LdapServerProfileDetails.TryGetValue(r.Id, out d))
                data.LdapServerProfileDetails[r.Id] = d = new LdapServerProfileDetailRecord();
            d.DistinguishedNameBase = DistinguishedNameBase ?? "";
            d.SchemaType = (int)SchemaType;
            d.AuthenticationType = (int)AuthenticationType;
            d.IsUsingTls = IsUsingTls;
            d.LdapUserName = LdapUserName ?? "";
            d.UniqueAttribute = UniqueAttribute ?? "";
            if (LdapPassword != null)
                d.LdapPassword = LdapPassword;
        }

        /// <summary>Writes the changed profile; needs the trustee privilege.</summary>
        public void Save()
        {
            LdapServerProfile.Write(m_session, data =>
            {
                LdapServerProfileRecord r = data.LdapServerProfiles.FirstOrDefault(x => x.Id == Id);
                if (r == null)
                    throw new ObjectNotFoundException("Directory server profile " + Id + " not found.");
                SaveTo(data, r);
            });
        }

        /// <summary>A searcher of this profile's directory server.</summary>
        public LfDirectorySearcher GetSearcher()
        {
            return new LfDirectorySearcher(this);
        }
    }
}
