// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): the WorkbookOpen event handler.
namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);
}
