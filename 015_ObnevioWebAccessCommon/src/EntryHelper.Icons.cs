using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>
        /// The icon of an entry as a path under the site ("Assets/images/icons/…", the thumbnail
        /// set when large), from the entry's kind, flags and electronic file; useLFIcon shows the
        /// plain document icon instead of the file type's. The entry is opened by id unless given.
        /// </summary>
        public static string GetIconPathFromEntry(int entryid, LFDatabase database, System.Web.HttpServerUtility Server, System.Web.SessionState.HttpSessionState Session, bool large, bool enforced, bool useLFIcon, ILFEntry entry)
        {
            if (entry == null)
            {
                entry = database.GetEntryByID(entryid);
            }
            LFDocument doc = entry as LFDocument;
            string ext = doc != null && doc.ElectFile != null ? doc.ElectFile.Extension : "";
            IconParams icon = GetIconFromListingParams(Server, entry.Flags.ToString(), ext, "", "", "", false, useLFIcon, false,
                null, null, null, entry.IsShortcut ? "1" : "", "", "", "");
            return "Assets/images/icons/" + (large ? "thumbnails/" : "") + icon.Src;
        }
    }
}
