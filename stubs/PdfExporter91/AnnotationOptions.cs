// Stand-in for the older document engine (PdfExporter91): the AnnotationOptions constants that 015 names; values are the stand-in's own
namespace PdfExporter91
{
    public enum AnnotationOptions
    {
        ConvertAnnotationsToRaster = 0,
        ConvertAnnotationsToVector = 1,
    }
}
