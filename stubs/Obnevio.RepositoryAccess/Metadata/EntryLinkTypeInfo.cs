// Stand-in for the repository client SDK: a kind of link between entries.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryLinkTypeInfo
    {
        internal EntryLinkTypeInfo(LinkTypeRecord r, Session session)
        {
            Id = r.Id;
            SourceLabel = r.SourceLabel;
            TargetLabel = r.TargetLabel;
            Description = r.Description;
            Session = session;
        }

        public int Id { get; private set; }
        public string SourceLabel { get; set; }
        public string TargetLabel { get; set; }
        public string Description { get; set; }
        public ISession Session { get; set; }
    }
}
