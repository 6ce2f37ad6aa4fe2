using System.Collections.Concurrent;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The entries a repository connection has opened, by id, so that one request after another
    /// can reuse them (OpenOption.UseCached) until they are refreshed or closed.
    /// </summary>
    public class OpenEntries
    {
        private readonly WARepository m_repo;
        private readonly ConcurrentDictionary<int, EntryInfo> m_entries = new ConcurrentDictionary<int, EntryInfo>();

        public OpenEntries(WARepository repo)
        {
            m_repo = repo;
        }

        public EntryInfo GetEntry(int entryId)
        {
            return GetEntry(entryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
        }

        public EntryInfo GetEntry(int entryId, OpenOption option)
        {
            return GetEntry(entryId, option, ShortcutOption.FollowShortcut);
        }

        /// <summary>
        /// The entry with that id; a shortcut is followed to its target unless the shortcut itself
        /// is asked for. Throws ObjectNotFoundException when there is no such entry.
        /// </summary>
        public EntryInfo GetEntry(int entryId, OpenOption option, ShortcutOption shortcutOption)
        {
            EntryInfo entry = OpenEntry(entryId, option);
            ShortcutInfo shortcut = entry as ShortcutInfo;
            if (shortcut != null && shortcutOption == ShortcutOption.FollowShortcut)
            {
                entry = OpenEntry(shortcut.TargetId, option);
            }
            return entry;
        }

        public EntryInfo OpenEntry(int entryId)
        {
            return OpenEntry(entryId, OpenOption.Default);
        }

        public EntryInfo OpenEntry(int entryId, OpenOption option)
        {
            EntryInfo entry;
            if (option == OpenOption.UseCached && m_entries.TryGetValue(entryId, out entry))
            {
                return entry;
            }
            entry = Entry.GetEntryInfo(entryId, m_repo.Session);
            if (option != OpenOption.ReadOnly)
            {
                m_entries[entryId] = entry;
            }
            return entry;
        }

        /// <summary>Forgets the opened copy of an entry, so the next use reads it again.</summary>
        public void Refresh(int entryId)
        {
            EntryInfo unused;
            m_entries.TryRemove(entryId, out unused);
        }

        public void CloseAll()
        {
            m_entries.Clear();
        }

        /// <summary>Closes the opened copy of an entry (the next use reads it again).</summary>
        public void Close(int entryId)
        {
            Refresh(entryId);
        }
    }
}
