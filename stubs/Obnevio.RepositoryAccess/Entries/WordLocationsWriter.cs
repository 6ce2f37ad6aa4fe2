// Stand-in for the repository client SDK: writes the locations of a page's words (not kept by the store).
namespace Obnevio.RepositoryAccess
{
    public class WordLocationsWriter
    {
        public void Write(LfRectangle[] rectangles, int index, int count)
        {
        }

        public void Close()
        {
        }
    }
}
