// Stand-in for the repository client SDK: a run of page numbers, first to last.
namespace Obnevio.RepositoryAccess
{
    public partial class PageRange
    {
        public PageRange(int first, int last)
        {
            First = first;
            Last = last;
        }

        public int First { get; private set; }

        public int Last { get; private set; }
    }
}
