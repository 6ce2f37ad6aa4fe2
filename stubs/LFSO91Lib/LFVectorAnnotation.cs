// Stand-in for the repository's older COM API (LFSO91Lib): a freehand drawing or polygon (points, with breaks between strokes), kept in the store's annotation record
using System.Collections;
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public class LFVectorAnnotation : StoredAnnotation, ILFVectorAnnotation
    {
        internal LFVectorAnnotation(LFPage page, AnnotationRecord record) : base(page, record) { }

        /// <summary>The point at a one-based position; null where a stroke ends.</summary>
        public LFPoint this[int index]
        {
            get { return Pts[index - 1]; }
        }
        public IEnumerator GetEnumerator()
        {
            return Pts.GetEnumerator();
        }
        public int Opacity
        {
            get { return GetInt("Opacity", 100); }
            set { Set("Opacity", value); }
        }
        public uint Color
        {
            get { return GetColor("Color", 0); }
            set { Set("Color", value); }
        }
        public Line_Style LineStyle
        {
            get { return (Line_Style)GetInt("LineStyle", 0); }
            set { Set("LineStyle", value); }
        }
        public int Thickness
        {
            get { return GetInt("Thickness", 1); }
            set { Set("Thickness", value); }
        }
        public Fill_Style FillStyle
        {
            get { return (Fill_Style)GetInt("FillStyle", 0); }
            set { Set("FillStyle", value); }
        }
        public uint FillColor
        {
            get { return GetColor("FillColor", 0); }
            set { Set("FillColor", value); }
        }
        public int Count
        {
            get { return Pts.Count; }
        }
        public void AddBreak()
        {
            Pts.Add(null);
        }
        public LFPoint AddPoint()
        {
            var point = new LFPoint();
            Pts.Add(point);
            return point;
        }
        public void Translate(int p0, int p1)
        {
            foreach (LFPoint point in Pts)
            {
                if (point != null)
                {
                    point.x += p0;
                    point.y += p1;
                }
            }
        }
        public void RemoveAllPoints()
        {
            Pts.Clear();
        }
    }
}
