// Stand-in for the repository's older COM API (LFSO91Lib): a stamp of the repository's public or personal lists, with its image
namespace LFSO91Lib
{
    public partial class LFCommonStamp
    {
        public int ID { get; internal set; }
        public bool IsPublic { get; internal set; }
        public byte[] Image { get; internal set; }
    }
}
