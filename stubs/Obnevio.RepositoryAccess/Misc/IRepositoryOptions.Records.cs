// Stand-in for the repository client SDK: records management options, and reading an option that may not be set.
namespace Obnevio.RepositoryAccess
{
    public partial interface IRepositoryOptions
    {
        bool TryGetValue(string name, out string value);
        bool TransferOrAccessionToNARA { get; }
    }
}
