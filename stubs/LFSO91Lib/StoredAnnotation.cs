// Stand-in for the repository's older COM API (LFSO91Lib): what every annotation object has, kept in the repository store's annotation records
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    /// <summary>
    /// An annotation of a page: its record read from the store, changed in memory and written
    /// back by the page's Update. Rectangles and points are objects the caller changes in place.
    /// </summary>
    public abstract class StoredAnnotation : ILFAnnotation
    {
        internal AnnotationRecord Record;
        internal readonly LFPage Page;
        internal readonly List<LFRectangle> Rects = new List<LFRectangle>();
        internal readonly List<LFPoint> Pts = new List<LFPoint>();

        internal StoredAnnotation(LFPage page, AnnotationRecord record)
        {
            Page = page;
            Record = record;
            foreach (int[] r in record.Rectangles)
                Rects.Add(new LFRectangle { Top = r[0], Left = r[1], Bottom = r[2], Right = r[3] });
            foreach (int[] p in record.Points)
                Pts.Add(p.Length == 2 ? new LFPoint { x = p[0], y = p[1] } : null);
        }

        /// <summary>The record with the rectangles and points as changed.</summary>
        internal AnnotationRecord Save()
        {
            Record.Rectangles = Rects.Select(r => new[] { r.Top, r.Left, r.Bottom, r.Right }).ToList();
            Record.Points = Pts.Select(p => p == null ? new int[0] : new[] { p.x, p.y }).ToList();
            return Record;
        }

        /// <summary>The object of the annotation's kind for a record.</summary>
        internal static StoredAnnotation For(LFPage page, AnnotationRecord record)
        {
            switch (record.Kind)
            {
                case AnnotationType.Attachment: return new LFAttachmentAnnotation(page, record);
                case AnnotationType.Bitmap: return new LFBitmapAnnotation(page, record);
                case AnnotationType.Callout: return new LFCalloutAnnotation(page, record);
                case AnnotationType.Line: return new LFLineAnnotation(page, record);
                case AnnotationType.Rectangle: return new LFRectangleAnnotation(page, record);
                case AnnotationType.Stamp: return new LFStampAnnotation(page, record);
                case AnnotationType.StickyNote: return new LFStickyNote(page, record);
                case AnnotationType.Text: return new LFTextboxAnnotation(page, record);
                case AnnotationType.Freehand:
                case AnnotationType.Polygon: return new LFVectorAnnotation(page, record);
                default: return new LFLinkedAnnotation(page, record);
            }
        }

        static readonly Dictionary<Annotation_Type, AnnotationType> s_kinds = new Dictionary<Annotation_Type, AnnotationType>
        {
            { Annotation_Type.ATTACHMENTANN, AnnotationType.Attachment },
            { Annotation_Type.BITMAPANN, AnnotationType.Bitmap },
            { Annotation_Type.CALLOUTANN, AnnotationType.Callout },
            { Annotation_Type.FREEHANDANN, AnnotationType.Freehand },
            { Annotation_Type.HIGHLIGHTANN, AnnotationType.Highlight },
            { Annotation_Type.LINEANN, AnnotationType.Line },
            { Annotation_Type.POLYGONANN, AnnotationType.Polygon },
            { Annotation_Type.RECTANGLEANN, AnnotationType.Rectangle },
            { Annotation_Type.REDACTANN, AnnotationType.Redaction },
            { Annotation_Type.Redaction, AnnotationType.Redaction },
            { Annotation_Type.STAMPANN, AnnotationType.Stamp },
            { Annotation_Type.STICKYNOTEANN, AnnotationType.StickyNote },
            { Annotation_Type.STRIKEANN, AnnotationType.Strikeout },
            { Annotation_Type.TEXTBOXANN, AnnotationType.Text },
            { Annotation_Type.UNDERLINEANN, AnnotationType.Underline },
        };

        /// <summary>The store's kind for an annotation type of this API; false for the types no annotation has (GENERIC).</summary>
        internal static bool KindOf(Annotation_Type type, out AnnotationType kind)
        {
            return s_kinds.TryGetValue(type, out kind);
        }

        internal string Get(string name, string fallback)
        {
            string value;
            return Record.Values.TryGetValue(name, out value) ? value : fallback;
        }

        internal int GetInt(string name, int fallback)
        {
            return int.Parse(Get(name, fallback.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        internal uint GetColor(string name, uint fallback)
        {
            return uint.Parse(Get(name, fallback.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        internal void Set(string name, object value)
        {
            Record.Values[name] = Convert.ToString(value is Enum ? Convert.ToInt32(value) : value, CultureInfo.InvariantCulture);
        }

        /// <summary>The first rectangle (made when the annotation has none yet).</summary>
        internal LFRectangle FirstRectangle
        {
            get
            {
                if (Rects.Count == 0)
                    Rects.Add(new LFRectangle());
                return Rects[0];
            }
        }

        /// <summary>The point at a position of the kind's fixed points (made as needed).</summary>
        internal LFPoint PointAt(int index)
        {
            while (Pts.Count <= index)
                Pts.Add(new LFPoint());
            return Pts[index];
        }

        public Annotation_Type Type
        {
            get { return s_kinds.First(k => k.Value == Record.Kind).Key; }
        }
        public string Comment
        {
            get { return Record.Comment; }
            set { Record.Comment = value ?? ""; }
        }
        public string CreatorName
        {
            get { return Record.CreatorSid == null ? Page.Database.Session.UserName : Page.Database.Session.Store.Read(data => Entries.AccountName(data, Record.CreatorSid)); }
        }
        public object Created
        {
            get { return Record.Created.ToLocalTime(); }
        }
        public DateTime LastModified
        {
            get { return Record.Modified.ToLocalTime(); }
        }
        public bool IsPrivate
        {
            get { return Record.IsPrivate; }
            set { Record.IsPrivate = value; }
        }
        public bool Protected
        {
            get { return Record.Protected; }
            set { Record.Protected = value; }
        }
        public int ZOrder
        {
            get { return Record.ZOrder; }
            set { Record.ZOrder = value; }
        }
        public Annot_Access_Type AccessType
        {
            get { return (Annot_Access_Type)Record.AccessType; }
            set { Record.AccessType = (int)value; }
        }
        public int ID
        {
            get { return Record.Id; }
        }

        /// <summary>The trustees the access list names.</summary>
        public LFCollection GetAnnotationTrustees()
        {
            var trustees = new LFCollection();
            Session session = Page.Database.Session;
            foreach (string sid in Record.Trustees)
                trustees.Items.Add(new LFTrustee { SID = sid, Name = session.Store.Read(data => Entries.AccountName(data, sid)) });
            return trustees;
        }

        /// <summary>Names a trustee (an account name or a trustee object) in the access list.</summary>
        public void AddTrustee(object p0)
        {
            string sid = SidOf(p0);
            if (!Record.Trustees.Contains(sid))
                Record.Trustees.Add(sid);
        }

        public void RemoveTrustee(object p0)
        {
            Record.Trustees.Remove(SidOf(p0));
        }

        string SidOf(object trustee)
        {
            ILFSecurableTrustee t = trustee as ILFSecurableTrustee;
            if (t != null)
                return t.SID;
            string name = (string)trustee;
            return Page.Database.Session.Store.Read(data =>
            {
                AccountRecord a = data.Accounts.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (a == null)
                    throw new ObjectNotFoundException("Trustee " + name + " not found.");
                return a.Sid;
            });
        }
    }
}
