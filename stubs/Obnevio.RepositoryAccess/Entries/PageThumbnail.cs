// Stand-in for the repository client SDK: the thumbnail of a page (its image scaled to fit 120 by 120 pixels, as PNG).
namespace Obnevio.RepositoryAccess
{
    public class PageThumbnail
    {
        internal PageThumbnail(long pageId, int width, int height, byte[] data)
        {
            PageId = pageId;
            Width = width;
            Height = height;
            Data = data;
        }

        public long PageId { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] Data { get; private set; }
    }
}
