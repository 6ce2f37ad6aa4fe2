// Stand-in for the repository client SDK: making a shortcut to an entry.
namespace Obnevio.RepositoryAccess
{
    public static partial class Shortcut
    {
        /// <summary>Makes a shortcut named name in the folder, to the target entry; returns its id.</summary>
        public static int Create(FolderInfo parent, string name, EntryInfo target, EntryNameOption option, ISession session)
        {
            ShortcutInfo shortcut = new ShortcutInfo(session);
            shortcut.Create(parent, name, target.Id, option);
            return shortcut.Id;
        }
    }
}
