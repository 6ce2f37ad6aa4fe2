using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class IdentityProviderUpdateHelper
    {
        public int ID { get; set; }
        public Dictionary<string, string> Configurations { get; set; }
        public string Name { get; set; }
        public string Host { get; set; }
        public bool? AuthenticationEnabled { get; set; }
    }
}
