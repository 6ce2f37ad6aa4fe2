// Stand-in for the OpenXmlPowerTools library: a cell of a spreadsheet to write.
namespace OpenXmlPowerTools
{
    public class CellDfn
    {
        public object Value { get; set; }
        public bool? Bold { get; set; }
        public CellDataType? CellDataType { get; set; }
        public HorizontalCellAlignment? HorizontalCellAlignment { get; set; }
    }
}
