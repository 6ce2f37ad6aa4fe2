// Stand-in for the repository's older COM API (LFSO91Lib): the LFEffectiveFeatureRights object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFEffectiveFeatureRights
    {
        private readonly int m_rights;

        internal LFEffectiveFeatureRights(int rights)
        {
            m_rights = rights;
        }

        public bool get_HasFeatureRight(Feature_Right p0)
        {
            return (m_rights & (int)p0) == (int)p0;
        }
    }
}
