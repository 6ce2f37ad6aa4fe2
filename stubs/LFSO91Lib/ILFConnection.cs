// Stand-in for the repository's older COM API (LFSO91Lib): the ILFConnection interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFConnection
    {
        bool get_HasFeatureRight(Feature_Right p0);
        LFLocale Locale { get; }
        bool get_HasPrivilege(Privilege p0);
        LFTrustee Trustee { get; }
    }
}
