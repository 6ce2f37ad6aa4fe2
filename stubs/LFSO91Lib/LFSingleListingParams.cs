// Stand-in for the repository's older COM API (LFSO91Lib): the LFSingleListingParams object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFSingleListingParams
    {
        public void AddStandardColumn(Column_Type p0)
        {
            throw new System.NotSupportedException("LFSingleListingParams.AddStandardColumn is not kept by the repository store stand-in.");
        }
    }
}
