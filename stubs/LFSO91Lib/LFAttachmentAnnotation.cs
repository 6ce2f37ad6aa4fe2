// Stand-in for the repository's older COM API (LFSO91Lib): a file attached to a page, kept in the store's annotation record
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public class LFAttachmentAnnotation : StoredAnnotation, ILFAttachmentAnnotation
    {
        internal LFAttachmentAnnotation(LFPage page, AnnotationRecord record) : base(page, record) { }

        public string Filename
        {
            get { return Get("Filename", ""); }
            set { Set("Filename", value); }
        }
        public string MimeType
        {
            get { return Get("MimeType", ""); }
            set { Set("MimeType", value); }
        }
        public LFPoint Position
        {
            get { return PointAt(0); }
        }
        /// <summary>Writes the attached file; it is stored with the annotation by the page's Update.</summary>
        public ILFWriteStream WriteStream
        {
            get { return new AnnotationWriteStream(data => Record.Data = data); }
        }
        public object Icon
        {
            get { return Record.Icon; }
            set { Record.Icon = (byte[])value; }
        }
    }
}
