// Stand-in for the repository client SDK: what happens to a record at the end of its retention (the values of the web app's WebDispositionType).
namespace Obnevio.RepositoryAccess.Records
{
    public enum DispositionType
    {
        Indeterminate = 0,
        Accession = 1,
        Transfer = Accession,
        Destroy = 2,
        Keep = 3,
        None = Keep,
    }
}
