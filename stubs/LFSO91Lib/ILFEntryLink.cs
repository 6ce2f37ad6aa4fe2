// Stand-in for the repository's older COM API (LFSO91Lib): the ILFEntryLink interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFEntryLink
    {
        void Create(object p0, object p1, LFLinkType p2);
        void Update();
    }
}
