// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): the WindowActivate event handler.
namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_WindowActivateEventHandler(Workbook Wb, Window Wn);
}
