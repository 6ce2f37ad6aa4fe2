// Stand-in for the repository client SDK: a file attached to a page as an annotation.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class AttachmentAnnotation
    {
        public int EntryId { get; internal set; }
        public int PageId { get; internal set; }
        public int ItemId { get; internal set; }
        public string FileName { get; internal set; }
        public string MimeType { get; internal set; }
        public DateTime LastModified { get; internal set; }
    }
}
