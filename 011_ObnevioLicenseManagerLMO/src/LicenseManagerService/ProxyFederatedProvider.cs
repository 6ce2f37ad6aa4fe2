using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ProxyFederatedProvider
    {
        public string IdentifyingAttributeFormat { get; set; }
        public string IdentifyingAttributeSource { get; set; }
        public int ProviderID { get; set; }
    }
}
