using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class UserUpdateHelper
    {
        public string Comments { get; set; }
        public int? ContainerID { get; set; }
        public int? Flags { get; set; }
        public int ID { get; set; }
        public Guid[] Licenses { get; set; }
        public string Name { get; set; }
        public string OldPassword { get; set; }
        public bool? OverwriteSamlMapping { get; set; }
        public string Password { get; set; }
        public int? PasswordUsesLeft { get; set; }
        public int? ProviderID { get; set; }
        public string SamlNameID { get; set; }
    }
}
