// Stand-in for Windows Identity Foundation's session module: its session cookie (FedAuth).
using System;
using System.Web;

namespace Microsoft.IdentityModel.Web
{
    public class SessionAuthenticationModule
    {
        public void DeleteSessionTokenCookie()
        {
            HttpContext.Current.Response.Cookies.Add(new HttpCookie("FedAuth") { Expires = DateTime.UtcNow.AddDays(-1) });
        }
    }
}
