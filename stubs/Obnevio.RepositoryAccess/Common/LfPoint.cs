// Stand-in for the repository client SDK: a point on a page, in page image pixels.
namespace Obnevio.RepositoryAccess.Common
{
    public struct LfPoint
    {
        public LfPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }
    }
}
