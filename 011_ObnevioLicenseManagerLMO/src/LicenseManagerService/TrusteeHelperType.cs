namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    /// <summary>
    /// Values of Trustee2UpdateHelper.HelperType (the ListablePrincipalObjType values).
    /// </summary>
    public static class TrusteeHelperType
    {
        public const int User = (int)ListablePrincipalObjType.User;
        public const int Group = (int)ListablePrincipalObjType.Group;
    }
}
