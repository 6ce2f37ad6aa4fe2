// Stand-in for the repository's older COM API (LFSO91Lib): a line with its ends, kept in the store's annotation record
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public class LFLineAnnotation : StoredAnnotation, ILFLineAnnotation
    {
        internal LFLineAnnotation(LFPage page, AnnotationRecord record) : base(page, record) { }

        public int Opacity
        {
            get { return GetInt("Opacity", 100); }
            set { Set("Opacity", value); }
        }
        public uint EndColor
        {
            get { return GetColor("EndColor", 0); }
            set { Set("EndColor", value); }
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
        public Line_Ending BeginStyle
        {
            get { return (Line_Ending)GetInt("BeginStyle", 0); }
            set { Set("BeginStyle", value); }
        }
        public Line_Ending EndStyle
        {
            get { return (Line_Ending)GetInt("EndStyle", 0); }
            set { Set("EndStyle", value); }
        }
        public LFPoint BeginPosition
        {
            get { return PointAt(0); }
        }
        public LFPoint EndPosition
        {
            get { return PointAt(1); }
        }
    }
}
