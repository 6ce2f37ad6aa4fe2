// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): the WorkbookBeforeSave event handler.
namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);
}
