// Stand-in for the repository's older COM API (LFSO91Lib): the ILFReadStream interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFReadStream
    {
        long DataLength { get; }
    }
}
