namespace Obnevio.LicenseManager.LMO {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Net;

    public partial class LdapDirectoryUser {
        /// <summary>
        /// Looked up by SID like the built-in accounts, since the SID is derived from the DN.
        /// </summary>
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
