// Stand-in for the repository's older COM API (LFSO91Lib): the LFStampAnnotation object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFStampAnnotation : ILFStampAnnotation
    {
        public int StampID { get; set; }
        public bool IsPublic { get; set; }
        public uint Color { get; set; }
        public bool IsCommon { get; set; }
        public int Opacity { get; set; }
        public Rotation_Amount Rotation { get; set; }
        public LFRectangle Rectangle { get; set; }
        public byte[] Data { get; set; }
        public LFCommonStamp Stamp { get; set; }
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
            throw new System.NotSupportedException("LFStampAnnotation.GetAnnotationTrustees is not kept by the repository store stand-in.");
        }
        public void RemoveTrustee(object p0)
        {
            throw new System.NotSupportedException("LFStampAnnotation.RemoveTrustee is not kept by the repository store stand-in.");
        }
        public void AddTrustee(object p0)
        {
            throw new System.NotSupportedException("LFStampAnnotation.AddTrustee is not kept by the repository store stand-in.");
        }
        public object ID { get; set; }
    }
}
