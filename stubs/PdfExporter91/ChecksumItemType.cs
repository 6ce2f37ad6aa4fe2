// Stand-in for the older document engine (PdfExporter91): the ChecksumItemType constants that 015 names; values are the stand-in's own
namespace PdfExporter91
{
    public enum ChecksumItemType
    {
        CIT_Annotation = 0,
        CIT_Image = 1,
    }
}
