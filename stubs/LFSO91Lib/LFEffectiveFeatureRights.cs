// Stand-in for the repository's older COM API (LFSO91Lib): the LFEffectiveFeatureRights object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFEffectiveFeatureRights
    {
        public bool get_HasFeatureRight(Feature_Right p0)
        {
            throw new System.NotSupportedException("LFEffectiveFeatureRights.get_HasFeatureRight is not kept by the repository store stand-in.");
        }
    }
}
