// Stand-in for the repository client SDK: classification levels by number, and their deletion.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class ClassificationLevel
    {
        public static ClassificationLevelInfo GetInfo(int levelNumber, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new ClassificationLevelInfo(RecordRules.Find(data.ClassificationLevels, r => r.LevelNumber == levelNumber, "Classification level " + levelNumber), s));
        }

        public static void Delete(int levelNumber, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                Demand(data, s);
                RecordRules.Find(data.ClassificationLevels, r => r.LevelNumber == levelNumber, "Classification level " + levelNumber);
                data.ClassificationLevels.RemoveAll(r => r.LevelNumber == levelNumber);
            });
        }

        internal static void Demand(StoreData data, Session s)
        {
            if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)(Privileges.ClassificationLevel | Privileges.Administrator)) == 0)
                throw new AccessDeniedException("The classification level privilege is needed.");
        }
    }
}
