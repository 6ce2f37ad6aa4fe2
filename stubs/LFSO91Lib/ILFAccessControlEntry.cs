// Stand-in for the repository's older COM API (LFSO91Lib): the ILFAccessControlEntry interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFAccessControlEntry
    {
        LFTrustee Trustee { get; }
        Trustee_Type TrusteeType { get; }
        LFEntry Object { get; }
        object TrusteeName { get; }
    }
}
