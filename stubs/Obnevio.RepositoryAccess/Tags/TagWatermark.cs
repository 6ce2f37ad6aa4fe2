// Stand-in for the repository client SDK: the watermark a tag puts on a document.
namespace Obnevio.RepositoryAccess
{
    public partial class TagWatermark
    {
        internal TagWatermark(int tagId, string text)
        {
            TagId = tagId;
            Text = text;
        }

        public int TagId { get; private set; }
        public string Text { get; private set; }
    }
}
