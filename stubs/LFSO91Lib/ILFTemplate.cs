// Stand-in for the repository's older COM API (LFSO91Lib): the ILFTemplate interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFTemplate
    {
        int ID { get; }
        string Name { get; }
    }
}
