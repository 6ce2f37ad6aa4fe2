// Stand-in for the repository's older COM API (LFSO91Lib): the ILFCollection interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFCollection : System.Collections.IEnumerable
    {
        object this[int index] { get; }

        void Dispose();
        int Count { get; }
    }
}
