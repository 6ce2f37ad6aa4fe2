// Stand-in for the repository client SDK: what callers use of an account's record.
namespace Obnevio.RepositoryAccess
{
    public interface IAccountInfo
    {
        string Name { get; }
        /// <summary>The names of the groups the account belongs to.</summary>
        string[] Groups { get; }
    }
}
