// Stand-in for the licence file reader: the checks a licence is validated with.
namespace Obnevio.LfLicense
{
    public enum LicenseValidationCheckType
    {
        Fingerprint,
        HardwareId
    }
}
