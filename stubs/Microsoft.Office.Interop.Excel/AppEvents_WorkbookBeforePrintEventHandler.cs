// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): the WorkbookBeforePrint event handler.
namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_WorkbookBeforePrintEventHandler(Workbook Wb, ref bool Cancel);
}
