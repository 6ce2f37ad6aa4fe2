// Stand-in for the older document engine (PdfExporter91): the DocumentLayers constants that 015 names; values are the stand-in's own
namespace PdfExporter91
{
    [System.Flags]
    public enum DocumentLayers
    {
        ExportImageFiles = 1,
        ExportTextFiles = 2,
        IncludeMissingTextStubs = 4,
    }
}
