// Stand-in for the repository's older COM API (LFSO91Lib): the ILFPLockData interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFPLockData
    {
        bool IsLocked { get; }
        bool IsOwnedByMe { get; }
    }
}
