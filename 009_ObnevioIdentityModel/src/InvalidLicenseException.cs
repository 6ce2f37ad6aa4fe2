using System;

namespace Obnevio.IdentityModel
{
    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException()
            : base("The licence holds no valid token signing key.")
        {
        }
    }
}
