// Stand-in for the licence file reader: the outcome of validating a licence.
namespace Obnevio.LfLicense
{
    public enum ValidationErrorCode
    {
        NoError,
        ApplicationFingerprintMatchError,
        ApplicationLicenseExpiredError
    }
}
