// Stand-in for the repository's older COM API (LFSO91Lib): the LFAccessControlEntry object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFAccessControlEntry : ILFAccessControlEntry
    {
        public LFTrustee Trustee { get; set; }
        public Trustee_Type TrusteeType { get; set; }
        public LFEntry Object { get; set; }
        public object TrusteeName { get; set; }
    }
}
