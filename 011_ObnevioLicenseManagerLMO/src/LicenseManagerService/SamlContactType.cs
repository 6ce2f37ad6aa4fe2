namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public enum SamlContactType
    {
    }
}
