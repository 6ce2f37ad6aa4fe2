// Stand-in for the repository client SDK: what callers read of a records management location.
namespace Obnevio.RepositoryAccess.Records
{
    public interface ILocationInfo
    {
        int Id { get; }
        string Name { get; }
        string Description { get; }
    }
}
