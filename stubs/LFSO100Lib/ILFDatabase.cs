// Stand-in for the repository server's COM client (LFSO100Lib): a repository.
namespace LFSO100Lib
{
    public interface ILFDatabase
    {
        string Name { get; }
        /// <summary>The ILFServer that holds the repository.</summary>
        object Server { get; }
    }
}
