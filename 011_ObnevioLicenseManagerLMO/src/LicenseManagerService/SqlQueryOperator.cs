namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    /// <summary>
    /// Same values as LMO.SqlQueryOperator, which is cast into it.
    /// </summary>
    public enum SqlQueryOperator
    {
        Equal = 0
    }
}
