// Stand-in for the repository's older COM API (LFSO91Lib): the LFAnnotationListing object (a document's annotations of one type, a row each) with the members that 015 calls
using System.Collections.Generic;

namespace LFSO91Lib
{
    public partial class LFAnnotationListing
    {
        internal readonly List<Dictionary<Annotation_Column, object>> Rows = new List<Dictionary<Annotation_Column, object>>();

        public int RowCount
        {
            get { return Rows.Count; }
        }

        /// <summary>The value of a column of the row at a one-based position.</summary>
        public object get_DatumByColType(int p0, Annotation_Column p1)
        {
            object value;
            return Rows[p0 - 1].TryGetValue(p1, out value) ? value : null;
        }
    }
}
