// Stand-in for the repository client SDK: the outcome of a signature verification.
namespace Obnevio.RepositoryAccess
{
    public enum VerificationStatus
    {
        None = 0,
        Success = 1,
        Failure = 2,
        SignCertRootNotFound = 3,
        Unknown = 4,
        UnTrustedChain = 5,
        IncompleteChain = 6,
    }
}
