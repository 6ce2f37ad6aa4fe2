// Stand-in for the repository's older COM API (LFSO91Lib): the LFLinkType object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFLinkType : ILFLinkType
    {
        public int ID { get; set; }
        public string SourceName { get; set; }
        public string TargetName { get; set; }
    }
}
