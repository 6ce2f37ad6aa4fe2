// Stand-in for the repository's older COM API (LFSO91Lib): the LFRectangleAnnotation object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFRectangleAnnotation : ILFRectangleAnnotation
    {
        public Box_Style BoxStyle { get; set; }
        public int Opacity { get; set; }
        public uint FillColor { get; set; }
        public uint LineColor { get; set; }
        public Line_Style LineStyle { get; set; }
        public int Thickness { get; set; }
        public LFRectangle Rectangle { get; set; }
        public Annotation_Type Type { get; set; }
        public string Comment { get; set; }
        public object CreatorName { get; set; }
        public object Created { get; set; }
        public System.DateTime LastModified { get; set; }
        public bool IsPrivate { get; set; }
        public bool Protected { get; set; }
        public int ZOrder { get; set; }
        public Annot_Access_Type AccessType { get; set; }
        public LFCollection GetAnnotationTrustees()
        {
            throw new System.NotSupportedException("LFRectangleAnnotation.GetAnnotationTrustees is not kept by the repository store stand-in.");
        }
        public void RemoveTrustee(object p0)
        {
            throw new System.NotSupportedException("LFRectangleAnnotation.RemoveTrustee is not kept by the repository store stand-in.");
        }
        public void AddTrustee(object p0)
        {
            throw new System.NotSupportedException("LFRectangleAnnotation.AddTrustee is not kept by the repository store stand-in.");
        }
        public object ID { get; set; }
    }
}
