using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SamlMetadataParameters
    {
        public DateTime? ExpirationDate { get; set; }
    }
}
