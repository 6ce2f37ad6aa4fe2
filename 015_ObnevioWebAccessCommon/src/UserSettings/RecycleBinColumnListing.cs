/*
 * Reads and saves the recycle bin's column layout through the session's column display, using its
 * own default columns. Both reads sanitize their result. Both saves write the layout and then call
 * UpdateColumnDisplay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.UserSettings
{
    public class RecycleBinColumnListing: ColumnListing
    {
         /// <summary>
         /// These defaults are recycle-bin columns rather than document columns, each with width 0,
         /// so they replace the base default list.
         /// </summary>
         private static readonly Recycle_Bin_Column[] DefaultColumns =
            new Recycle_Bin_Column[] {
                Recycle_Bin_Column.Recycle_Bin_Column_Name,
                Recycle_Bin_Column.Recycle_Bin_Column_DateDeleted,
                Recycle_Bin_Column.Recycle_Bin_Column_User,
                Recycle_Bin_Column.Recycle_Bin_Column_Size,
                Recycle_Bin_Column.Recycle_Bin_Column_Path
            };

        internal override System.Collections.Generic.List<Column> GetDefaultList()
        {
            List<Column> retVal = new List<Column>();
            foreach (Recycle_Bin_Column ct in DefaultColumns)
                retVal.Add(new Column(ct, 0));
            return retVal;
        }

        public override List<Column> GetColumnListing(UserSettings settings, WebAccessSession WASession)
        {
            try
            {
                
                XmlRecycleBinLayout res = WASession.ColumnDisplay.GetRecycleBin();
                // A null layout throws here and falls back to the sanitized defaults. A null
                // column list instead passes through SanitizeColumnList and comes back as null.
                return ColumnListing.SanitizeColumnList(FromXmlColumnDisplay(res.Columns));            
                
            }
            catch (System.Exception)
            {
                
            }
            //we had no luck so far, return default
            return SanitizeColumnList(GetDefaultList());
        }

        public override void SetColumnListing(WebAccessSession WASession, UserSettings settings, IEnumerable<Column> cols)
        {
            // Unlike the folder and search versions, no sort is carried over from the stored
            // layout.
            XmlRecycleBinLayout RecycleBin = new XmlRecycleBinLayout( ColumnListing.FromColumn(cols.ToList()));
            WASession.ColumnDisplay.SetRecycleBin(RecycleBin);
            WASession.UpdateColumnDisplay();
        }

        /// <summary>
        /// Columns are matched to sortColumn by comparing encodings. Each match gets priority 1
        /// with order A or D. sortColumn must not be null. All other columns keep whatever sort
        /// FromColumn gave them.
        /// </summary>
        public void SetColumnListing(WebAccessSession WASession, UserSettings settings, IEnumerable<Column> cols, Column sortColumn, bool sortIsAsc)
        {
            
            List<XmlSingleColumnInfo> columns = ColumnListing.FromColumn(cols.ToList());
            foreach (XmlSingleColumnInfo singleCol in columns)
            {
                // Convert the xmlsinglecolumninfo to a column to be able to compare the column encodings
                Column col = new Column(singleCol);
                if (col.GetColEncoding() == sortColumn.GetColEncoding())
                {
                    singleCol.SortPriority = 1;
                    singleCol.SortOrder = sortIsAsc ? ColumnDisplaySortOrderEnum.A : ColumnDisplaySortOrderEnum.D;
                }
            }

            XmlRecycleBinLayout RecycleBin = new XmlRecycleBinLayout(columns);
            WASession.ColumnDisplay.SetRecycleBin(RecycleBin);
            WASession.UpdateColumnDisplay();
        }
    }
}
