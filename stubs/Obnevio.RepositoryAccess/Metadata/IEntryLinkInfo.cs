// Stand-in for the repository client SDK: a link between two entries.
namespace Obnevio.RepositoryAccess
{
    public interface IEntryLinkInfo
    {
        int Id { get; }
        int SourceId { get; }
        int TargetId { get; }
        int LinkTypeId { get; }
    }
}
