// Stand-in for the repository's older COM API (LFSO91Lib): the LFEntryListingParams object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFEntryListingParams : ILFListingParams
    {
        public void AddStandardColumn(Column_Type p0)
        {
            throw new System.NotSupportedException("LFEntryListingParams.AddStandardColumn is not kept by the repository store stand-in.");
        }
        public Entry_Filter TocTypeFilter { get; set; }
        public bool IncludeShortcuts { get; set; }
        public bool GroupByEType { get; set; }
        public bool OmitOldVersions { get; set; }
        public void ClearSortColumns()
        {
            throw new System.NotSupportedException("LFEntryListingParams.ClearSortColumns is not kept by the repository store stand-in.");
        }
        public void AddColumnTypeToSortBy(Column_Type p0, Sort_Direction p1)
        {
            throw new System.NotSupportedException("LFEntryListingParams.AddColumnTypeToSortBy is not kept by the repository store stand-in.");
        }
        public void AddTemplateFieldColumn(string p0)
        {
            throw new System.NotSupportedException("LFEntryListingParams.AddTemplateFieldColumn is not kept by the repository store stand-in.");
        }
        public void AddTemplateFieldToSortBy(string p0, Sort_Direction p1)
        {
            throw new System.NotSupportedException("LFEntryListingParams.AddTemplateFieldToSortBy is not kept by the repository store stand-in.");
        }
        public object ColumnTypes { get; set; }
    }
}
