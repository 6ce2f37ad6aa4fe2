// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): access modes of SaveAs.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3,
    }
}
