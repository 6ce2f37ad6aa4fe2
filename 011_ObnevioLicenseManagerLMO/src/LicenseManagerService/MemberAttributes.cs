using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MemberAttributes
    {
        public int AccountType { get; set; }
        public string DisplayName { get; set; }
        public int Flags { get; set; }
        public Guid[] Licenses { get; set; }
        public string Name { get; set; }
        public string SIDString { get; set; }
    }
}
