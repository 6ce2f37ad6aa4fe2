// Stand-in for the repository's older COM API (LFSO91Lib): the ILFErrorObject interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFErrorObject
    {
        string ErrorString { get; }
        int ErrorCode { get; }
    }
}
