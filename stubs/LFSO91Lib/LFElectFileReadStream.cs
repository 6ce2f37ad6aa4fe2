// Stand-in for the repository's older COM API (LFSO91Lib): the LFElectFileReadStream object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFElectFileReadStream
    {
        public long DataLength { get; set; }
        public void Open()
        {
            throw new System.NotSupportedException("LFElectFileReadStream.Open is not kept by the repository store stand-in.");
        }
        public object ReadData(int p0)
        {
            throw new System.NotSupportedException("LFElectFileReadStream.ReadData is not kept by the repository store stand-in.");
        }
        public void Close()
        {
            throw new System.NotSupportedException("LFElectFileReadStream.Close is not kept by the repository store stand-in.");
        }
        public string StoredChecksum { get; set; }
        public object ComputedChecksum { get; set; }
    }
}
