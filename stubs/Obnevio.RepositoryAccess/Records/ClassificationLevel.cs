// Stand-in for the repository client SDK: static classification level queries.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class ClassificationLevel
    {
        /// <summary>The levels, lowest level number first.</summary>
        public static ClassificationLevelInfoReader Enum(ISession session)
        {
            Session s = Entries.Of(session);
            return new ClassificationLevelInfoReader(s.Store.Read(data => data.ClassificationLevels
                .OrderBy(r => r.LevelNumber).Select(r => new ClassificationLevelInfo(r, s)).ToList()));
        }
    }
}
