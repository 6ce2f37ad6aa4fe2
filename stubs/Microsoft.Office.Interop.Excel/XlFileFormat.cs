// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): file formats, with Excel's numbers.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlCSV = 6,
        xlTemplate = 17,
        xlOpenXMLWorkbook = 51,
        xlOpenXMLWorkbookMacroEnabled = 52,
        xlOpenXMLTemplateMacroEnabled = 53,
        xlOpenXMLTemplate = 54,
        xlWorkbookNormal = -4143,
    }
}
