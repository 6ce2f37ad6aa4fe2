using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// Folder-listing layout that can follow per-folder layouts up the folder tree.
    /// </summary>
    public class DisplayColumnListing : ColumnListing
    {
        /// <summary>
        /// Holds the user-defined columns, keyed by system type, that are removed from folder
        /// listings.
        /// </summary>
        private static readonly Dictionary<Column_Type, bool> s_columnsToSkip;

        static DisplayColumnListing()
        {
            s_columnsToSkip = new Dictionary<Column_Type, bool>();
            s_columnsToSkip.Add(Column_Type.Column_CreatorPath, true);
        }

        /// <summary>
        /// Gets the folder column listing.
        /// If UniqueFolderColumns setting is "Yes", first attempts to return the folder setting of the parent folder or the nearest grandparent if
        /// the parent folder had no specific settings for columns.  Otherwise, returns the default view column setting.
        /// </summary>
        /// <param name="settings">UserSettings</param>
        /// <param name="folder">LFFolder</param>
        /// <returns>The column listing for the folder specified by "folder" parameter</returns>
        public List<Column> GetFolderColumnListing(UserSettings settings, LFFolder folder)
        {
            List<Column> retVal = GetFolderColumnListingEx ( settings, folder );
            if (retVal != null && retVal.Count > 0)
            {
                // Only user-defined columns whose SystemType is in the skip table are removed; all
                // other columns are kept.
                retVal = retVal.Where(col => (s_columnsToSkip == null || col.Type != ColType.UserDefined || !s_columnsToSkip.ContainsKey(col.SystemType))).ToList();
            }

            return SanitizeColumnList(retVal);            
        }



        private List<Column> GetFolderColumnListingEx(UserSettings settings, LFFolder folder)
        {
            
            WebAccessSession WASession = WebAccessSession.GetSessionObject();
            IXmlColumnDisplayCollection columnDisplay = WASession.ColumnDisplay;
            try
            {
                // The comparison is ordinal and case-sensitive, so only the exact value "Yes"
                // turns on per-folder layouts.
                bool fUseUniqueFolders = string.Equals(settings["[SETTINGS]UniqueFolderColumns"], "Yes");
                if (!fUseUniqueFolders)
                    return GetColumnListing(settings, WASession);

                // Folder 1 is the root. The walk goes up through the parents and returns the first
                // folder that has its own layout, so a child inherits from its nearest configured
                // ancestor.
                while (folder.ID != 1)
                {
                    try
                    {
                        XmlUniqueFolderLayout res = columnDisplay.GetFolderById(folder.ID);
                        if (res != null)
                        {
                            return FromXmlColumnDisplay(res.Columns);
                        }
                    }
                    catch (COMException)
                    {
                    }
                    folder = folder.ParentFolder;

                }
                try
                {
                    XmlUniqueFolderLayout res = columnDisplay.GetFolderById(1);
                    if (res != null)
                    {
                        return FromXmlColumnDisplay(res.Columns);
                    }
                }
                catch (COMException)
                {
                }
            }
            catch (Exception)
            {
                //Exception while getting folder info
            }

            // This is reached when per-folder lookup throws or when nothing is found up to the
            // root. It is outside the try block, so an exception here goes to the caller.
            XmlAllFoldersLayout allFolders = columnDisplay.GetAllFolders();
            if (allFolders != null)
            {

                return FromXmlColumnDisplay(allFolders.Columns);
            }
            return GetDefaultList();
        }       
    }
}
