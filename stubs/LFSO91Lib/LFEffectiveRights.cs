// Stand-in for the repository's older COM API (LFSO91Lib): the LFEffectiveRights object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFEffectiveRights : ILFEffectiveRights
    {
        public string RightsString { get; set; }
        internal Access_Right Rights;

        internal LFEffectiveRights(Access_Right rights)
        {
            Rights = rights;
        }

        public LFEffectiveRights()
        {
        }

        /// <summary>Whether every right in p0 is granted.</summary>
        public bool get_HasRight(Access_Right p0)
        {
            return (Rights & p0) == p0;
        }
        public bool HasRight(Access_Right p0)
        {
            return get_HasRight(p0);
        }
    }
}
