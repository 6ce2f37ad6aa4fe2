// Stand-in for the older document engine (DocumentProcessor91): a creatable importer
namespace DocumentProcessor91
{
    public partial class DocumentImporterClass : DocumentImporter
    {
    }
}
