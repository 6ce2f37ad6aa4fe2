// Stand-in for the repository's older COM API (LFSO91Lib): the LFTransfer object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTransfer
    {
        public object ID { get; set; }
        public LFLocation Location { get; set; }
        public int Duration { get; set; }
        public Retention_Instruction RetentionInstructions { get; set; }
    }
}
