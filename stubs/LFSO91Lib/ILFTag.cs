// Stand-in for the repository's older COM API (LFSO91Lib): the ILFTag interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFTag
    {
        int ID { get; }
    }
}
