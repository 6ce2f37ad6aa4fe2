using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class GetUnsignedTokenParameters
    {
        public Dictionary<string, string[]> Claims { get; set; }
        public string HostIDs { get; set; }
        public string IdentityProviderName { get; set; }
        public bool IsLocalPrincipal { get; set; }
        public string SidString { get; set; }
    }
}
