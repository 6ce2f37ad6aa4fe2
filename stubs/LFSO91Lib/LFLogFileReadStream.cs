// Stand-in for the repository's older COM API (LFSO91Lib): the LFLogFileReadStream object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFLogFileReadStream
    {
        public void Open()
        {
            throw new System.NotSupportedException("LFLogFileReadStream.Open is not kept by the repository store stand-in.");
        }
        public void Export(string p0)
        {
            throw new System.NotSupportedException("LFLogFileReadStream.Export is not kept by the repository store stand-in.");
        }
        public void Close()
        {
            throw new System.NotSupportedException("LFLogFileReadStream.Close is not kept by the repository store stand-in.");
        }
    }
}
