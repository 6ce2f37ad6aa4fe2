// Stand-in for the OpenXmlPowerTools library: a worksheet to write: its name, an optional heading row and the rows.
using System.Collections.Generic;

namespace OpenXmlPowerTools
{
    public class WorksheetDfn
    {
        public string Name { get; set; }
        public IEnumerable<CellDfn> ColumnHeadings { get; set; }
        public IEnumerable<RowDfn> Rows { get; set; }
    }
}
