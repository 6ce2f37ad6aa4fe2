// Stand-in for the repository's older COM API (LFSO91Lib): the ILFLinkType interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFLinkType
    {
        string SourceName { get; }
        int ID { get; }
        string TargetName { get; }
    }
}
