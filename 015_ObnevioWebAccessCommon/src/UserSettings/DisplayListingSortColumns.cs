/*
 * Resolves the sort columns for a folder listing from the session's column display. With
 * UniqueFolderColumns set to "Yes", it walks from the folder up to the root (ID 1) and uses the
 * first folder layout it finds. Otherwise, or if none is found, it uses the all-folders layout,
 * then the default sort list. GetXmlUniqueFolderLayout walks the folders the same way but returns
 * the whole layout instead of a sort list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.UserSettings
{
    public class DisplayListingSortColumns : ListingSortColumns
    {
        /// <summary>
        /// Only the keys are read, through ContainsKey; the bool values are never used.
        /// </summary>
        private static readonly Dictionary<Column_Type, bool> s_columnsToSkip;

        static DisplayListingSortColumns()
        {
            s_columnsToSkip = new Dictionary<Column_Type, bool>();
            s_columnsToSkip.Add(Column_Type.Column_CreatorPath, true);
        }

        /// <summary>
        /// Returns a list of sort columns that are to be applied on the listing for the folder identified by 
        /// parameter folder
        /// </summary>
        /// <param name="settings">User settings object of the user whose sort columns setting is retrieved</param>
        /// <param name="folder">The folder whose sort column setting is retrieved</param>
        /// <returns>List of sort columns that are to be applied on the listing for the folder identified
        /// by parameter folder</returns>
        public List<SortColumn> GetFolderListingSortColumns(UserSettings settings, WebAccessSession WASession, LFFolder folder)
        {
            List<SortColumn> retVal = GetFolderListingSortColumnsEx(WASession, settings, folder);
            // Removes only columns whose Type is UserDefined and whose SystemType is a skip key;
            // other columns keep their order, and null or empty results are returned unchanged.
            if (retVal != null && retVal.Count > 0)
            {
                retVal = retVal.Where(col => (s_columnsToSkip == null || col.Type != ColType.UserDefined || !s_columnsToSkip.ContainsKey(col.SystemType))).ToList();
            }
            return retVal;
        }



        private List<SortColumn> GetFolderListingSortColumnsEx(WebAccessSession WASession, UserSettings settings, LFFolder folder)
        {
            try
            {
                // Any value other than exactly "Yes", null included, selects the shared
                // all-folders sort.
                bool fUseUniqueFolders = string.Equals(settings["[SETTINGS]UniqueFolderColumns"], "Yes");
                if (!fUseUniqueFolders)
                    return GetListingSortColumns(settings, WASession);


                IXmlColumnDisplayCollection columnDisplay = WASession.ColumnDisplay;
                // For example, folder 40 under folder 12 under the root checks 40, then 12. An
                // exception thrown in this loop goes to the outer handler, which skips the root
                // check and falls through to the all-folders layout.
                while (folder.ID != 1)
                {
                    XmlUniqueFolderLayout res = columnDisplay.GetFolderById(folder.ID);
                    if (res != null)
                    {
                        return ListingSortColumns.FromXmlColumnDisplay(res.Columns);
                    }
                    folder = folder.ParentFolder;

                }
                // The loop stops before reaching ID 1, so the root is checked here.
                try
                {
                    XmlUniqueFolderLayout res = columnDisplay.GetFolderById(1);
                    if (res != null)
                    {
                        return ListingSortColumns.FromXmlColumnDisplay(res.Columns);
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
            }
            catch (System.Exception)
            {
                //Exception while getting folder info
            }

            // Reached when no folder layout applies or reading one failed; a null or failing
            // all-folders read leaves only the default sort list.
            try
            {
                IXmlColumnDisplayCollection columnDisplay = WASession.ColumnDisplay;
                XmlAllFoldersLayout res = columnDisplay.GetAllFolders();
                if (res != null)
                {

                    return FromXmlColumnDisplay(res.Columns);
                }
            }
            catch (System.Exception)
            {
            }

            return GetDefaultList();
        }

        /// <summary>
        /// Ignores UniqueFolderColumns and checks the requested ID itself before its ancestors.
        /// </summary>
        public XmlUniqueFolderLayout GetXmlUniqueFolderLayout(WebAccessSession WASession, UserSettings settings, int id)
        {
            try
            {
                IXmlColumnDisplayCollection columnDisplay = WASession.ColumnDisplay;
                XmlUniqueFolderLayout res = columnDisplay.GetFolderById(id);
                if (res != null)
                {
                    return res;
                }
                // The cast throws for an entry that is not a folder, which sends control to the
                // all-folders fallback. For the root itself, the loop is skipped and ID 1 is
                // checked again below.
                LFFolder folder = (LFFolder)settings.LFDatabase.GetEntryByID(id);
                if (folder.ID != 1)
                {
                    folder = folder.ParentFolder;
                }

                while (folder.ID != 1)
                {

                    res = columnDisplay.GetFolderById(folder.ID);
                    if (res != null)
                    {
                        return res;
                    }
                    folder = folder.ParentFolder;

                }

                res = columnDisplay.GetFolderById(1);
                if (res != null)
                {
                    return res;
                }
            }
            catch (System.Exception)
            {
                //Exception while getting folder info
            }


            try
            {
                IXmlColumnDisplayCollection columnDisplay = WASession.ColumnDisplay;
                XmlAllFoldersLayout res = columnDisplay.GetAllFolders();
                if (res != null)
                {
                    // The shared columns are wrapped under the requested ID; null is returned only
                    // when this read also fails or gives nothing.
                    return new XmlUniqueFolderLayout(id, res.Columns);
                }
            }
            catch (System.Exception)
            {
            }

            return null;
        }
    }
}
