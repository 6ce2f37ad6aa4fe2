using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class IdentityProvider
    {
        public bool AuthenticationEnabled { get; set; }
        public TokenSigningCertificate[] Certificates { get; set; }
        public Dictionary<string, string> Configurations { get; set; }
        public string Host { get; set; }
        public int ID { get; set; }
        public int IdentityProviderType { get; set; }
        public string Name { get; set; }
    }
}
