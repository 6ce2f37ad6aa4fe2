// Stand-in for the repository's older COM API (LFSO91Lib): the LFQueryBlob object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFQueryBlob
    {
        public long DataLength { get; set; }
        public void Open()
        {
            throw new System.NotSupportedException("LFQueryBlob.Open is not kept by the repository store stand-in.");
        }
        public void ReadToBuffer(ref object p0)
        {
            throw new System.NotSupportedException("LFQueryBlob.ReadToBuffer is not kept by the repository store stand-in.");
        }
        public void Close()
        {
            throw new System.NotSupportedException("LFQueryBlob.Close is not kept by the repository store stand-in.");
        }
    }
}
