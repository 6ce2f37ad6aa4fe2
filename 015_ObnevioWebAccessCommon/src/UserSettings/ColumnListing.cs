using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Obnevio.WebAccess.Common.Util;
using LFSO91Lib;
using Obnevio.WebAccess.Resources;
using System.Web;
namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// Base for the per-view column layouts; subclasses pick the session store (all folders, one
    /// folder, search, recycle bin) and may override the defaults.
    /// </summary>
    public abstract class ColumnListing
    {
        protected const int DefaultWidth = 0;
        /// <summary>
        /// Order here is the order the default columns are shown in.
        /// </summary>
        private static readonly Column_Type[] DefaultColumns =
            new Column_Type[] {
                Column_Type.Column_DocumentLink,
                Column_Type.Column_CheckedOutTo,
                Column_Type.Column_CreationTime,
                Column_Type.Column_CreatorName,
                Column_Type.Column_LastModifiedTime,
                Column_Type.Column_Name,
                Column_Type.Column_Size
            };

        /// <summary>
        /// Builds a fresh list on each call, so callers may modify it; every default column gets
        /// width 0 (DefaultWidth).
        /// </summary>
        internal virtual System.Collections.Generic.List<Column> GetDefaultList()
        {
            List<Column> retVal = new List<Column>();
            foreach (Column_Type ct in DefaultColumns)
                retVal.Add(new Column(ct, 0));
            return retVal;
        }
        /// <summary>
        /// Persists the the column Listing to the web access session
        /// </summary>
        /// <param name="WASession">WebAccessSession</param>
        /// <param name="settings">UserSettings</param>
        /// <param name="cols">Columns to be saved</param>
        public virtual void SetColumnListing(WebAccessSession WASession, UserSettings settings, IEnumerable<Column> cols)
        {
            // The new layout starts with no sort information; sorting is carried over from the
            // saved layout below.
            XmlAllFoldersLayout columnInfoToSet = new XmlAllFoldersLayout(cols);
            //Update with the information from the old sort column info
            XmlAllFoldersLayout oldColumns = WASession.ColumnDisplay.GetAllFolders();
            if (oldColumns != null)
            {
                // Sort priorities are renumbered from 1 in the old priority order, so columns that
                // were removed leave no gaps. For example, old priorities 1, 3, 4 where the second
                // column was dropped become 1 and 2.
                int i = 1;
                // OrderBy puts columns with a null SortPriority first; the check below skips them.
                foreach (XmlSingleColumnInfo colInfo in oldColumns.Columns.OrderBy(ci => ci.SortPriority))
                {
                    if (colInfo.SortPriority == null)
                        continue;
                    // A column matches on FieldName or on SystemColumnCode, and a null value on
                    // either side never counts as a match. Only the first match is used.
                    XmlSingleColumnInfo newSingleColInfo = columnInfoToSet.Columns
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
            WASession.ColumnDisplay.SetAllFolders(columnInfoToSet);
            WASession.UpdateColumnDisplay();
        }

        /// <summary>
        /// Returns a List of Column for the column listing in the Web access Session
        /// </summary>
        /// <param name="settings">UserSettings</param>
        /// <param name="WASession">WebAccessSession</param>
        /// <returns>the list of columns</returns>
        public virtual List<Column> GetColumnListing(UserSettings settings, WebAccessSession WASession)
        {
            try
            {

                
                // If nothing is saved, retVal is null and the dereference throws, which falls
                // through to the defaults.
                XmlAllFoldersLayout retVal = WASession.ColumnDisplay.GetAllFolders();
                return FromXmlColumnDisplay(retVal.Columns);
            }
            catch (System.Exception)
            {
                
                
                
            }
            //we had no luck so far, provide default
            return GetDefaultList();
        }


        /// <summary>
        /// Serializes a collection of column
        /// </summary>
        /// <param name="cols">IEnumerable column list to serialize to a string</param>
        /// <returns>string representation of the column list(Default)</returns>
        public static string ToString(IEnumerable<Column> cols)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Column c in cols)
                sb.Append(c.ToString());
            return sb.ToString();
        }
        /// <summary>
        /// Parses a serialized column list(the opposite of ToString)
        /// Takes into account the fact that the operating context is either the recycle bin or default view
        /// </summary>
        /// <param name="s"></param>
        /// <param name="isRecycle"></param>
        /// <returns></returns>
        internal static List<Column> Parse(string s, bool isRecycle)
        {
            List<Column> retVal = new List<Column>();
            // Each entry is "code,width;". The code is either F"name" for a template field or one
            // or two word characters for a built-in column. For example, F"Amount",120; and then
            // XY,80; give two matches.
            Regex regEx = new Regex(@"(?<1>F"".+?""|\w{1,2}?),(?<2>\d+);");
            for (Match m = regEx.Match(s); m.Success; m = m.NextMatch())
            {
                int width = int.Parse(m.Groups[2].Value);
                string encodedString = m.Groups[1].Value;
                // Strips the leading F" and the trailing quote to leave the field name.
                if (encodedString.StartsWith("F\""))
                {
                    Column col = new Column(encodedString.Substring(2, encodedString.Length - 3), width);
                    retVal.Add(col);
                }
                else
                {
                    // The same short code decodes to a different enum in the recycle bin, so the
                    // context picks the decoder. Codes that fail to decode are dropped without
                    // notice.
                    if (!isRecycle)
                    {
                        Column_Type colType;
                        if (Column.Decode(encodedString, out colType))
                        {
                            Column col = new Column(colType, width);
                            retVal.Add(col);
                        }
                    }
                    else if (isRecycle)
                    {
                        Recycle_Bin_Column recycleCol;
                        if (Column.Decode(encodedString, out recycleCol))
                        {
                            Column col = new Column(recycleCol, width);
                            retVal.Add(col);
                        }
                    }
                }

            }

            return retVal;
        }

        /// <summary>
        /// Converts XmlColumnDisplay Class to a list of Column class Objects
        /// </summary>
        /// <param name="inValue">Value to be converted</param>
        /// <returns>the converted value</returns>
        internal static List<Column> FromXmlColumnDisplay(IEnumerable<XmlSingleColumnInfo> inValue)
        {
            // Null input gives a null result, not an empty list, so callers must handle null.
            if (inValue == null)
            {
                return null;
            }

            return inValue.Select(x =>
            {
                return new Column(x);
            }).ToList();
        }
        /// <summary>
        /// Converts Column to XmlSingleColumnInfo
        /// </summary>
        /// <param name="inValue">Value to be converted</param>
        /// <returns>the converted value</returns>
        internal static List<XmlSingleColumnInfo> FromColumn(IEnumerable<Column> inValue)
        {
            if (inValue == null)
            {
                return null;
            }

            return inValue.Select(x =>
            {
                return new XmlSingleColumnInfo(x);
            }).ToList();
        }

        /// <summary>
        /// Filters out information in the list that preventis generating proper ACX classes
        /// </summary>
        /// <param name="inputList">Input column list</param>
        /// <returns>Sanitized Column list</returns>
        internal static List<Column> SanitizeColumnList(List<Column> inputList)
        {
            // Keeps only the columns whose encoding can be computed and keeps their order. If the
            // whole pass throws, for example on null input, the unchanged input is returned.
            try
            {
                List<Column> retVal = new List<Column>();
                for (int i = 0; i < inputList.Count; i++)
                {
                    try
                    {
                        inputList[i].GetColEncoding();  // Just checking if it fails
                        retVal.Add(inputList[i]);
                    }
                    catch (System.Exception)
                    {

                    }

                }
                return retVal;
            }
            catch (System.Exception)
            {

            }
            return inputList;
        }
    }
}
