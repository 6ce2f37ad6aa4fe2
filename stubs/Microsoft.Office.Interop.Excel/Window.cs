// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): a workbook window.
namespace Microsoft.Office.Interop.Excel
{
    public class Window
    {
        public string Caption { get; set; }
    }
}
