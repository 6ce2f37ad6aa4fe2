// Stand-in for the repository's older COM API (LFSO91Lib): the LFSingleEntryListing object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFSingleEntryListing
    {
        public object get_DatumByColType(int p0, Column_Type p1)
        {
            throw new System.NotSupportedException("LFSingleEntryListing.get_DatumByColType is not kept by the repository store stand-in.");
        }
        public object get_Datum(int p0, int p1)
        {
            throw new System.NotSupportedException("LFSingleEntryListing.get_Datum is not kept by the repository store stand-in.");
        }
    }
}
