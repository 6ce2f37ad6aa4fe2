// Stand-in for the repository's older COM API (LFSO91Lib): the ILFEffectiveRights interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFEffectiveRights
    {
        bool get_HasRight(Access_Right p0);
    }
}
