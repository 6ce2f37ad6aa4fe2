// Stand-in for the repository's older COM API (LFSO91Lib): the LFAnnotationListing object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFAnnotationListing
    {
        public int RowCount { get; set; }
        public object get_DatumByColType(int p0, Annotation_Column p1)
        {
            throw new System.NotSupportedException("LFAnnotationListing.get_DatumByColType is not kept by the repository store stand-in.");
        }
    }
}
