using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class LicenseDatabase
    {
        public int DBMSType { get; set; }
        public int Flags { get; set; }
        public string LegacyName { get; set; }
        public string Name { get; set; }
        public string RealmName { get; set; }
        public string SQLServer { get; set; }

        public enum BusinessCode
        {
            Success = 0,
            Internal = 1
        }

        [Flags]
        public enum InvalidFlag
        {
            InvalidMasterLicense = 1,
            InvalidSubscription = 2
        }
    }
}
