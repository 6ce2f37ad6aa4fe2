// Stand-in for the repository's older COM API (LFSO91Lib): a stamp placed on a page, kept in the store's annotation record
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public class LFStampAnnotation : StoredAnnotation, ILFStampAnnotation
    {
        internal LFStampAnnotation(LFPage page, AnnotationRecord record) : base(page, record) { }

        public int StampID
        {
            get { return GetInt("StampID", 0); }
        }
        public bool IsPublic
        {
            get { return Get("IsPublic", "True") == "True"; }
        }
        public bool IsCommon
        {
            get { return Get("IsCommon", "False") == "True"; }
        }
        public uint Color
        {
            get { return GetColor("Color", 0); }
            set { Set("Color", value); }
        }
        public int Opacity
        {
            get { return GetInt("Opacity", 100); }
            set { Set("Opacity", value); }
        }
        public Rotation_Amount Rotation
        {
            get { return (Rotation_Amount)GetInt("Rotation", 0); }
            set { Set("Rotation", value); }
        }
        public LFRectangle Rectangle
        {
            get { return FirstRectangle; }
        }
        /// <summary>The stamp's image (a stamp of the repository's lists, or an image of its own).</summary>
        public byte[] Data
        {
            get { return Record.Data; }
            set
            {
                Record.Data = value;
                Set("IsCommon", false);
            }
        }
        /// <summary>Places a stamp of the repository's public or personal lists: its id and image.</summary>
        public LFCommonStamp Stamp
        {
            get { return null; }
            set
            {
                Set("StampID", value.ID);
                Set("IsPublic", value.IsPublic);
                Set("IsCommon", true);
                Record.Data = value.Image;
            }
        }
    }
}
