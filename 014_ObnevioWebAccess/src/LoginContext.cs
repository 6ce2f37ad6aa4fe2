/*
 * Carries browser locale details and an on-premises flag, serialized as JSON for the login page.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess
{
    public class LoginContext
    {
        public BrowserLocaleInfo browserLocaleInfo;
        public bool onPremisesMode;
    }
}
