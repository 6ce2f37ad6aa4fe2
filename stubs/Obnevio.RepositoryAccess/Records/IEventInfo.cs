// Stand-in for the repository client SDK: what callers read of a records management event.
namespace Obnevio.RepositoryAccess.Records
{
    public interface IEventInfo
    {
        int Id { get; }
        string Name { get; }
        string Description { get; }
    }
}
