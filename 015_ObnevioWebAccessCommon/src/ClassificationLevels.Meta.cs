using System.Collections.Generic;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public partial class ClassificationLevels
    {
        /// <summary>The levels of an entry opened through the repository API, read through the same connection's older API.</summary>
        public ClassificationLevels(WARepository repo, Obnevio.RepositoryAccess.EntryInfo entry)
            : this((ILFEntry)repo.Database.GetEntryByID(entry.Id))
        {
        }

        /// <summary>The level numbers the user may pick, as PopulateControls offers them (0 for none first).</summary>
        public List<int> GetApplicableLevels()
        {
            List<int> levels = new List<int>();
            if ((m_minLevel == 0) || ((m_isFolder) && (!m_hasChildDoc)))
            {
                levels.Add(0);
            }
            foreach (LFClassificationLevel cl in m_allLevels)
            {
                if ((cl.LevelNumber >= m_minLevel) && (cl.LevelNumber <= m_maxLevel))
                {
                    levels.Add(cl.LevelNumber);
                }
            }
            return levels;
        }
    }
}
