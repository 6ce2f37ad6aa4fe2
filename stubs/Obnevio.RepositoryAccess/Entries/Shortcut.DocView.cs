// Stand-in for the repository client SDK: reading a shortcut (its target) by id.
namespace Obnevio.RepositoryAccess
{
    public static partial class Shortcut
    {
        /// <summary>The shortcut of that id; ObjectNotFoundException when the user sees none, InvalidCastException for another kind of entry.</summary>
        public static ShortcutInfo GetShortcutInfo(int shortcutId, ISession session)
        {
            return (ShortcutInfo)Entry.GetEntryInfo(shortcutId, session);
        }
    }
}
