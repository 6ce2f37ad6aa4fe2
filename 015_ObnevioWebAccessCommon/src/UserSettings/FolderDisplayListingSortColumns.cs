/*
 * Reads and writes the column sort order of one folder's listing. Reading looks up the folder
 * entry by its id in the settings' database and hands it to the inherited folder lookup. Writing
 * applies the given columns to that folder's XML layout in the session's column display, stores
 * the layout back and then refreshes the display.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.UserSettings
{
    public class FolderDisplayListingSortColumns : DisplayListingSortColumns
    {
        private int m_folderId;

        public FolderDisplayListingSortColumns(int folderid)
        {
            // Any negative id becomes 1, so -5 targets folder 1; zero is kept as given.
            if (folderid < 0)
            { folderid = 1; }
            m_folderId = folderid;
        }

        //Get columns sort for a folder
        public override List<SortColumn> GetListingSortColumns(UserSettings settings, Obnevio.WebAccess.Common.Util.WebAccessSession WASession)
        {
            //find the folder
            LFSO91Lib.LFDatabase db = (LFSO91Lib.LFDatabase)settings.LFDatabase;
            // The direct cast throws if the entry with this id is not a folder.
            var folder = (LFSO91Lib.LFFolder)db.GetEntryByID(m_folderId);
            return this.GetFolderListingSortColumns(settings, WASession, folder);
        }

        //Set columns sort for a folder
        public override void SetColumnListing(UserSettings settings, Obnevio.WebAccess.Common.Util.WebAccessSession WASession, IEnumerable<SortColumn> cols)
        {
            IXmlColumnDisplayCollection xColumnCollection = WASession.ColumnDisplay;
            XmlUniqueFolderLayout xFolderLayout = GetXmlUniqueFolderLayout(WASession, settings, m_folderId);
            if (xFolderLayout != null)
            {
                ColumnHelpers.ApplyColumnSort(xFolderLayout.Columns, cols);
                xColumnCollection.SetFolder(xFolderLayout);
            }
            else
                throw new System.Exception("Unable to set sort columns on an empty/null column set");
            // Reached only after a layout was found and stored; a null layout throws before the
            // display is refreshed.
            WASession.UpdateColumnDisplay();
        }
    }
}
