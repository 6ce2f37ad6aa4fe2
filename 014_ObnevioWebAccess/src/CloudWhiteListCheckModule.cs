using System;
using System.Linq;
using System.Web;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// An HTTP module that checks the referrer host of a request against the list of allowed hosts in the Global.asax file.
    /// When the referrer is missing or matches none of the allowed hosts, an X-Frame-Options header with a value of "SAMEORIGIN"
    /// is added to the response headers.
    /// </summary>
    public class CloudWhiteListCheckModule : WhiteListCheckModule
    {
        /// <summary>
        ///  Check referrer.
        /// </summary>
        /// <param name="httpApp">HttpApplication</param>
        protected override void doWhiteListCheck(HttpApplication httpApp)
        {
            string[] allowedHosts = Global.AllowedHosts;

            if (allowedHosts.Length == 0)
            {
                return;
            }

            string referer = httpApp.Request.UrlReferrer?.Host;

            if (!string.IsNullOrEmpty(referer))
            {
                bool foundAllowedHost = allowedHosts.Any(host => IsAllowedHost(referer, host));
                if (foundAllowedHost)
                {
                    //Yay! We found our host! Nothing to do here...
                    return;
                }
            }

            HttpContext.Current.Response.AppendHeader("X-Frame-Options", "SAMEORIGIN");
        }

        private static bool IsAllowedHost(string referer, string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }

            if (host[0] == '.')
            {
                return referer.EndsWith(host, StringComparison.OrdinalIgnoreCase);
            }

            return string.Equals(referer, host, StringComparison.OrdinalIgnoreCase)
                || referer.EndsWith("." + host, StringComparison.OrdinalIgnoreCase);
        }
    }
}
