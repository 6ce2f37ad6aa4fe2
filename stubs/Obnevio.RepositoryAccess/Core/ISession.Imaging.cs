// Stand-in for the repository client SDK: whether the session may only read (a retrieval licence).
namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        bool IsReadOnly { get; }
    }
}
