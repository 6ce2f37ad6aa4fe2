// Stand-in for the repository's older COM API (LFSO91Lib): the LFDatabaseOptions object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDatabaseOptions : ILFDatabaseOptions
    {
        public bool UseRecycleBin { get; set; }
        public bool VersionTrackingDisabled { get; set; }
        public bool TransferOrAccessionToNARA { get; set; }
    }
}
