using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SubscriptionProtocol
    {
        public int DefaultPort { get; set; }
        public int ProtocolType { get; set; }
    }
}
