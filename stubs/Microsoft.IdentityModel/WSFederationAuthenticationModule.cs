// Stand-in for Windows Identity Foundation's WS-Federation sign-in module: the issuer and its sign-out address.
using System;
using System.Web;

namespace Microsoft.IdentityModel.Web
{
    public class WSFederationAuthenticationModule
    {
        public string Issuer { get; set; }

        /// <summary>The issuer with wa=wsignout1.0 (and wtrealm, wreply when given).</summary>
        public static string GetFederationPassiveSignOutUrl(string issuer, string signOutReply, string signOutQueryString)
        {
            string url = issuer + (issuer.Contains("?") ? "&" : "?") + "wa=wsignout1.0";
            if (!string.IsNullOrEmpty(signOutReply)) url += "&wreply=" + HttpUtility.UrlEncode(signOutReply);
            if (!string.IsNullOrEmpty(signOutQueryString)) url += "&" + signOutQueryString;
            return url;
        }
    }
}
