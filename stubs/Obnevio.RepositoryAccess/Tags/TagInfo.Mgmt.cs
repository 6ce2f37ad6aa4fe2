// Stand-in for the repository client SDK: a tag's mandatory watermark flag and saving a changed tag.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class TagInfo
    {
        /// <summary>Whether documents with this tag must show its watermark (the store keeps it as a non-empty watermark text).</summary>
        public bool IsWatermarkMandatory
        {
            get { return IsSecure && !string.IsNullOrEmpty(WatermarkText); }
        }

        public void Save(ISession session)
        {
            Tag.Update(this, Entries.Of(session));
        }
    }
}
