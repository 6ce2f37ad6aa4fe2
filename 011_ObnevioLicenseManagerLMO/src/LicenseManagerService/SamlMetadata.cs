using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SamlMetadata
    {
        public string Certificate { get; set; }
        public SamlSettings SamlSettings { get; set; }
    }
}
