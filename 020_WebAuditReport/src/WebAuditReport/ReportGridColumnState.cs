/*
 * Keeps an ordered list of grid columns, each a name with an optional width, and converts that
 * list to and from a string and onto a grid column collection. Columns are matched by name only:
 * every lookup builds a throwaway ColumnObject from the name, and List methods such as Contains,
 * IndexOf and Remove find the stored entry through its name-based Equals. The list order is the
 * display order: ShowColumn and SyncDisplayColWithAvailable append at the end, and MoveColumn and
 * ReorderColumns change positions. ToSerializedString and FromSerializedString round-trip the list
 * as comma-separated "name:width" pairs. ToGridColumnDisplayOrder and SetGridColumnWidths then
 * apply it to a grid's column collection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
namespace WebAuditReport
{
    #region ReportGridColumnState

    public class ReportGridColumnState
    {
        /// <summary>
        /// Equality and ordering use colName alone, so two entries with different widths count as
        /// the same column; Equals and CompareTo call into colName, so it must be non-null on the
        /// instance they are called on.
        /// </summary>
        private class ColumnObject : IEquatable<ColumnObject>, IComparable<ColumnObject>
        {
            public string colName = null;
            public int colWidth = 0;

            public ColumnObject()
            {

            }

            public ColumnObject(string name)
            {
                colName = name;
                // A width of -1 marks "no width set"; SetGridColumnWidths skips it because it
                // applies only widths above zero, and ToSerializedString writes it out as "-1".
                colWidth = -1;
            }

            public ColumnObject(String name, int width)
            {
                colName = name;
                colWidth = width;
            }

            public bool Equals(ColumnObject other)
            {
                return this.colName.Equals(other.colName);
            }

            public int CompareTo(ColumnObject other)
            {
                return this.colName.CompareTo(other.colName);
            }

        }

        private List<ColumnObject> columnList; 


        public ReportGridColumnState()
        {
            columnList = new List<ColumnObject>();
        }

   
        public List<string> GetColumnOrder()
        {
            return columnList.Select(col => col.colName).ToList();
        }


        public bool isEmpty()
        {
            return columnList.Count == 0;
        }

        public void Clear()
        {
            columnList.Clear();
        }

        public bool ContainsColumn(string colName)
        {
            ColumnObject col = new ColumnObject(colName);
            return columnList.Contains(col);
        }

        public bool HideColumn(string colName)
        {
            ColumnObject dispCol = new ColumnObject(colName);


            // Removes the first entry whose name matches; returns false, with the list unchanged,
            // when no entry has that name.
            return  columnList.Remove(dispCol);
           
        }

        public bool SetColumnWidth(string colName, int colWidth)
        {
            // The matching entry is replaced in place by this new object, so the column keeps its
            // position and takes the new width.
            ColumnObject objCol = new ColumnObject(colName, colWidth);
            int index = columnList.IndexOf(objCol);
            if (index != -1)
            {
                columnList[index] = objCol;
                return true;
            }

            return false;

        }

        public bool ShowColumns(String[] newColumnList)
        {
            bool modified = false;

            foreach (String name in newColumnList)
            {
                // ShowColumn is called before the || so that short-circuiting never skips it; the
                // result is true if at least one name was added.
                modified = ShowColumn(name) || modified;
            }

            return modified;
        }

        /// <summary>
        /// The index is a position in the list after the column is removed, and Insert throws
        /// ArgumentOutOfRangeException if it is past the end. The entry put back is the new
        /// name-only object, so any earlier width becomes -1.
        /// </summary>
        public bool MoveColumn(string colName, int index)
        {
            ColumnObject col = new ColumnObject(colName);
            if (columnList.Contains(col))
            {
                columnList.Remove(col);
                columnList.Insert(index, col);
                return true;
            }

            return false;
        }
    
        public bool MoveColumn(string colName, string beforeColumn)
        {
            ColumnObject moveCol = new ColumnObject(colName);
            ColumnObject insertBeforeCol = new ColumnObject(beforeColumn);
            if (columnList.Contains(moveCol) && columnList.Contains(insertBeforeCol))
            {
                // The index is read before the moved column is taken out. When the moved column
                // sits earlier in the list, the target shifts down by one after removal, so the
                // index is reduced by one to keep the column just before beforeColumn; for
                // example, moving A before C in [A,B,C] gives [B,A,C].
                int index = columnList.IndexOf(insertBeforeCol);
                if (columnList.IndexOf(moveCol) < index)
                {
                    index--;
                }
                // When the moved column comes after the target, the index is used unchanged; for
                // example, moving C before A in [A,B,C] reads index 0 and gives [C,A,B].
                return MoveColumn(colName, index);
            }

            return false;
        }

        public void ReorderColumns(String[] newOrder)
        {
            // The named columns go to the front in the given order, and all others follow in their
            // old relative order; for example, [A,B,C,D] with newOrder [C,A] becomes [C,A,B,D].
            // Listed names that were not present are added, and the listed columns all restart
            // with width -1.
            List<ColumnObject> newCols = newOrder.Select(col => new ColumnObject(col)).ToList();

            columnList.RemoveAll(col => newCols.Contains(col));
            columnList = newCols.Concat(columnList).ToList();

        }
       
        public bool SyncDisplayColWithAvailable(List<string> availableColumns)
        {
          
            // Names are gathered first and removed afterwards, because removing from columnList
            // inside the foreach over it would throw InvalidOperationException.
            List<string> removeCols = new List<string>();

            foreach (ColumnObject col in columnList)
            {
                if (!availableColumns.Contains(col.colName))
                {
                    removeCols.Add(col.colName);
                }
            }

            foreach (string name in removeCols)
            {
                HideColumn(name);
            }

            // Missing available columns are appended in the order of availableColumns, after the
            // surviving columns. The method returns true in every case.
            foreach (string name in availableColumns)
            {
                ColumnObject col = new ColumnObject(name);
                if (!columnList.Contains(col))
                {
                    columnList.Add(col);
                }

            }
            return true;
        }
   
        /// <summary>
        /// For example, entries A with width 100 and B with no width give "A:100,B:-1", and an
        /// empty list gives "". A name containing ',' or ':' splits differently when
        /// FromSerializedString reads it back.
        /// </summary>
        public string ToSerializedString()
        {
		    StringBuilder colOrderString = new StringBuilder();
            bool first = true;
            foreach (ColumnObject col in columnList)
            {
                if (!first)
                {
                    colOrderString.AppendFormat(",{0}:{1}", col.colName, col.colWidth);
                }
                else
                {
                    colOrderString.AppendFormat("{0}:{1}", col.colName, col.colWidth);
                    first = false;
                }

            }
            return colOrderString.ToString();
            
        }

        public bool FromSerializedString(string inString)
        {
			bool retVal = false;
			// The list is cleared before the input is checked, so null or empty input leaves it
			// empty and returns false.
			columnList.Clear();
			if (String.IsNullOrEmpty(inString))
			{
				return retVal;
			}

            char[] columnSeparator = new char[] { ',' };
            char[] valueSeparator = new char[] { ':' };

            String[] columns = inString.Split(columnSeparator);
            foreach (String colInfo in columns)
            {
                if (!String.IsNullOrEmpty(colInfo))
                {
                    String[] objInfo = colInfo.Split(valueSeparator);
                    // Pieces that do not split into exactly two parts are skipped. A non-numeric
                    // width makes Int32.Parse throw FormatException, and any entries added before
                    // it remain in the list.
                    if (objInfo.Length == 2)
                    {
                        columnList.Add(new ColumnObject(objInfo[0], Int32.Parse(objInfo[1])));
                        retVal = true;
                    }
                }
            }
            return retVal;
        }    

        /// <summary>
        /// Each stored name is looked up in the grid's collection, and names that are not found are
        /// skipped. The positions are joined with commas in list order; for example, if the stored
        /// order is C,A,B and the grid holds A,B,C, the result is "2,0,1". The result is
        /// String.Empty when nothing matches.
        /// </summary>
        public String ToGridColumnDisplayOrder(ComponentArt.Web.UI.GridColumnCollection colCollection)
        {
            List<int> colIndexList = new List<int>(columnList.Count);

            foreach (ColumnObject col in columnList)
            {
                ComponentArt.Web.UI.GridColumn gridCol = colCollection[col.colName];
                if (gridCol != null)
                {
                    int colIndex = colCollection.IndexOf(gridCol);
                    if (colIndex >= 0)
                    {
                        colIndexList.Add(colCollection.IndexOf(gridCol));
                    }
                }
            }

            

            StringBuilder colOrderString = new StringBuilder();
            foreach (Int32 i in colIndexList)
            {
                colOrderString.AppendFormat("{0},", i);
            }

            if (colOrderString.Length > 0)
            {
                // Drops the trailing comma that follows the last index.
                return colOrderString.Remove(colOrderString.Length - 1, 1).ToString();
            }

            return String.Empty;
        }

        /// <summary>
        /// Only entries with a positive width that match a grid column are applied, so grid columns
        /// with no stored width keep their current width. The method returns true in every case.
        /// </summary>
        public bool SetGridColumnWidths(ComponentArt.Web.UI.GridColumnCollection colCollection)
        {
            foreach (ColumnObject col in columnList)
            {
                ComponentArt.Web.UI.GridColumn gridCol = colCollection[col.colName];
                if (gridCol != null && col.colWidth > 0)
                {
                    gridCol.Width = col.colWidth;
                }
            }

            return true;
        }

        /// <summary>
        /// Appends the column at the end only when no entry has that name, and returns whether it
        /// was added.
        /// </summary>
        internal bool ShowColumn(string colName)
        {
            ColumnObject newCol = new ColumnObject(colName);

            if (!columnList.Contains(newCol))
            {
                columnList.Add(newCol);
                return true;
            }
            return false;
        }
    }

    #endregion
}
