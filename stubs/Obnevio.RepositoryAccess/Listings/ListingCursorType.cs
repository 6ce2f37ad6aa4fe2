// Stand-in for the repository client SDK: how the server keeps a listing's rows for the client (the store reads them all alike).
namespace Obnevio.RepositoryAccess
{
    public enum ListingCursorType
    {
        Default = 0,
        BigCursor = 1,
    }
}
