using System;
using System.Configuration;
using System.Web;
using System.Web.Configuration;

namespace Obnevio.WebAccess.Common.Util
{
    public static partial class HttpCookieFactory
    {
        /// <summary>The name of ASP.NET's session cookie, as the sessionState section sets it.</summary>
        public static string AspNetSessionCookieName
        {
            get
            {
                try
                {
                    SessionStateSection section = (SessionStateSection)ConfigurationManager.GetSection("system.web/sessionState");
                    if (section != null && !string.IsNullOrEmpty(section.CookieName))
                    {
                        return section.CookieName;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
                return "ASP.NET_SessionId";
            }
        }

        public static HttpCookie GetCookie(HttpRequest request, string name, string value, bool httpOnly)
        {
            HttpCookie cookie = GetCookie(request, name, value);
            cookie.HttpOnly = httpOnly;
            return cookie;
        }

        public static HttpCookie GetCookie(HttpRequest request, string name, string value, DateTime expires, bool httpOnly)
        {
            HttpCookie cookie = GetCookie(request, name, value, httpOnly);
            cookie.Expires = expires;
            return cookie;
        }

        /// <summary>Tells the browser to drop a cookie: an empty one of that name that expired.</summary>
        public static void DeleteCookie(HttpRequest request, HttpResponse response, string name)
        {
            HttpCookie cookie = GetCookie(request, name, "", DateTime.Now.AddYears(-1), true);
            response.Cookies.Set(cookie);
        }
    }
}
