/*
 * Collects string constants, each equal to its own identifier, for use as identity provider
 * setting keys. The class holds no state; it only supplies these key strings.
 */
namespace Obnevio.LicenseManager.LMO {

  public class WellKnownIdentityProviderProperties {

    /// <summary>
    /// These are const fields, so C# copies the values into each calling assembly at compile time.
    /// Changing a value requires those callers to be rebuilt.
    /// </summary>
    public const string EnableSync = "EnableSync";

    public const string FailoverHosts = "FailoverHosts";

    public const string LoginAuthType = "LoginAuthType";

    public const string LoginDomain = "LoginDomain";

    public const string LoginUser = "LoginUser";
    public const string LoginPassword = "LoginPassword";
    public const string LdapSchemaType = "LdapSchemaType";
    public const string LdapSearchRoot = "LdapSearchRoot";
    public const string LdapFirstNameAttr = "LdapFirstNameAttr";
    public const string LdapLastNameAttr = "LdapLastNameAttr";
    public const string LdapDepartmentAttr = "LdapDepartmentAttr";
    public const string LdapDisplayNameAttr = "LdapDisplayNameAttr";
    public const string LdapEmailAttr = "LdapEmailAttr";
    public const string LdapManagerAttr = "LdapManagerAttr";
    public const string LdapUniqueNameAttr = "LdapUniqueNameAttr";
    public const string LdapThumbnailAttr = "LdapThumbnailAttr";
    public const string UseRealSid = "UseRealSid";

    public const string FederationLoginButtonColor = "FederationLoginButtonColor";
    public const string HideFromLoginPage = "HideFromLoginPage";
  }
}
