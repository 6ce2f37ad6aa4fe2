// Stand-in for the repository's older COM API (LFSO91Lib): the ILFDatabaseOptions interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFDatabaseOptions
    {
        bool TransferOrAccessionToNARA { get; }
        bool UseRecycleBin { get; }
    }
}
