// Stand-in for the licence file reader: it always refuses, so the licence checks stay in force.
namespace Obnevio.LfLicense
{
    public static class LfLicenseReader
    {
        /// <summary>Refuses every licence file: no licence can be read here.</summary>
        public static ApplicationLicense ReadApplicationLicense(string path)
        {
            throw new LicenseReaderException("The licence file " + path + " cannot be read: no licence reader is available.");
        }
    }
}
