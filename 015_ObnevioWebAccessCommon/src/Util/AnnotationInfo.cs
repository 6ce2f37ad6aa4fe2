using System;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// One annotation of a page as the document viewer gets it: the values every annotation has,
    /// and in MoreInfo those of its kind (BlockAnnotationInfo, StampAnnotationInfo, …).
    /// </summary>
    [Serializable]
    public class AnnotationInfo
    {
        public int ID { get; set; }
        /// <summary>The page the annotation is on (one-based).</summary>
        public int PageNum { get; set; }
        public int Type { get; set; }
        public string Comment { get; set; }
        public string CreatorName { get; set; }
        public object Created { get; set; }
        public string LastModified { get; set; }
        public bool Protected { get; set; }
        public bool UserCanChange { get; set; }
        public int ZOrder { get; set; }
        public MoreAnnotationInfo MoreInfo { get; set; }
    }

    /// <summary>The values of one kind of annotation; the derived classes are beside AnnotationUtil.</summary>
    [Serializable]
    public class MoreAnnotationInfo
    {
    }

    /// <summary>One row of a document's annotation list (type, page, text and the icon shown for it).</summary>
    [Serializable]
    public class AnnotationDisplayInfo
    {
        public int ID { get; set; }
        public int Type { get; set; }
        public int Page { get; set; }
        public string LastModified { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public string IconPath { get; set; }
        public int BoxStyle { get; set; }
        public bool UserCanChange { get; set; }
    }

    /// <summary>A rectangle on a page, in page image pixels.</summary>
    [Serializable]
    public class RectangleInfo
    {
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int Left { get; set; }
        public int Right { get; set; }
    }

    /// <summary>A point on a page, in page image pixels.</summary>
    [Serializable]
    public class PointInfo
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    /// <summary>One change of one annotation property, as the viewer sends it (ID "ann_…" for a new annotation).</summary>
    [Serializable]
    public class AnnotationChangeInfo
    {
        public string ID { get; set; }
        public string Property { get; set; }
        public string Value { get; set; }
    }
}
