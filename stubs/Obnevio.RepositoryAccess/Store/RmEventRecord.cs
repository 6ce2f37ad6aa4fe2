// Stand-in for the repository server's database: a records management event (such as "Case closed").
namespace Obnevio.RepositoryAccess.Store
{
    internal class RmEventRecord
    {
        public int Id;
        public string Name;
        public string Description = "";
    }
}
