// Stand-in for the repository server's database: a records management location; location 1 is the records' own repository.
namespace Obnevio.RepositoryAccess.Store
{
    internal class RmLocationRecord
    {
        public int Id;
        public string Name;
        public string Description = "";
        public string Address = "";
        public string Contact1 = "";
        public string Phone1 = "";
        public string Email1 = "";
        public string Contact2 = "";
        public string Phone2 = "";
        public string Email2 = "";
        public string Fax = "";
    }
}
