using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SessionToken
    {
        public string ApiVersion { get; set; }
        public string Token { get; set; }
    }
}
