// Stand-in for the repository's older COM API (LFSO91Lib): the ILFAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFAnnotation
    {
        Annotation_Type Type { get; }
        string Comment { get; set; }
        string CreatorName { get; }
        object Created { get; }
        System.DateTime LastModified { get; }
        bool IsPrivate { get; set; }
        bool Protected { get; set; }
        int ZOrder { get; set; }
        Annot_Access_Type AccessType { get; set; }
        LFCollection GetAnnotationTrustees();
        void RemoveTrustee(object p0);
        void AddTrustee(object p0);
        int ID { get; }
    }
}
