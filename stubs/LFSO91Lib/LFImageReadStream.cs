// Stand-in for the repository's older COM API (LFSO91Lib): the LFImageReadStream object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFImageReadStream
    {
        public long DataLength { get; set; }
        public void Open()
        {
            throw new System.NotSupportedException("LFImageReadStream.Open is not kept by the repository store stand-in.");
        }
        public object ReadData(int p0)
        {
            throw new System.NotSupportedException("LFImageReadStream.ReadData is not kept by the repository store stand-in.");
        }
        public void Close()
        {
            throw new System.NotSupportedException("LFImageReadStream.Close is not kept by the repository store stand-in.");
        }
        public string StoredChecksum { get; set; }
        public object ComputedChecksum { get; set; }
    }
}
