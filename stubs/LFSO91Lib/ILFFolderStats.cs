// Stand-in for the repository's older COM API (LFSO91Lib): the ILFFolderStats interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFFolderStats
    {
        int NumberOfFolders { get; }
    }
}
