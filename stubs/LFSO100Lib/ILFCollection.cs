// Stand-in for the repository server's COM client (LFSO100Lib): a collection of objects.
using System.Collections;

namespace LFSO100Lib
{
    public interface ILFCollection : IEnumerable
    {
        int Count { get; }
    }
}
