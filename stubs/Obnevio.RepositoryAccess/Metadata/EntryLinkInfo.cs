// Stand-in for the repository client SDK: a link between two entries, as read from the store.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryLinkInfo : IEntryLinkInfo
    {
        public int Id { get; internal set; }
        public int SourceId { get; internal set; }
        public int TargetId { get; internal set; }
        public int LinkTypeId { get; internal set; }
        public string Properties { get; internal set; }
    }
}
