// Stand-in for the repository's older COM API (LFSO91Lib): a page's annotations, image properties and page parts, on the repository store
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public partial class LFPage
    {
        /// <summary>The annotations got or added through this page object, by id (new ones: negative ids), until Update stores them.</summary>
        readonly Dictionary<int, StoredAnnotation> m_annotations = new Dictionary<int, StoredAnnotation>();
        readonly HashSet<int> m_removed = new HashSet<int>();
        int m_nextNew = -1;

        List<AnnotationRecord> Stored()
        {
            Session session = Database.Session;
            int entryId = m_document.ID, pageId = m_pageId;
            return session.Store.Read(data => Annotations.OfPage(data, session, entryId, pageId));
        }

        List<StoredAnnotation> OfType(Annotation_Type type)
        {
            AnnotationType kind;
            if (!StoredAnnotation.KindOf(type, out kind))
                return new List<StoredAnnotation>();
            return Stored().Where(a => a.Kind == kind).Select(a => StoredAnnotation.For(this, a)).ToList();
        }

        /// <summary>The number of annotations of a type the user may see on the page.</summary>
        public int get_AnnotationCount(Annotation_Type p0)
        {
            return OfType(p0).Count;
        }

        /// <summary>The annotation of a type at a one-based position (in z-order).</summary>
        public object get_Annotation(Annotation_Type p0, int p1)
        {
            return OfType(p0)[p1 - 1];
        }

        /// <summary>The annotation with that id, or null when the page has none the user may see.</summary>
        public ILFAnnotation GetAnnotationByID(int p0)
        {
            StoredAnnotation annotation;
            if (m_annotations.TryGetValue(p0, out annotation))
                return annotation;
            if (m_removed.Contains(p0))
                return null;
            AnnotationRecord record = Stored().FirstOrDefault(a => a.Id == p0);
            if (record == null)
                return null;
            return m_annotations[p0] = StoredAnnotation.For(this, record);
        }

        /// <summary>A new annotation of the type, stored by Update.</summary>
        public ILFAnnotation AddAnnotation(Annotation_Type p0)
        {
            AnnotationType kind;
            if (!StoredAnnotation.KindOf(p0, out kind))
                throw new System.ArgumentException("No annotation is of type " + p0 + ".");
            StoredAnnotation annotation = StoredAnnotation.For(this, new AnnotationRecord { Kind = kind });
            m_annotations[m_nextNew--] = annotation;
            return annotation;
        }

        public void RemoveAnnotation(ILFAnnotation p0)
        {
            StoredAnnotation annotation = (StoredAnnotation)p0;
            foreach (int key in m_annotations.Where(a => a.Value == annotation).Select(a => a.Key).ToList())
                m_annotations.Remove(key);
            if (annotation.ID > 0)
                m_removed.Add(annotation.ID);
        }

        public bool HasAnnotations()
        {
            return Stored().Count > 0;
        }

        /// <summary>Stores the annotations added, changed and removed through this page object.</summary>
        public void Update()
        {
            if (m_annotations.Count == 0 && m_removed.Count == 0)
                return;
            Session session = Database.Session;
            int entryId = m_document.ID, pageId = m_pageId;
            List<AnnotationRecord> changed = m_annotations.Values.Select(a => a.Save()).ToList();
            List<int> removed = m_removed.ToList();
            session.Store.Write(data => Annotations.Save(data, session, entryId, pageId, changed, removed));
            session.Store.Audit(session.UserName, "ModifyAnnotations", entryId, "page " + m_pageNumber);
            m_annotations.Clear();
            m_removed.Clear();
        }

        /// <summary>The page image's size, resolution and depth, read from the stored image.</summary>
        public LFImage Image
        {
            get
            {
                LFImage image = LFImage.Of(ReadImage());
                image.FileInfo = new LFFileInfo { Path = Info.PartFilePath(PagePart.Normal), Size = ImageSize };
                return image;
            }
        }

        /// <summary>Makes the page parts asked for readable as files: the store keeps every part in a file already.</summary>
        public void LoadPageParts(LFPagePartLoadParams p0)
        {
        }
    }
}
