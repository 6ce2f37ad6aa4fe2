// Stand-in for AuditCommon.Authentication.Identity: the name and SID of the user a request runs for.
using System;
using System.Security.Principal;
using System.Web;

namespace AuditCommon.Authentication
{
    public static class Identity
    {
        /// <summary>The request's signed-in user, else the account the site runs under (DOMAIN\name).</summary>
        public static string GetUserName(HttpContext context)
        {
            if (context != null && context.User != null && context.User.Identity.IsAuthenticated)
                return context.User.Identity.Name;
            return Environment.UserDomainName + "\\" + Environment.UserName;
        }

        /// <summary>The SID of that user: the Unix form S-1-22-1-uid of the account of that name on this machine.</summary>
        public static SecurityIdentifier GetUserSid(HttpContext context)
        {
            string name = GetUserName(context);
            return UnixAccounts.UserSid(name.Substring(name.IndexOf('\\') + 1));
        }
    }
}
