// Stand-in for the repository client SDK: which tables a query reads.
namespace Obnevio.RepositoryAccess.Data
{
    public enum TableType
    {
        RepositoryTable = 0,
        StagingTable = 1,
    }
}
