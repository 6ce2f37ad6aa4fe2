// Stand-in for the repository server's COM client (LFSO100Lib): a repository server.
namespace LFSO100Lib
{
    public interface ILFServer
    {
        string Name { get; }
    }
}
