// Stand-in for the repository client SDK: a page range given where a set of pages is asked for.
namespace Obnevio.RepositoryAccess
{
    public partial class PageSet
    {
        public static implicit operator PageSet(PageRange range)
        {
            return new PageSet(range);
        }
    }
}
