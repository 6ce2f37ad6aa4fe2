// Stand-in for the older document engine (DocumentProcessor91): the DocumentExporterClass object with the members that 015 calls
namespace DocumentProcessor91
{
    public partial class DocumentExporterClass : DocumentExporter
    {
    }
}
