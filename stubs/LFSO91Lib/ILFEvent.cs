// Stand-in for the repository's older COM API (LFSO91Lib): the ILFEvent interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFEvent
    {
        string Name { get; }
    }
}
