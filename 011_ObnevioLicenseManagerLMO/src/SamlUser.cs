namespace Obnevio.LicenseManager.LMO {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Net;

    /// <summary>
    /// Account signed in through a SAML identity provider; the server derives its SID from the
    /// principal name.
    /// </summary>
    public class SamlUser : User {
        internal SamlUser(Database database, LicenseManagerService.User user) : base(database, user) {
        }

        public override Dictionary<string, TrusteeAttributes> GetTrusteeAttributesEx() {
            try {
                NameValueCollection query = new NameValueCollection();
                query["nameformat"] = ((int)NameFormatType.Sid).ToString();
                query["accountname"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/lookupAttributesEx", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri, null, null)) {
                    Dictionary<string, TrusteeAttributes> result = new Dictionary<string, TrusteeAttributes>();
                    foreach (KeyValuePair<string, LicenseManagerService.TrusteeAttributes> pair in WebUtils.DeserializeFromStream<Dictionary<string, LicenseManagerService.TrusteeAttributes>>(response.GetResponseStream())) {
                        result[pair.Key] = new TrusteeAttributes(pair.Value);
                    }
                    return result;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }
    }
}
