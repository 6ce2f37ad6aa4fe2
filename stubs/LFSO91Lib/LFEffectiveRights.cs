// Stand-in for the repository's older COM API (LFSO91Lib): the LFEffectiveRights object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFEffectiveRights : ILFEffectiveRights
    {
        public string RightsString { get; set; }
        public bool get_HasRight(Access_Right p0)
        {
            throw new System.NotSupportedException("LFEffectiveRights.get_HasRight is not kept by the repository store stand-in.");
        }
        public bool HasRight(Access_Right p0)
        {
            throw new System.NotSupportedException("LFEffectiveRights.HasRight is not kept by the repository store stand-in.");
        }
    }
}
