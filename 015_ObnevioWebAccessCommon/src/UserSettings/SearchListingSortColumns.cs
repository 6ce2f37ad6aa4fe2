/*
 * Reads and writes the column sort order of search results through the session's one search
 * layout. Writing applies the columns to that layout, stores it back and refreshes the display.
 * Reading converts the layout's columns to sort columns.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.UserSettings
{
    public class SearchListingSortColumns : ListingSortColumns
    {
        /// <summary>
        /// The default is an empty list, meaning no sort columns.
        /// </summary>
        internal override List<SortColumn> GetDefaultList()
        { return new List<SortColumn>(); }

        //Set columns sort for a search layout
        public override void SetColumnListing(UserSettings settings, Obnevio.WebAccess.Common.Util.WebAccessSession WASession, IEnumerable<SortColumn> cols)
        {
            IXmlColumnDisplayCollection xColumnCollection = WASession.ColumnDisplay;
            XmlSearchLayout xSearchLayout = xColumnCollection.GetSearch();

            ColumnHelpers.ApplyColumnSort(xSearchLayout.Columns, cols);

            xColumnCollection.SetSearch(xSearchLayout);
            WASession.UpdateColumnDisplay();
        }

        //Get columns sort for the search results
        public override List<SortColumn> GetListingSortColumns(UserSettings settings, Obnevio.WebAccess.Common.Util.WebAccessSession WASession)
        {
            // Any exception while reading, or a null layout, gives the empty default list instead
            // of an error.
            try
            {
                //Get columns sort for the search results
                IXmlColumnDisplayCollection xColumnCollection = WASession.ColumnDisplay;
                XmlSearchLayout xSearchLayout;
                xSearchLayout = xColumnCollection.GetSearch();
                if (xSearchLayout != null)
                { return ListingSortColumns.FromXmlColumnDisplay(xSearchLayout.Columns); }
            }
            catch (System.Exception) { }
            //no result were to be found
            return GetDefaultList();
        }
    }
}
