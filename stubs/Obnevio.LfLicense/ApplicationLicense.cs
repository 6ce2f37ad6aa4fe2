// Stand-in for the licence file reader: a read licence file; none is ever read, as the reader refuses.
using System.Collections.Generic;

namespace Obnevio.LfLicense
{
    public class ApplicationLicense
    {
        private ApplicationLicense()
        {
        }

        public bool SuppressRegistrationCheck { get; set; }
        public List<Application> Applications { get; private set; }

        public ValidationErrorCode Validate(Application application, List<int> checks)
        {
            throw new InvalidLicenseException("No licence was read.");
        }
    }
}
