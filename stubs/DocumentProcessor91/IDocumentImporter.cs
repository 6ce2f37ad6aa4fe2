// Stand-in for the older document engine (DocumentProcessor91): imports files into a repository document's pages or electronic file.
namespace DocumentProcessor91
{
    public interface IDocumentImporter
    {
        LFSO91Lib.LFDocument Document { get; }

        void ImportImagesFromFile(string p0);

        void ImportElectronicFile(string p0);

        void ImportTextFromFile(string p0);
    }
}
