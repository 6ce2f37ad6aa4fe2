// Stand-in for the repository client SDK: the manifest of a document (or version) that a signature was checked against.
namespace Obnevio.RepositoryAccess
{
    public class DocumentManifest
    {
        public byte[] Data { get; set; }
        public int DocumentVersion { get; set; }
        public int EntryId { get; set; }
    }
}
