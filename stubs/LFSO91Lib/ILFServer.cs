// Stand-in for the repository's older COM API (LFSO91Lib): the ILFServer interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFServer
    {
        bool HasFeature(object p0);
        string Version { get; }
    }
}
