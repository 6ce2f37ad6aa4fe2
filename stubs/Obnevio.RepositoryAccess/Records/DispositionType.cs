// Stand-in for the repository client SDK: what happens to a record at the end of its retention.
namespace Obnevio.RepositoryAccess.Records
{
    public enum DispositionType
    {
        None = 0,
        Destroy = 1,
        Accession = 2,
    }
}
