/*
 * Reads and saves the column layout of the one folder whose ID is given to the constructor.
 * Reading resolves the folder and reuses the inherited folder lookup. Saving replaces that
 * folder's layout but keeps the sort from its previous layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.UserSettings
{
    public class FolderDisplayColumnListing:DisplayColumnListing
    {
        private int m_folderId;
       

        public FolderDisplayColumnListing(int folderid)
        {
            // Negative IDs map to the root folder, ID 1.
            if (folderid < 0)
                folderid = 1;  //Reset it if passed a -1
            m_folderId = folderid;
        }

        public override List<Column> GetColumnListing(UserSettings settings, WebAccessSession WASession)
        {
            try
            {

                // Any failure, such as an unknown ID or an entry that is not a folder, falls back
                // to the default list, which is returned without being sanitized.
                LFSO91Lib.LFFolder folder = (LFSO91Lib.LFFolder)settings.LFDatabase.GetEntryByID(m_folderId);
                return GetFolderColumnListing(settings, folder);
            }
            catch (System.Exception)
            {
                
                
                
            }
            //we had no luck so far, return default
            return GetDefaultList();
        }

        public override void SetColumnListing(WebAccessSession WASession, UserSettings settings, IEnumerable<Column> cols)
        {
            
            XmlUniqueFolderLayout Folders = new XmlUniqueFolderLayout(m_folderId, ColumnListing.FromColumn(cols.ToList()));
            XmlUniqueFolderLayout origColumns = WASession.ColumnDisplay.GetFolderById(m_folderId);
            int i = 1;
            if (origColumns != null)
            {
                // The old sort is carried over in priority order and renumbered from 1, matching
                // columns by FieldName or SystemColumnCode. For example, Size at priority 2 and
                // Name at 5 become 1 and 2 if both remain. An old sort column missing from the new
                // list is dropped, and later ones move up.
                foreach (XmlSingleColumnInfo colInfo in origColumns.Columns.OrderBy(ci => ci.SortPriority))
                {
                    if (colInfo.SortPriority == null)
                        continue;
                    XmlSingleColumnInfo newSingleColInfo = Folders.Columns
                        .Where(ci => (ci.FieldName == colInfo.FieldName
                                     && ci.FieldName != null)
                                     || (ci.SystemColumnCode == colInfo.SystemColumnCode
                                     && ci.SystemColumnCode != null)).FirstOrDefault();
                    if (newSingleColInfo != null)
                    {
                        newSingleColInfo.SortPriority = i++;
                        newSingleColInfo.SortOrder = colInfo.SortOrder;
                    }
                }
            }
            WASession.ColumnDisplay.SetFolder(Folders);
            WASession.UpdateColumnDisplay();
        }

    }
}
