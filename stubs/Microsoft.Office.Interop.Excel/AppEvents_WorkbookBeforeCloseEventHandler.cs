// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): the WorkbookBeforeClose event handler.
namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
}
