// Stand-in for the repository client SDK: what a tag watermark says, as the watermark pickers show it.
namespace Obnevio.RepositoryAccess
{
    public partial class TagWatermark
    {
        public string Comment
        {
            get { return Text; }
        }
    }
}
