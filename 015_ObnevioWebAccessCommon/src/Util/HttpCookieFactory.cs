using System.Web;
using System.Web.UI;
namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Cookies are created here so the Secure flag follows the request's scheme.
    /// </summary>
    public static partial class HttpCookieFactory
    {
        // returns a new instance of HttpCookie class configured per the company's standard
        public static HttpCookie GetCookie(HttpRequest request, string name, string value)
        {
            HttpCookie cookie = new HttpCookie(name, value);
            // Secure is set only over HTTPS. With a null request the cookie is returned unchanged.
            if (cookie != null && request != null && request.IsSecureConnection)
            {
                cookie.Secure = true;
            }
            return cookie;
        }
    }
}
