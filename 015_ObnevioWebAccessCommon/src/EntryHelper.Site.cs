using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>The entry a shortcut points to (read with the shortcut's session); any other entry itself.</summary>
        public static EntryInfo GetRealEntry(EntryInfo entry)
        {
            ShortcutInfo shortcut = entry as ShortcutInfo;
            return shortcut == null ? entry : Entry.GetEntryInfo(shortcut.TargetId, entry.Session);
        }
    }
}
