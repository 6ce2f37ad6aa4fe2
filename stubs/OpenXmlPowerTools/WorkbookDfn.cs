// Stand-in for the OpenXmlPowerTools library: the worksheets of a workbook to write.
using System.Collections.Generic;

namespace OpenXmlPowerTools
{
    public class WorkbookDfn
    {
        public IEnumerable<WorksheetDfn> Worksheets { get; set; }
    }
}
