/*
 * Contract for getting and setting the cookie authentication mode and whether the Windows
 * authentication box is shown.
 */
using System.Configuration.Provider;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public interface IAuthenticationSettings
    {
        CookieAuthenticationMode CookieAuthenticationMode { get; set; }
        bool ShowWinAuthBox { get; set; }
    }
}
