// Stand-in for the repository client SDK: a rectangle on a page.
namespace Obnevio.RepositoryAccess
{
    public struct LfRectangle
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
