using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class User
    {
        public string Comments { get; set; }
        public int ContainerID { get; set; }
        public string ContainerName { get; set; }
        public string DisplayName { get; set; }
        public int Flags { get; set; }
        public bool HasMfaSecret { get; set; }
        public int ID { get; set; }
        public Guid[] Licenses { get; set; }
        public bool Locked { get; set; }
        public string Name { get; set; }
        public string Namespace { get; set; }
        public int PasswordUsesLeft { get; set; }
        public int ProviderID { get; set; }
        public string SIDString { get; set; }
        public string SamlNameID { get; set; }
        public string UPN { get; set; }
        public DateTime? UnlockTime { get; set; }
    }
}
