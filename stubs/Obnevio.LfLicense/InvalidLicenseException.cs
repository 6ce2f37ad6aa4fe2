// Stand-in for the licence file reader: a licence file that is not valid.
using System;

namespace Obnevio.LfLicense
{
    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException(string message)
            : base(message)
        {
        }
    }
}
