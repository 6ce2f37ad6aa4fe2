// Stand-in for the repository server's database: a security classification level of records.
namespace Obnevio.RepositoryAccess.Store
{
    internal class ClassificationLevelRecord
    {
        public int Id;
        public int LevelNumber;
        public string Name;
        public string Description;
    }
}
