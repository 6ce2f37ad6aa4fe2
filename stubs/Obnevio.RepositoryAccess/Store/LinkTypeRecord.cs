// Stand-in for the repository server's database: a kind of link between entries.
namespace Obnevio.RepositoryAccess.Store
{
    internal class LinkTypeRecord
    {
        public int Id;
        public string SourceLabel;
        public string TargetLabel;
        public string Description;
    }
}
