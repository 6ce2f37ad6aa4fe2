// Stand-in for the repository client SDK: what callers use of a reference to an account.
namespace Obnevio.RepositoryAccess
{
    public interface IAccountReference
    {
        string AccountName { get; }
        string LdapFriendlyName { get; }
        bool IsUser { get; }
        TrusteeType TrusteeType { get; }
        System.Security.Principal.SecurityIdentifier ToSecurityIdentifier();
    }
}
