// Stand-in for the repository server's link table: a link of one kind from one entry to another.
namespace Obnevio.RepositoryAccess.Store
{
    internal class EntryLinkRecord
    {
        public int Id;
        public int SourceId;
        public int TargetId;
        public int LinkTypeId;
        public string Properties = "";
    }
}
