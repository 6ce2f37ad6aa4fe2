using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Text.RegularExpressions;
using Obnevio.WebAccess.Common.Util;
using LFSO91Lib;
using Obnevio.WebAccess.Resources;
using System.Web;
namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// Base for reading and writing the sort order of listings, kept inside the saved column
    /// layouts.
    /// </summary>
    public abstract class ListingSortColumns
    {
        /// <summary>
        /// When nothing is saved, the default is an ascending sort on the document link column.
        /// </summary>
        private static readonly SortColumn[] DefaultColumns =
            new SortColumn[] {
                new SortColumn(Column_Type.Column_DocumentLink, true)
            };

        internal virtual System.Collections.Generic.List<SortColumn> GetDefaultList()
        {
            // Returns a new list each time, but the SortColumn objects in it are shared by every
            // caller.
            return DefaultColumns.ToList();
        }

        /// <summary>
		/// Uses the WebAccessSession object to save the given sort columns
		/// for all folders
		/// </summary>
        /// <param name="settings">The user settings whose sort columns is to be saved</param>
        /// <param name="WASession">The web access session holding the column information</param>
        /// <param name="cols">List of SortColumns that are to be saved</param>
        public virtual void SetColumnListing(UserSettings settings, WebAccessSession WASession, IEnumerable<SortColumn> cols)
		{
            // GetAllFolders never returns null: with no saved layout it gives the default columns.
            // The sort is set on that copy, which is then saved as the user's layout.
            IXmlColumnDisplayCollection columnDisplay = WASession.ColumnDisplay;
            XmlAllFoldersLayout columnInfo = columnDisplay.GetAllFolders();
            ColumnHelpers.ApplyColumnSort(columnInfo.Columns, cols);
            columnDisplay.SetAllFolders(columnInfo);
            WASession.UpdateColumnDisplay();
		}

        /// <summary>
        /// Get the web access columns sort order for all folders of the given user
        /// 
        /// </summary>
        /// <param name="settings">The user whose column sort list is to be retrieved</param>
        /// <param name="WASession">The web access session holding the column information</param>
        /// <returns>a list of sort columns</returns>
        public virtual List<SortColumn> GetListingSortColumns(UserSettings settings, WebAccessSession WASession)
		{


            try{
            IXmlColumnDisplayCollection columnDisplay = WASession.ColumnDisplay;
            XmlAllFoldersLayout columnInfo = columnDisplay.GetAllFolders();
            // GetAllFolders never returns null; with no saved layout its default columns carry no
            // sort, so the list is empty. Only an exception while reading gives the default sort.
            return FromXmlColumnDisplay(columnInfo.Columns);
            }
            catch (System.Exception) {
            }
            return GetDefaultList();
		}


        /// <summary>
        /// Serializes the provided sort column collection into a string
        /// </summary>
        /// <param name="cols">List of sort columns</param>
        /// <returns>serialized string</returns>
        public static string ToString(IEnumerable<SortColumn> cols)
        {
            StringBuilder sb = new StringBuilder();
            foreach (SortColumn c in cols)
                sb.Append(c.ToString());
            return sb.ToString();
        }
        /// <summary>
        /// Deserializes the string into a sort column collection
        /// </summary>
        /// <param name="s">Serialized string to deserialize</param>
        /// <param name="isRecycle">Indicates whether the serialized string contained recycle information</param>
        /// <returns>List of sort columns</returns>
        internal static List<SortColumn> Parse(string s, bool isRecycle)
        {
            List<SortColumn> retVal = new List<SortColumn>();
            // Each entry is "code,A;" or "code,D;". A means ascending and anything else means
            // descending. Entries that TryParseNameString rejects are skipped.
            Regex regEx = new Regex(@"(?<1>F"".+?""|\w{1,2}?),(?<2>A|D);");
            for (Match m = regEx.Match(s); m.Success; m = m.NextMatch())
            {
                bool isAsc = m.Groups[2].Value == "A";
                string encodedString = m.Groups[1].Value;
                SortColumn col = null;
                if (SortColumn.TryParseNameString(encodedString, isAsc, isRecycle, out col))
                {
                    retVal.Add(col);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Converts XmlColumnDisplay Class to a list of SortColumn class Objects
        /// </summary>
        /// <param name="inValue">Value to be converted</param>
        /// <returns>the converted value</returns>
        internal static List<SortColumn> FromXmlColumnDisplay(List<XmlSingleColumnInfo> inValue)
        {
            if (inValue == null)
            {
                return null;
            }
            // Only columns that have both an order and a priority are sort keys, ordered by
            // priority with 1 first. A layout with none of them gives an empty list, not the
            // default.
            return inValue.Where(x => x.SortOrder != null && x.SortPriority != null).OrderBy(x => x.SortPriority.Value).Select(x =>
            {
                return new SortColumn(x);
            }).ToList();
        }


    }
}
