using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class ClipboardManager
    {
        /// <summary>
        /// How an entry that the clipboard places is named when its name is taken in the target
        /// folder: renamed automatically, as the clipboard's moves, copies and shortcuts do.
        /// </summary>
        public static EntryNameOption GetAutoNameFlag(WARepository repo)
        {
            return EntryNameOption.AutoRename;
        }
    }
}
