/*
 * Turns a legacy column-layout string into column-info objects and applies an ordered list of sort
 * columns to such a list. The legacy string is a semicolon-separated sequence of "name,width"
 * pairs. A quoted F"..." name becomes a field column and any other name becomes a system column
 * code. ApplyColumnSort works in place: it clears every column's sort state, then numbers the
 * requested sort columns in the order they arrive. It appends missing XR or U columns and throws
 * for any other missing column.
 */
using System;
using System.Collections.Generic;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common.Util
{
    public static class ColumnHelpers
    {
        public static List<XmlSingleColumnInfo> LegacyFormatToXmlSingleColumnList(string oldValue)
        {
            List<XmlSingleColumnInfo> retList = new List<XmlSingleColumnInfo>();

            // This is a substring test anywhere in the string, not only at the start. For example
            // "A,50;F\"Title\",120" becomes "N,0;A,50;F\"Title\",120".
            if (!oldValue.Contains("N,"))
            {
                oldValue = "N,0;" + oldValue;
            }

            string[] valueList = oldValue.Split(";".ToCharArray());
            foreach (string val in valueList)
            {
                string[] valPair = val.Split(",".ToCharArray());
                // Entries without exactly one comma are skipped, such as the empty piece after a
                // trailing semicolon or "A,50,1".
                if (valPair.Length == 2)
                {
                    string colName = valPair[0];
                    string colSize = valPair[1];
                    ColumnDisplayStateTypeEnum colType = colName.StartsWith("F\"") && colName.EndsWith("\"") ? ColumnDisplayStateTypeEnum.Field : ColumnDisplayStateTypeEnum.System;
                    // Substring(2, Length - 3) strips the leading F" and the trailing quote:
                    // F"Title" has length 8, and Substring(2, 5) gives Title.
                    string fieldName = colType == ColumnDisplayStateTypeEnum.Field ? colName.Substring(2, colName.Length - 3) : null;
                    string systemColCode = colType == ColumnDisplayStateTypeEnum.System ? colName : null;
                    int width = 100;
                    // On a failed parse TryParse sets width to 0, so it is reset to the default of
                    // 100.
                    if (!int.TryParse(colSize, out width))
                    {
                        width = 100;
                    }

                    XmlSingleColumnInfo xmlSingleCol = new XmlSingleColumnInfo(
                      columnDisplayStateType: colType,
                      fieldName: fieldName,
                      systemColumnCode: systemColCode,
                      width: width,
                      sortOrder: ColumnDisplaySortOrderEnum.Unspecified);
                    retList.Add(xmlSingleCol);
                }
            }
            return retList;
        }

        public static void ApplyColumnSort(this List<XmlSingleColumnInfo> inList, IEnumerable<Obnevio.WebAccess.Common.UserSettings.SortColumn> cols)
        {
            foreach (XmlSingleColumnInfo colInfo in inList)
            {
                // Clearing first means any column not named in cols ends up unsorted.
                colInfo.SortPriority = null;
                colInfo.SortOrder = null;
            }

            // Priorities run 1, 2, 3 … in the order of cols. Columns appended below also take the
            // next number.
            int sortPriority = 1;

            foreach (UserSettings.SortColumn sortColumn in cols)
            {
                ColumnDisplayStateTypeEnum sortColType = (sortColumn.Type == UserSettings.ColType.UserDefined) ? ColumnDisplayStateTypeEnum.Field : ColumnDisplayStateTypeEnum.System;

                XmlSingleColumnInfo foundColumn = null;

                if (sortColType == ColumnDisplayStateTypeEnum.Field)
                {
                    // Field columns match on an exact, case-sensitive name. Find returns the first
                    // match, so a duplicate name only ever gets the sort.
                    foundColumn = inList.Find(x => (x.ColumnDisplayStateType == ColumnDisplayStateTypeEnum.Field && string.Equals(x.FieldName, sortColumn.FieldName)));
                }
                else
                {
                    // System sort columns are encoded to the same code form that the list stores
                    // in SystemColumnCode.
                    string systemColCode = UserSettings.Column.Encode(sortColumn.SystemType);
                    foundColumn = inList.Find(x => (x.ColumnDisplayStateType == ColumnDisplayStateTypeEnum.System && string.Equals(x.SystemColumnCode, systemColCode)));
                }

                if (foundColumn == null)
                {
                    // A missing XR or U column is added as a system column with width -1, carrying
                    // only its sort state.
                    if (sortColumn.GetColEncoding() == "XR")
                    {
                        XmlSingleColumnInfo newCol = new XmlSingleColumnInfo();
                        newCol.ColumnDisplayStateType = ColumnDisplayStateTypeEnum.System;
                        newCol.FieldName = "";
                        newCol.SortOrder = sortColumn.SortAscending ? ColumnDisplaySortOrderEnum.A : ColumnDisplaySortOrderEnum.D;
                        newCol.SortPriority = sortPriority++;
                        newCol.SystemColumnCode = "XR";
                        newCol.Width = -1;
                        inList.Add(newCol);
                    }
                    else if (sortColumn.GetColEncoding() == "U")
                    {
                        XmlSingleColumnInfo newCol = new XmlSingleColumnInfo();
                        newCol.ColumnDisplayStateType = ColumnDisplayStateTypeEnum.System;
                        newCol.FieldName = "";
                        newCol.SortOrder = sortColumn.SortAscending ? ColumnDisplaySortOrderEnum.A : ColumnDisplaySortOrderEnum.D;
                        newCol.SortPriority = sortPriority++;
                        newCol.SystemColumnCode = "U";
                        newCol.Width = -1;
                        inList.Add(newCol);
                    }
                    else
                    {
                        // Columns handled before this point keep their new priorities, so the list
                        // is left partly updated when this throws.
                        throw (new Exception(String.Format("Could not find column [{0}/{1}] to sort",
                          sortColumn.FieldName,
                          Enum.GetName(typeof(Column_Type), sortColumn.SystemType))));
                    }
                }
                else
                {
                    foundColumn.SortPriority = sortPriority++;
                    foundColumn.SortOrder = sortColumn.SortAscending ? ColumnDisplaySortOrderEnum.A : ColumnDisplaySortOrderEnum.D;
                }

            }
        }
    }
}
