// Stand-in for the repository client SDK: what callers use of an external table.
namespace Obnevio.RepositoryAccess
{
    public interface ILfExternalTableInfo
    {
        int Id { get; }
        string ObnevioName { get; }
    }
}
