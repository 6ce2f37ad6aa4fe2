// Stand-in for the OpenXmlPowerTools library: a row of a spreadsheet to write.
using System.Collections.Generic;

namespace OpenXmlPowerTools
{
    public class RowDfn
    {
        public IEnumerable<CellDfn> Cells { get; set; }
    }
}
