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
        // the names the web app's trustee lists use
        LF = LocalGroup,
        AD = WindowsAccount,
        Windows = WindowsAccount,
        LFDS = LFDSAccount,
        ObnevioAccount = LFDSAccount,
        CustomLdap = LdapAccount,
    }
}
