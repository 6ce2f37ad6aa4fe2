// Stand-in for the ComponentArt web controls: the columns of a grid level, also found by data field (case aside).
using System;
using System.Collections.Generic;

namespace ComponentArt.Web.UI
{
    public class GridColumnCollection : List<GridColumn>
    {
        /// <summary>The column bound to that data field, or null.</summary>
        public GridColumn this[string dataField]
        {
            get { return Find(c => string.Equals(c.DataField, dataField, StringComparison.OrdinalIgnoreCase)); }
        }
    }
}
