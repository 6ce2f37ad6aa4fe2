using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TrusteeAttributes
    {
        public Dictionary<string, byte[]> BinaryAttributes { get; set; }
        public Dictionary<string, string> StringAttributes { get; set; }
    }
}
