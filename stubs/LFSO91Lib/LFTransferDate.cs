// Stand-in for the repository's older COM API (LFSO91Lib): the LFTransferDate object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTransferDate
    {
        public object Date { get; set; }
    }
}
