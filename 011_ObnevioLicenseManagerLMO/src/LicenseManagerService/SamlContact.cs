using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SamlContact
    {
        public string Company { get; set; }
        public SamlContactType ContactType { get; set; }
        public string EmailAddress { get; set; }
        public string GivenName { get; set; }
        public string SurName { get; set; }
        public string TelephoneNumber { get; set; }
    }
}
