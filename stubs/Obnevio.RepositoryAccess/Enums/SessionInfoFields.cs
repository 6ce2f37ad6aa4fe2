// Stand-in for the repository client SDK: which fields of the sessions a listing reads.
namespace Obnevio.RepositoryAccess
{
    public enum SessionInfoFields
    {
        Basic = 0,
        All = 1,
    }
}
