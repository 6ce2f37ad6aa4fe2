// Stand-in for the licence file reader: a licence file that cannot be read.
using System;

namespace Obnevio.LfLicense
{
    public class LicenseReaderException : Exception
    {
        public LicenseReaderException(string message)
            : base(message)
        {
        }
    }
}
