using System.Collections.Concurrent;
using LFSO91Lib;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The entries a web app session opened through the older repository API (LFSO91Lib), by
    /// repository name and id, so that later requests can reuse them (OpenOption.UseCached).
    /// </summary>
    public class LFOpenEntries
    {
        private readonly WebAccessSession m_waSession;
        private readonly ConcurrentDictionary<string, ILFEntry> m_entries = new ConcurrentDictionary<string, ILFEntry>(System.StringComparer.OrdinalIgnoreCase);

        public LFOpenEntries(WebAccessSession waSession)
        {
            m_waSession = waSession;
        }

        /// <summary>
        /// The entry with that id in a signed-in repository; a shortcut is replaced by the entry
        /// it points to when FollowShortcut is asked for.
        /// </summary>
        public ILFEntry GetEntry(string repositoryName, int entryId, OpenOption option, ShortcutOption shortcutOption)
        {
            WARepository repo = m_waSession.ConnectionManager.GetRepositoryByName(repositoryName, false);
            if (shortcutOption == ShortcutOption.FollowShortcut)
            {
                ShortcutInfo shortcut = repo.OpenEntries.GetEntry(entryId, OpenOption.Default, ShortcutOption.ReturnShortcut) as ShortcutInfo;
                if (shortcut != null)
                {
                    entryId = shortcut.TargetId;
                }
            }
            string key = repo.Name + "/" + entryId;
            ILFEntry entry;
            if (option == OpenOption.UseCached && m_entries.TryGetValue(key, out entry))
            {
                return entry;
            }
            entry = repo.Database.GetEntryByID(entryId);
            if (option != OpenOption.ReadOnly)
            {
                m_entries[key] = entry;
            }
            return entry;
        }

        public ILFEntry OpenEntry(string repositoryName, int entryId, OpenOption option, ShortcutOption shortcutOption)
        {
            return GetEntry(repositoryName, entryId, option, shortcutOption);
        }
    }
}
