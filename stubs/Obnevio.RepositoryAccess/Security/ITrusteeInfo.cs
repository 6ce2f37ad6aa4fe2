// Stand-in for the repository client SDK: what callers use of a trustee.
namespace Obnevio.RepositoryAccess
{
    public interface ITrusteeInfo
    {
        string AccountName { get; }
        TrusteeType TrusteeType { get; }
        System.Security.Principal.SecurityIdentifier Sid { get; }
    }
}
