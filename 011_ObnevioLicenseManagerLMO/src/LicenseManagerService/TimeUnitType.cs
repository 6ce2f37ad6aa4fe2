namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public enum TimeUnitType
    {
    }
}
