// Stand-in for the repository client SDK: an annotation of a page as the newer API reads it (the common part of its kinds).
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class AnnotationBase
    {
        public AnnotationType AnnotationType { get; internal set; }
        public int Id { get; internal set; }
        public string Comment { get; internal set; }

        /// <summary>The object of the annotation's kind for a stored annotation.</summary>
        internal static AnnotationBase From(AnnotationRecord record)
        {
            AnnotationBase annotation;
            switch (record.Kind)
            {
                case AnnotationType.Attachment:
                    string name, mime;
                    record.Values.TryGetValue("Filename", out name);
                    record.Values.TryGetValue("MimeType", out mime);
                    annotation = new AttachmentAnnotation { EntryId = record.EntryId, PageId = record.PageId, ItemId = record.Id, FileName = name ?? "", MimeType = mime ?? "", Data = record.Data };
                    break;
                case AnnotationType.Bitmap:
                    annotation = new BitmapAnnotation { ImageData = record.Data };
                    break;
                case AnnotationType.Stamp:
                    annotation = new StampAnnotation { Bitmap = record.Data };
                    break;
                default:
                    annotation = new AnnotationBase();
                    break;
            }
            annotation.AnnotationType = record.Kind;
            annotation.Id = record.Id;
            annotation.Comment = record.Comment;
            return annotation;
        }
    }
}
