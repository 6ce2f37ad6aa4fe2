// Stand-in for the repository client SDK: a document of a version group with its version number.
namespace Obnevio.RepositoryAccess
{
    public class VersionGroupEntry
    {
        public int EntryId { get; set; }
        public int Version { get; set; }
        public string Note { get; set; }
    }
}
