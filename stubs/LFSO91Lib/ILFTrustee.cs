// Stand-in for the repository's older COM API (LFSO91Lib): the ILFTrustee interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFTrustee
    {
        string Name { get; }
        bool IsUser { get; }
    }
}
