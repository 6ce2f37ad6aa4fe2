// Stand-in for the repository client SDK: a security classification level.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class ClassificationLevelInfo
    {
        internal ClassificationLevelInfo(ClassificationLevelRecord r, Session session)
        {
            ID = r.Id;
            LevelNumber = r.LevelNumber;
            Name = r.Name;
            Description = r.Description;
            Session = session;
        }

        public int ID { get; private set; }
        public int LevelNumber { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ISession Session { get; set; }
    }
}
