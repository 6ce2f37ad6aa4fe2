using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TrusteeClaims
    {
        public Dictionary<string, byte[][]> BinaryClaims { get; set; }
        public Dictionary<string, string[]> StringClaims { get; set; }
    }
}
