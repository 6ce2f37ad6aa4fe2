// Stand-in for the older document engine (DocumentProcessor91): a creatable text extractor
namespace DocumentProcessor91
{
    public partial class TextExtractorClass : TextExtractor
    {
    }
}
