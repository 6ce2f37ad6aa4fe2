using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SamlOrganization
    {
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
