/*
 * Represents a user from an LDAP directory, identified by its distinguished name. Its factories
 * either derive the SID from the DN or accept a SID supplied by the caller.
 */
namespace Obnevio.LicenseManager.LMO {
    public partial class LdapDirectoryUser : User {
        public new int IdentityProviderID {
            get { return base.IdentityProviderID; }
            set { base.IdentityProviderID = value; }
        }

        internal LdapDirectoryUser(Database database) : base(database) {
            // Setting the LdapUser bit lets User.Create and IsLdapUser recognize this record after
            // it round-trips through the server.
            m_User.Flags |= (int)UserFlags.LdapUser;
        }

        internal LdapDirectoryUser(Database database, LicenseManagerService.User user) : base(database, user) {
        }

        public static LdapDirectoryUser Create(Database database, string dn) {
            return new LdapDirectoryUser(database) {
                Name = dn,
                SIDString = SidUtils.ConvertSidToStringSid(SidUtils.InitializeObnevioLdapSid(dn))
            };
        }

        public static LdapDirectoryUser Create(Database database, string dn, string sidString) {
            return new LdapDirectoryUser(database) {
                Name = dn,
                SIDString = sidString
            };
        }
    }
}
