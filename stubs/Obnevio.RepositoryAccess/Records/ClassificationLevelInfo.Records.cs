// Stand-in for the repository client SDK: new classification levels, and saving their changes.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class ClassificationLevelInfo
    {
        public ClassificationLevelInfo()
        {
        }

        /// <summary>Writes the level (a new one when it has no id); level numbers and names are unique.</summary>
        public void Save()
        {
            Session s = Entries.Of(Session);
            ID = s.Store.Write(data =>
            {
                ClassificationLevel.Demand(data, s);
                if (string.IsNullOrWhiteSpace(Name))
                    throw new ObnevioRepositoryException("A classification level needs a name.", 11);
                if (data.ClassificationLevels.Any(r => r.Id != ID && (r.LevelNumber == LevelNumber || string.Equals(r.Name, Name, System.StringComparison.OrdinalIgnoreCase))))
                    throw new ObjectExistsException("Classification level " + LevelNumber + " (" + Name + ") already exists.");
                ClassificationLevelRecord r = data.ClassificationLevels.FirstOrDefault(x => x.Id == ID && ID > 0);
                if (r == null)
                    data.ClassificationLevels.Add(r = new ClassificationLevelRecord { Id = RecordRules.NextId(data.ClassificationLevels, x => x.Id) });
                r.LevelNumber = LevelNumber;
                r.Name = Name;
                r.Description = Description ?? "";
                return r.Id;
            });
        }
    }
}
