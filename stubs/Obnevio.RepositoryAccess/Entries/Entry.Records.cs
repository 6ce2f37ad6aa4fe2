// Stand-in for the repository client SDK: shortcut targets.
namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        /// <summary>The entry a shortcut points to.</summary>
        public static EntryInfo GetShortcutTarget(int shortcutId, ISession session)
        {
            EntryInfo shortcut = GetEntryInfo(shortcutId, session);
            return GetEntryInfo(shortcut.Record.TargetId, session);
        }
    }
}
