// Stand-in for the older document engine (DocumentProcessor91): the DocumentExporter object with the members that 015 calls
namespace DocumentProcessor91
{
    public partial class DocumentExporter
    {
        public void ExportToFile(string p0)
        {
            throw new System.NotSupportedException("DocumentExporter.ExportToFile is not kept by the repository store stand-in.");
        }
        public void AddSourcePages(LFSO91Lib.LFDocumentPages p0)
        {
            throw new System.NotSupportedException("DocumentExporter.AddSourcePages is not kept by the repository store stand-in.");
        }
        public object Format { get; set; }
        public bool Thumbnail { get; set; }
        public object Export()
        {
            throw new System.NotSupportedException("DocumentExporter.Export is not kept by the repository store stand-in.");
        }
        public int Scale { get; set; }
        public int get_ImageXResolution(LFSO91Lib.LFPage p0)
        {
            throw new System.NotSupportedException("DocumentExporter.get_ImageXResolution is not kept by the repository store stand-in.");
        }
        public int get_ImageYResolution(LFSO91Lib.LFPage p0)
        {
            throw new System.NotSupportedException("DocumentExporter.get_ImageYResolution is not kept by the repository store stand-in.");
        }
        public int get_ImageWidth(LFSO91Lib.LFPage p0)
        {
            throw new System.NotSupportedException("DocumentExporter.get_ImageWidth is not kept by the repository store stand-in.");
        }
        public int get_ImageHeight(LFSO91Lib.LFPage p0)
        {
            throw new System.NotSupportedException("DocumentExporter.get_ImageHeight is not kept by the repository store stand-in.");
        }
    }
}
