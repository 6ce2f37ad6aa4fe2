// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): the workbook interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface _Workbook
    {
        string FullName { get; }
        bool Saved { get; set; }
        void Activate();
    }
}
