// Stand-in for the repository client SDK: the error codes of the repository's exceptions that callers test for (Rpc.RepositoryErrorCode.X).
namespace Obnevio.RepositoryAccess
{
    public static class Rpc
    {
        public static class RepositoryErrorCode
        {
            /// <summary>AccessDeniedException's code.</summary>
            public const int NoPrivilege = 9013;
            /// <summary>ObjectNotFoundException's code.</summary>
            public const int NoSuchEntry = 9001;
        }
    }
}
