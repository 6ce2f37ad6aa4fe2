namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    /// <summary>
    /// Same values as LMO.IdentityProviderType, which is cast into it.
    /// </summary>
    public enum IdentityProviderType
    {
        ActiveDirectory = 0,
        ObnevioServer = 1,
        ObnevioDirectoryServer = 2,
        LDAP = 3,
        SAML = 4
    }
}
