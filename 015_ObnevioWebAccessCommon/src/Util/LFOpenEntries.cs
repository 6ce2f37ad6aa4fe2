using System.Collections.Concurrent;
using System.Collections.Generic;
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

        private readonly ConcurrentDictionary<string, IDictionary<string, object>> m_changes = new ConcurrentDictionary<string, IDictionary<string, object>>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The changes not saved yet to the parts of a document (its annotations), by part key
        /// ("page_annotation id"), each a set of property values; empty when there are none.
        /// </summary>
        public IDictionary<string, object> GetChanges(string repositoryName, int entryId)
        {
            return m_changes.GetOrAdd(repositoryName + "/" + entryId, unused => new Dictionary<string, object>());
        }

        /// <summary>The pending property values of one part of a document, or null when it has none.</summary>
        public IDictionary<string, object> GetChildChanges(string repositoryName, int entryId, string childId)
        {
            object changes;
            return GetChanges(repositoryName, entryId).TryGetValue(childId, out changes) ? (IDictionary<string, object>)changes : null;
        }

        /// <summary>Keeps a new value of one property of a part of a document until the document's changes are saved.</summary>
        public void RegisterChildChange(string repositoryName, int entryId, string childId, string property, object value)
        {
            IDictionary<string, object> changes = GetChanges(repositoryName, entryId);
            lock (changes)
            {
                object child;
                if (!changes.TryGetValue(childId, out child))
                {
                    changes[childId] = child = new Dictionary<string, object>();
                }
                ((IDictionary<string, object>)child)[property] = value;
            }
        }
    }
}
