/*
 * Reads and saves the search results column layout through the session's column display. When
 * reading fails, it falls back to the base document default columns. Saving rebuilds the layout
 * from the given columns and carries over the stored sort before writing it and calling
 * UpdateColumnDisplay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.Util;
namespace Obnevio.WebAccess.Common.UserSettings
{
    public class SearchColumnListing: ColumnListing
    {


        public override List<Column> GetColumnListing(UserSettings settings, WebAccessSession WASession)
        {
            try
            {                
                
                XmlSearchLayout res = WASession.ColumnDisplay.GetSearch();
                // Both this result and the default list pass through SanitizeColumnList, which
                // drops any column whose encoding fails.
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
            
            XmlSearchLayout Search = new XmlSearchLayout( ColumnListing.FromColumn(cols.ToList()));
            XmlSearchLayout origColumns = WASession.ColumnDisplay.GetSearch();
            int i = 1;
            if (origColumns != null)
            {
                // Old sort columns are visited by priority and renumbered from 1 among those still
                // present, matched by FieldName or SystemColumnCode. For example, old priorities 3
                // and 7 become 1 and 2.
                foreach (XmlSingleColumnInfo colInfo in origColumns.Columns.OrderBy(ci => ci.SortPriority))
                {
                    if (colInfo.SortPriority == null)
                        continue;
                    XmlSingleColumnInfo newSingleColInfo = Search.Columns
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
            WASession.ColumnDisplay.SetSearch(Search);
            WASession.UpdateColumnDisplay();
        }
    }
}
