// Stand-in for the older document engine (PdfExporter91): the RedactionOptions constants that 015 names; values are the stand-in's own
namespace PdfExporter91
{
    public enum RedactionOptions
    {
        EmbedRedactionMarks = 0,
        ExcludeAnnotations = 1,
        IncludeAnnotationsAsImage = 2,
    }
}
