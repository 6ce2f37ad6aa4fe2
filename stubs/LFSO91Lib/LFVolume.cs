// Stand-in for the repository's older COM API (LFSO91Lib): the LFVolume object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFVolume
    {
        public LFVolume SourceLogicalVolume { get; set; }
        public int ID { get; set; }
        public LFEffectiveRights EffectiveRights { get; set; }
        public bool ReadOnly { get; set; }
        public bool IsMounted { get; set; }
        public string Name { get; set; }
    }
}
