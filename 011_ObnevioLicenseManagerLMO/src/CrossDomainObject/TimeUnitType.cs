namespace Obnevio.LicenseManager.CrossDomainObject
{
    /// <summary>
    /// Client form of LicenseManagerService.TimeUnitType; the two are cast into each other.
    /// </summary>
    public enum TimeUnitType
    {
    }
}
