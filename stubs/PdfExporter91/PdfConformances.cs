// Stand-in for the older document engine (PdfExporter91): the PdfConformances constants that 015 names; values are the stand-in's own
namespace PdfExporter91
{
    public enum PdfConformances
    {
        NoConformance = 0,
        PDFA = 1,
    }
}
