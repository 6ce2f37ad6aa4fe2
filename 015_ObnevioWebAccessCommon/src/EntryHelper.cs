/*
 * Static helpers around repository entries for the web pages. Entries and folders are resolved by
 * numeric ID or by path, with shortcuts and folder bookmarks redirected, and GetLFFolderEntry
 * builds a missing folder path one level at a time. Path strings are split at their last
 * separator, and lists of entries are opened through the session. RememberEntry and
 * RecordRecentEntry keep most-recent-first path lists in the user's settings.
 * GetIconFromListingParams turns listing fields into icon and overlay image paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>
        /// Number of numbered slots in each recent-items list, from RecentFolder1 or
        /// RecentDocument1 up to slot 11; it is a mutable public static, so a change affects every
        /// later call.
        /// </summary>
        public static int NUM_RECENT_ITEMS = 11;

        /// <summary>
        /// Same lookup as getEntryHandle, but a shortcut is replaced by the entry it references;
        /// this follows one level only, and a null result stays null.
        /// </summary>
        public static ILFEntry getEntryHandleNS(string srcLoc, LFDocHandleType ht, LFDatabase db)
        {
            ILFEntry entry = getEntryHandle(srcLoc, ht, db);
            if (entry != null)
                entry = entry.IsShortcut ? ((entry as LFShortcut) as ILFShortcut).EntryReferenced : entry;
            return entry;
        }

        /// <summary>
        /// BY_ID parses srcLoc with Convert.ToInt32, so non-numeric text throws FormatException and
        /// a null string becomes ID 0; every other handle type is treated as a path.
        /// </summary>
        public static ILFEntry getEntryHandle(string srcLoc, LFDocHandleType ht, LFDatabase db)
        {
            ILFEntry entry;
            entry = null; // default

            if (ht == LFDocHandleType.BY_ID)
            {
                entry = db.GetEntryByID(Convert.ToInt32(srcLoc)); // convert to int and get doc
            }
            else
            {
                entry = db.GetEntryByPath(srcLoc);
            }
            return entry;
        }

        /// <summary>
        /// Resolves a folder from a path or an ID. A folder bookmark or bookmark synonym yields its
        /// parent folder, and anything else is cast to LFFolder. Under BY_NAME any failure,
        /// including a failed lookup or a non-folder entry failing the cast, falls back to
        /// GetLFFolderEntry, which creates the missing folders; under BY_ID exceptions propagate.
        /// Any other handle type returns null.
        /// </summary>
        public static LFFolder getFolderHandle(string tgtLoc, LFDocHandleType ht, LFDatabase db)
        {
            if (ht == LFDocHandleType.BY_NAME)
            {
                //try to get entry by objectid path			
                try
                {
                    ILFEntry tmpentry = db.GetEntryByPath(tgtLoc);
                    if (tmpentry.EntryType == EntryType_Low.FOLDER_BOOKMARK || tmpentry.EntryType == EntryType_Low.FOLDER_BOOKMARK_SYNONYM)
                    {
                        return tmpentry.ParentFolder;
                    }
                    else
                        return (LFFolder)tmpentry; // grab folder handle
                }
                catch
                {
                    return GetLFFolderEntry(db, tgtLoc);
                }
            }
            else
                if (ht == LFDocHandleType.BY_ID)
                {
                    int tmp_target = Convert.ToInt32(tgtLoc);

                    ILFEntry entry = db.GetEntryByID(tmp_target);

                    if (entry.EntryType == EntryType_Low.FOLDER_BOOKMARK || entry.EntryType == EntryType_Low.FOLDER_BOOKMARK_SYNONYM)
                    {
                        return entry.ParentFolder;
                    }
                    else
                        return (LFFolder)entry;
                }
            return null;
        }

        /// <summary>
        /// Walks the path from the root folder, finding or creating each element in turn, and
        /// returns the last folder. Example: \Inbox\Scans\ is trimmed to Inbox\Scans, then root,
        /// Inbox and Scans are visited in that order. Each parent is disposed after its child is
        /// resolved, so only the returned folder remains open for the caller.
        /// </summary>
        public static LFFolder GetLFFolderEntry(LFDatabase database, string fullPath)
        {
            // Trimming both ends means a path made only of backslashes returns the root folder.
            fullPath = fullPath.Trim(new char[] { '\\' });
            if (string.IsNullOrEmpty(fullPath))
            {
                return (LFFolder)database.GetEntryByPath(@"\");
            }
            string[] elements = fullPath.Split(new char[] { '\\' });
            LFFolder parentEntry = (LFFolder)database.GetEntryByPath(@"\");
            LFFolder entry = null;
            foreach (string element in elements)
            {
                try
                {
                    // A lookup that throws, whether for a missing name or for an entry that is not
                    // a folder, is treated like a missing folder and leads to creation below.
                    entry = (LFFolder)database.GetEntryByNameAndParent(element, parentEntry);
                }
                catch
                {
                    entry = null;
                }
                if (entry == null)
                {
                    entry = new LFFolderClass();
                    entry.Create(element, parentEntry, false);
                    // If Create leaves the new folder locked, the lock is released before the
                    // folder becomes the next parent.
                    if (entry.LockType != Lock_Type.NONE)
                        entry.UnlockObject();
                }
                parentEntry.Dispose();
                parentEntry = entry;
                entry = null;
            }
            return parentEntry;

        }


        /// <summary>
        /// The greedy first group makes the split fall at the last slash or backslash, so a\b/c.txt
        /// gives a\b. A path with no separator gives an empty string.
        /// </summary>
        public static string getFolder(string path)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(.*)(\\|/)(.*)");
            System.Text.RegularExpressions.Match match = regex.Match(path);
            if (match.Groups.Count >= 4)
            {
                return match.Groups[1].Value;
            }
            else
                return "";

        }
        /// <summary>
        /// Same split as getFolder, returning the text after the last separator: a/b/c.txt gives
        /// c.txt, while a trailing separator or no separator at all gives an empty string.
        /// </summary>
        public static string getDocName(string path)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(.*)(\\|/)(.*)");
            System.Text.RegularExpressions.Match match = regex.Match(path);
            if (match.Groups.Count >= 4)
            {
                return match.Groups[3].Value;
            }
            else
                return "";

        }

        /// <summary>
        /// Get List of WebAccess entry objects from the server given a database Name and list of entry IDs.
        /// </summary>
        /// <typeparam name="T">Type of entries to retrieve</typeparam>
        /// <param name="session">Session object</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="entryIds">List of entry Ids</param>
        /// <param name="option">Access option for the entry to open in.</param>
        /// <returns>List of type T entries.</returns>
        public static System.Collections.Generic.List<T> GetEntries<T>(Obnevio.WebAccess.Common.Util.WebAccessSession session,
            string databaseName,
            int[] entryIds,
            Obnevio.WebAccess.Common.Util.OpenOption option)
            where T : class
        {
            // The result follows the order of entryIds and may be shorter, since an entry that
            // does not open as a T is logged and skipped.
            System.Collections.Generic.List<T> retval = new System.Collections.Generic.List<T>(entryIds.Length);

            foreach (int entryId in entryIds)
            {
                // Shortcuts are followed, so T is tested against the referenced entry; the as cast
                // yields null instead of throwing for any other type.
                T entry = session.OpenEntries.OpenEntry(databaseName, entryId, option, Obnevio.WebAccess.Common.Util.ShortcutOption.FollowShortcut) as T;

                if (entry == null)
                {
                    Type entryType = typeof(T);

                    if (entryType.IsInterface)
                        Logger.LogMessage(Logger.LogLevel.Debug, "Entry Id {0} does not implment {1}.", entryId, entryType);
                    else
                        Logger.LogMessage(Logger.LogLevel.Debug, "Entry Id {0} does not derive from {1}.", entryId, entryType);
                }
                else
                {
                    retval.Add(entry);
                    Logger.LogMessage(Logger.LogLevel.Debug, "Found entry ID: {0}", entryId);
                }
            }

            return retval;
        }

        #region remember document path
        /// <summary>
        /// Moves path to the top of a numbered list in the user settings (MemFolder1.. or
        /// MemDocument1..), whose length is the MemorySize setting. Example with size 4 and slots
        /// A,B,C,D: remembering C collects C,A,B and stops at the old C, giving C,A,B,D.
        /// Remembering X collects X,A,B,C,D but writes only four, giving X,A,B,C, so D drops off.
        /// Remembering A changes nothing and saves nothing.
        /// </summary>
        public static void RememberEntry(UserSettings.UserSettings settingsobj, String path, bool isFolder)
        {
            // loads the most recently visited folders/documents from client settings for the current logged in user pertaining to the current database,
            // then saves the given path to the top of the list

            string foldername = (isFolder == true) ? "[WEBACCESSMEMORY]MemFolder" : "[WEBACCESSMEMORY]MemDocument";
            string memsizestr = settingsobj["[WEBACCESSMEMORY]MemorySize"];
            int memsize = 0;
            if (!String.IsNullOrEmpty(memsizestr))
            {
                Int32.TryParse(memsizestr, out memsize);
            }

            // A missing, unparsable, zero or negative size falls back to 15 slots.
            if (memsize <= 0)
                memsize = 15;

            //special case when a user is navigating: the new path is still kept even if history size
            //dwindles to zero
            List<string> pathList = new List<string>();
            pathList.Add(path);

            for (int i = 1; i <= memsize; i++)
            {
                string s_memorybuffer = settingsobj[foldername + i];

                //don't register change for same folder in a row
                if (i == 1 && s_memorybuffer == path)
                    return;

                // An empty slot ends the list. Reaching the older copy of path also stops there,
                // so that slot is overwritten by the entry shifted down into it, and later slots
                // keep their values.
                if (String.IsNullOrEmpty(s_memorybuffer) || s_memorybuffer == path)
                    break;

                pathList.Add(s_memorybuffer);

            }

            for (int i = 0; i < pathList.Count && i < memsize; i++)
            {
                settingsobj[foldername + (i + 1)] = pathList[i];
            }

            settingsobj.Update();
        }
        #endregion

        #region remember recent items
        /// <summary>
        /// Both public overloads only find the connection and defer to the private overload.
        /// </summary>
        public static void RecordRecentEntry(LFDatabase db, UserSettings.UserSettings settingsobj, String path, bool isFolder)
        {
            RecordRecentEntry(db.CurrentConnection, settingsobj, path, isFolder);
        }

        public static void RecordRecentEntry(Repository repo, UserSettings.UserSettings settingsobj, String path, bool isFolder)
        {
            RecordRecentEntry(repo.Conn, settingsobj, path, isFolder);
        }

        /// <summary>
        /// Same move-to-front update as RememberEntry, on RecentFolder or RecentDocument slots
        /// limited to NUM_RECENT_ITEMS, but it does nothing at all unless the connection's license
        /// type is ENTERPRISE.
        /// </summary>
        private static void RecordRecentEntry(LFConnection conn, UserSettings.UserSettings settingsobj, String path, bool isFolder)
        {
            if(conn.LicenseType != License_Type.ENTERPRISE)
            {
                return;
            }

            // loads NUM_RECENT_ITEMS most recently visited folders/documents from client settings for the current logged in user pertaining to the current database,
            // then saves the given path to the top of the list

            string recentFolder = (isFolder == true) ? "[RECENTITEMS]RecentFolder" : "[RECENTITEMS]RecentDocument";
            
            //special case when a user is navigating: the new path is still kept even if history size
            //dwindles to zero
            List<string> pathList = new List<string>();
            pathList.Add(path);

            for (int i = 1; i <= NUM_RECENT_ITEMS; i++)
            {
                string sRecentBuffer = settingsobj[recentFolder + i];

                //don't register change for same folder in a row
                if (i == 1 && sRecentBuffer == path)
                    return;

                if (String.IsNullOrEmpty(sRecentBuffer) || sRecentBuffer == path)
                    break;

                pathList.Add(sRecentBuffer);
             
            }

            settingsobj.WaitToUpdate = true;
            // With 11 slots full and a new path, the new path plus the first ten old ones are
            // written, and the eleventh old entry is dropped.
            for (int i = 0; i < pathList.Count && i < NUM_RECENT_ITEMS; i++)
            {
                settingsobj[recentFolder + (i + 1)] = pathList[i];
            }
            settingsobj.WaitToUpdate = false;
            settingsobj.Update();
        }
        #endregion

        /// <summary>
        /// Chooses the listing icon from string fields; each numeric field that fails to parse
        /// counts as 0. The base icon comes from the first case that applies: an extension icon
        /// unless disabled, then a record series item by type (0 folder, 1 record series, else
        /// document), then the RECORD_FOLDER, RECORD_SERIES and FOLDER flag bits, else document.
        /// Src is relative to the icons folder, while overlays are full app-relative paths.
        /// </summary>
        public static IconParams GetIconFromListingParams(
            System.Web.HttpServerUtility Server,
            string strFlags,
            string ext,
            string strVolId,
            string strTempId,
            string strType,
            bool rbItem,
            bool disableEdocIcons,
            bool colorByVol,
            string Owner,
            string Self,
            string Writelocked,
            string shortcut,
            string strEntryColor,
            string dispDate,
            string isDisp)
        {
            int flags = 0;
            Int32.TryParse(strFlags, out flags);
            int volId = 0;
            Int32.TryParse(strVolId, out volId);
            int tempId = 0;
            Int32.TryParse(strTempId, out tempId);
            int entryColor = 0;
            if (!string.IsNullOrEmpty(strEntryColor))
                Int32.TryParse(strEntryColor, out entryColor);

            int type = 0;
            Int32.TryParse(strType, out type);

            bool hasElectronic = false;
            IconParams iconInfo = new IconParams();

            if (!disableEdocIcons && !string.IsNullOrEmpty(ext))	// if disableEdocIcons is false, load extension-specific icons
            {
                hasElectronic = true;
                iconInfo.Src = "edocs/" + ext + ".gif";
                iconInfo.Tooltip = StringTable.GetString("ELECTRONIC_FILE_PROMPT") + " " + ext;
                // The existence check needs Server to map the path; with a null Server the
                // extension icon is kept without being checked.
                if (Server != null)
                {
                    String iconPath = Server.MapPath("~/Assets/images/icons/" + iconInfo.Src);
                    if (!System.IO.File.Exists(iconPath))
                    {
                        iconInfo.Src = "edocs/noimage.gif";
                    }
                }

            }
            else if (rbItem)		// this is a record series item
            {
                hasElectronic = true;
                if (type == 0) //from GetTypeName()
                {
                    iconInfo.Src = "Folder.gif";
                    iconInfo.Tooltip = StringTable.GetString("FOLDER");
                }
                else if (type == 1)
                {
                    iconInfo.Src = "RecordSeries.gif";
                    iconInfo.Tooltip = StringTable.GetString("RECORD_SERIES");
                }
                else
                {
                    iconInfo.Src = "batch-icon.gif";
                    iconInfo.Tooltip = StringTable.GetString("DOCUMENT");
                }
            }
            else if ((flags & (int)EntryFlag.RECORD_FOLDER) > 0)
            {	// this is a record folder
                iconInfo.Src = "RecordFolder.gif";
                iconInfo.Tooltip = StringTable.GetString("RECORD_FOLDER");
            }
            else if ((flags & (int)EntryFlag.RECORD_SERIES) > 0)
            {	// this is a record series
                iconInfo.Src = "RecordSeries.gif";
                iconInfo.Tooltip = StringTable.GetString("RECORD_SERIES");
            }
            else if ((flags & (int)EntryFlag.FOLDER) > 0)
            {	// this is a folder
                iconInfo.Src = "Folder.gif";
                iconInfo.Tooltip = StringTable.GetString("FOLDER");
            }
            else
            {
                iconInfo.Src = "batch-icon.gif";
                iconInfo.Tooltip = StringTable.GetString("DOCUMENT");
            }

            //Set the color
            if (!hasElectronic && entryColor > 0)
            {
                // Only the folder, record and document icons chosen from flags are tinted, not
                // extension or record series item icons, and only for a positive entry color. An
                // index of 3 turns Folder.gif into color/3/Folder.gif, and an index of 0 leaves
                // the icon as it is.
                int colorIconIndex = TemplateColorUtil.Instance.GetIndexFromColor(entryColor, Server);
                if (colorIconIndex > 0)
                {   // 0 means no color
                    //path = "/color/<num>"
                    iconInfo.Src = string.Format("color/{0}/", colorIconIndex) + iconInfo.Src;
                }
            }


            // Disposal shows first: for record folders it is marked by a non-empty disposition
            // date, for other entries by isDisp as StringUtil.IsYesTrueOrOne reads it. Otherwise a
            // write lock wins over a checkout, and a checkout shows as self or other by comparing
            // Owner with Self.
            bool isRM = (flags & (int)EntryFlag.RECORD_FOLDER) > 0;
            if ((isRM && !string.IsNullOrEmpty(dispDate)) || (!isRM && StringUtil.IsYesTrueOrOne(isDisp)))
            {
                iconInfo.RightOverlay = "~/Assets/images/icons/overlays/finalDisp16.gif";
                iconInfo.RightOverlayTooltip = StringTable.GetString("DISPOSED");
            }
            else if ((Owner != null && Owner != "") || (Writelocked != null && Writelocked != ""))
            {
                if (Writelocked != null && Writelocked != "")
                {
                    iconInfo.RightOverlay = "~/Assets/images/icons/overlays/Locked.gif";
                    iconInfo.RightOverlayTooltip = StringTable.GetString("LOCKED_BY") + " " + Writelocked;
                }
                else
                {
                    if (Owner == Self)
                        iconInfo.RightOverlay = "~/Assets/images/icons/overlays/CheckedOutSelf.gif";
                    else
                        iconInfo.RightOverlay = "~/Assets/images/icons/overlays/CheckedOutOther.gif";

                    iconInfo.RightOverlayTooltip = StringTable.GetString("CHECKED_OUT_BY") + " " + Owner;
                }
            }

            // The shortcut overlay sits on the left, so it can appear together with any right
            // overlay.
            if (shortcut != null && shortcut != "")
            {
                iconInfo.LeftOverlay = "~/Assets/images/icons/overlays/Shortcut.gif";
                iconInfo.LeftOverlayTooltip = StringTable.GetString("SHORTCUT");
            }
            return iconInfo;
        }

        /// <summary>
        /// The overloads below all end in the eight-argument overload, with a null session, false
        /// for each flag they omit and a null final argument; note that this first one takes
        /// useLFIcon before the database.
        /// </summary>
        public static string GetIconPathFromEntry(int entryid, bool useLFIcon, LFDatabase database, System.Web.HttpServerUtility Server)
        {
            return GetIconPathFromEntry(entryid, database, Server, null, false, false, useLFIcon);
        }

        public static string GetIconPathFromEntry(int entryid, LFDatabase database, System.Web.HttpServerUtility Server, bool large)
        {
            return GetIconPathFromEntry(entryid, database, Server, null, large, false, false);
        }

        public static string GetIconPathFromEntry(int entryid, LFDatabase database, System.Web.HttpServerUtility Server)
        {
            return GetIconPathFromEntry(entryid, database, Server, null, false, false, false);
        }

        public static string GetIconPathFromEntry(int entryid, LFDatabase database, System.Web.HttpServerUtility Server, bool large, bool enforced)
        {
            return GetIconPathFromEntry(entryid, database, Server, null, large, enforced, false);
        }

        public static string GetIconPathFromEntry(int entryid, LFDatabase database, System.Web.HttpServerUtility Server, System.Web.SessionState.HttpSessionState Session, bool large, bool enforced, bool useLFIcon)
        {
            return GetIconPathFromEntry(entryid, database, Server, Session, large, enforced, useLFIcon, null);
        }

        /// <summary>Records the visit in the user's recent documents or folders (RecentEntries).</summary>
        public static void RecordRecentEntry(WARepository repo, Obnevio.RepositoryAccess.EntryInfo entry, RecentOpenType openType)
        {
            RecentEntries.RecordRecentEntry(repo, entry, openType);
        }
    }
}
