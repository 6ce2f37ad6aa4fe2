// Stand-in for the repository's older COM API (LFSO91Lib): an image placed on a page, kept in the store's annotation record
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public class LFBitmapAnnotation : StoredAnnotation, ILFBitmapAnnotation
    {
        internal LFBitmapAnnotation(LFPage page, AnnotationRecord record) : base(page, record) { }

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
        /// <summary>The image file's bytes.</summary>
        public object Bitmap
        {
            get { return Record.Data; }
            set { Record.Data = (byte[])value; }
        }
    }
}
