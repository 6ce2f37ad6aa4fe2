// Stand-in for the repository's older COM API (LFSO91Lib): the LFSearchListingParams object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFSearchListingParams : ILFListingParams
    {
        public void AddStandardColumn(Column_Type p0)
        {
            throw new System.NotSupportedException("LFSearchListingParams.AddStandardColumn is not kept by the repository store stand-in.");
        }
        public void AddTemplateFieldColumn(string p0)
        {
            throw new System.NotSupportedException("LFSearchListingParams.AddTemplateFieldColumn is not kept by the repository store stand-in.");
        }
        public void ClearSortColumns()
        {
            throw new System.NotSupportedException("LFSearchListingParams.ClearSortColumns is not kept by the repository store stand-in.");
        }
        public void AddColumnTypeToSortBy(Column_Type p0, Sort_Direction p1)
        {
            throw new System.NotSupportedException("LFSearchListingParams.AddColumnTypeToSortBy is not kept by the repository store stand-in.");
        }
        public void AddTemplateFieldToSortBy(string p0, Sort_Direction p1)
        {
            throw new System.NotSupportedException("LFSearchListingParams.AddTemplateFieldToSortBy is not kept by the repository store stand-in.");
        }
        public bool OmitOldVersions { get; set; }
        public object ColumnTypes { get; set; }
    }
}
