// Stand-in for the repository's older COM API (LFSO91Lib): a text box with a pointer, kept in the store's annotation record
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public class LFCalloutAnnotation : StoredAnnotation, ILFCalloutAnnotation
    {
        internal LFCalloutAnnotation(LFPage page, AnnotationRecord record) : base(page, record) { }

        public int Opacity
        {
            get { return GetInt("Opacity", 100); }
            set { Set("Opacity", value); }
        }
        public uint FillColor
        {
            get { return GetColor("FillColor", 0xFFFFFF); }
            set { Set("FillColor", value); }
        }
        public uint LineColor
        {
            get { return GetColor("LineColor", 0); }
            set { Set("LineColor", value); }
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
        public Line_Ending FocusStyle
        {
            get { return (Line_Ending)GetInt("FocusStyle", 0); }
            set { Set("FocusStyle", value); }
        }
        public string Text
        {
            get { return Get("Text", ""); }
            set { Set("Text", value); }
        }
        public object Direction
        {
            get { return (Direction)GetInt("Direction", 0); }
            set { Set("Direction", value); }
        }
        public int TextSize
        {
            get { return GetInt("TextSize", 0); }
            set { Set("TextSize", value); }
        }
        public LFPoint FocusPosition
        {
            get { return PointAt(0); }
        }
        public LFRectangle Rectangle
        {
            get { return FirstRectangle; }
        }
    }
}
