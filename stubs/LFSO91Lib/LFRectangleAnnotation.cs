// Stand-in for the repository's older COM API (LFSO91Lib): a rectangle or ellipse on a page, kept in the store's annotation record
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public class LFRectangleAnnotation : StoredAnnotation, ILFRectangleAnnotation
    {
        internal LFRectangleAnnotation(LFPage page, AnnotationRecord record) : base(page, record) { }

        public Box_Style BoxStyle
        {
            get { return (Box_Style)GetInt("BoxStyle", (int)Box_Style.BOXSTYLE_RECTANGLE); }
            set { Set("BoxStyle", value); }
        }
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
        public LFRectangle Rectangle
        {
            get { return FirstRectangle; }
        }
    }
}
