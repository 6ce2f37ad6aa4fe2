using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ClaimMapping
    {
        public string Format { get; set; }
        public string Source { get; set; }
        public string Target { get; set; }
    }
}
