using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class EventTypeSetting
    {
        public bool FailureEnabled { get; set; }
        public bool SuccessEnabled { get; set; }
    }
}
