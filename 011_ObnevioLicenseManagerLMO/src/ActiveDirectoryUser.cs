/*
 * Represents a user whose identity comes from Active Directory. It makes the base class's
 * protected Name, SIDString and IdentityProviderID setters public. It fetches extended trustee
 * attributes by first resolving the stored SID against the current domain, then querying the
 * license server with the resulting account name.
 */
namespace Obnevio.LicenseManager.LMO {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.DirectoryServices.AccountManagement;
    using System.Net;

    public class ActiveDirectoryUser : User {
        /// <summary>
        /// Setting goes through the base setter, so a new name is also marked as changed for the
        /// next Update.
        /// </summary>
        public new string Name {
            get { return base.Name; }
            set { base.Name = value; }
        }

        public new string SIDString {
            get { return base.SIDString; }
            set { base.SIDString = value; }
        }

        public new int IdentityProviderID {
            get { return base.IdentityProviderID; }
            set { base.IdentityProviderID = value; }
        }

        internal ActiveDirectoryUser(Database database) : base(database) {
        }

        internal ActiveDirectoryUser(Database database, LicenseManagerService.User user) : base(database, user) {
        }

        public static ActiveDirectoryUser Create(Database database) {
            return new ActiveDirectoryUser(database);
        }

        public override Dictionary<string, TrusteeAttributes> GetTrusteeAttributesEx() {
            try {
                int nameFormat = 4;
                // Resolves the principal in the machine's current domain by its SID; the
                // principal's user principal name, not the SID, is then sent to the server as the
                // account name.
                UserPrincipal principal = UserPrincipal.FindByIdentity(new PrincipalContext(ContextType.Domain), m_User.SIDString);
                NameValueCollection query = new NameValueCollection();
                query["nameformat"] = nameFormat.ToString();
                query["accountname"] = principal.UserPrincipalName;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/lookupAttributesEx", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri, null, null)) {
                    Dictionary<string, TrusteeAttributes> result = new Dictionary<string, TrusteeAttributes>();
                    // Each server-side attribute set is wrapped in the client TrusteeAttributes
                    // type under the same key; an empty server map yields an empty result.
                    foreach (KeyValuePair<string, LicenseManagerService.TrusteeAttributes> pair in WebUtils.DeserializeFromStream<Dictionary<string, LicenseManagerService.TrusteeAttributes>>(response.GetResponseStream())) {
                        result[pair.Key] = new TrusteeAttributes(pair.Value);
                    }
                    return result;
                }
            } catch (Exception ex) {
                // Any failure, including a directory lookup error, is rethrown as the exception
                // Utils.ConvertLMException produces.
                throw Utils.ConvertLMException(ex);
            }
        }
    }
}
