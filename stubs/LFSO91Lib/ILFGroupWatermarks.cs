// Stand-in for the repository's older COM API (LFSO91Lib): the ILFGroupWatermarks interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFGroupWatermarks : System.Collections.IEnumerable
    {
        string this[int index] { get; }

        int Count { get; }
    }
}
