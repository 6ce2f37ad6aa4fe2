// Stand-in for the older document engine (DocumentProcessor91): makes a document's page text from its electronic file.
namespace DocumentProcessor91
{
    public interface ITextExtractor
    {
        int TextLinesPerPage { get; set; }

        void ExtractText(object p0, int p1, object p2);
    }
}
