/*
 * Tells whether a trustee list serves a repository or management.
 */
namespace Obnevio.WebAccess.Common
{
    public enum TrusteeListType
    {
        Repository = 0,
        Management = 1
    }
}
