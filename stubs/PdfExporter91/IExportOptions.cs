// Stand-in for the older document engine (PdfExporter91): the options interface a PDF export reads
namespace PdfExporter91
{
    public partial interface IExportOptions
    {
        void SetTextBlackoutCharacters(char p0, char p1);
    }
}
