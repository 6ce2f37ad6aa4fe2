// Stand-in for the repository client SDK: what happens to a record at the end of its retention (the values of the web app's WebDispositionType).
namespace Obnevio.RepositoryAccess.Records
{
    /// <summary>The declaration order is the one for which Mono's ToString() gives Accession and None (string-table keys).</summary>
    public enum DispositionType
    {
        Indeterminate = 0,
        Transfer = 1,
        Accession = 1,
        Destroy = 2,
        None = 3,
        Keep = 3,
    }
}
