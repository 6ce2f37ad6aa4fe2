using System;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// An annotation's values as its properties dialog shows them: the stored ones (or, for a new
    /// annotation, the user's defaults) with the session's pending changes applied over them.
    /// </summary>
    [Serializable]
    public class CachedAnnotationInfo
    {
        /// <summary>"page_annotation id", the key of its pending changes.</summary>
        public string annid;
        public bool IsNew { get; set; }
        public Annotation_Type Type { get; set; }
        public string Comment { get; set; }
        public string CreatorName { get; set; }
        public string Created { get; set; }
        public string LastModified { get; set; }
        public bool IsPrivate { get; set; }
        public bool Protected { get; set; }
        public AnnotationAccessList AnnotationAccessList { get; set; }
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string Text { get; set; }
        public bool KeepHistory { get; set; }
        public int Opacity { get; set; }
        public int Rotation { get; set; }
        public int Direction { get; set; }
        public int FillColor { get; set; }
        public int LineColor { get; set; }
        public int LineStyle { get; set; }
        public int Thickness { get; set; }
        public int BoxStyle { get; set; }
        public int FocusArrow { get; set; }
        public int BeginArrow { get; set; }
        public int EndArrow { get; set; }
        public int TextSize { get; set; }
        /// <summary>The redaction reason's id; 0, no reason: the repository APIs keep none on an annotation.</summary>
        public int reasonId;
    }
}
