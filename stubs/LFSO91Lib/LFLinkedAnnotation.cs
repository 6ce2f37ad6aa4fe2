// Stand-in for the repository's older COM API (LFSO91Lib): a highlight, redaction, strikeout or underline over page areas or text, kept in the store's annotation record
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public class LFLinkedAnnotation : StoredAnnotation, ILFLinkedAnnotation
    {
        internal LFLinkedAnnotation(LFPage page, AnnotationRecord record) : base(page, record) { }

        /// <summary>The first character of the page text covered (-1: none).</summary>
        public int Start
        {
            get { return GetInt("Start", -1); }
            set { Set("Start", value); }
        }
        public int End
        {
            get { return GetInt("End", -1); }
            set { Set("End", value); }
        }
        public uint Color
        {
            get { return GetColor("Color", 0); }
            set { Set("Color", value); }
        }
        public object Direction
        {
            get { return (Direction)GetInt("Direction", 0); }
            set { Set("Direction", value); }
        }
        public int RectangleCount
        {
            get { return Rects.Count; }
        }
        /// <summary>The rectangle at a one-based position.</summary>
        public LFRectangle get_Rectangle(int p0)
        {
            return Rects[p0 - 1];
        }
        public LFRectangle AddRectangle()
        {
            var rect = new LFRectangle();
            Rects.Add(rect);
            return rect;
        }
        public void RemoveRectangle(object p0)
        {
            Rects.Remove((LFRectangle)p0);
        }
        public void RemoveAllRectangles()
        {
            Rects.Clear();
        }
    }
}
