/*
 * Captures display data for the entry at the other end of a link. The constructor reads the
 * entry's ID and name, the full path of its parent folder, and an icon URL from EntryHelper.
 */
using System.Web;
using System.Web.SessionState;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public class OtherEntryInfo
    {
        public int id;
        public string name;
        public string iconUrl;
        public string path;

        public OtherEntryInfo(LFSO91Lib.ILFEntry entry, HttpServerUtility server, HttpSessionState session)
        {
            this.id = entry.ID;
            this.name = entry.Name;
            LFSO91Lib.LFFolder parentFolder = entry.ParentFolder;

            // The path is the parent folder's, not the entry's own.
            this.path = parentFolder.FullPath;

            this.iconUrl = EntryHelper.GetIconPathFromEntry(entry.ID, entry.Database, server, session, false, false, false);
        }
    }
}
