// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): fixed formats of ExportAsFixedFormat.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFixedFormatType
    {
        xlTypePDF = 0,
        xlTypeXPS = 1,
    }
}
