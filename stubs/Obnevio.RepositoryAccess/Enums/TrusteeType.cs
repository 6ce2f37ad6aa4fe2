// Stand-in for the repository client SDK: kinds of trustee.
namespace Obnevio.RepositoryAccess
{
    public enum TrusteeType
    {
        Unknown = 0,
        LocalUser = 1,
        User = LocalUser,
        LocalGroup = 2,
        Group = LocalGroup,
        WindowsAccount = 3,
        LFDSAccount = 4,
        LfdsAccount = LFDSAccount,
        LdapAccount = 5,
        ObnevioUser = LocalUser,
        BasicUser = LocalUser,
        ObnevioGroup = LocalGroup,
        Windows = WindowsAccount,
        WindowsUser = WindowsAccount,
        Directory = WindowsAccount,
        LFDSAuth = LFDSAccount,
        WindowsLFDS = LFDSAccount,
        LfdsUser = LFDSAccount,
        Lfds_User = LFDSAccount,
        Ldap = LdapAccount,
        WindowsPrincipal = WindowsAccount,
        LDAPPrincipal = LdapAccount,
        WindowsLDAP = LdapAccount,
        LdapUser = LdapAccount,
        // the names the web app's trustee lists use
        LF = LocalGroup,
        AD = WindowsAccount,
        LFDS = LFDSAccount,
        ObnevioAccount = LFDSAccount,
        CustomLdap = LdapAccount,
    }
}
