// Stand-in for the repository's older COM API (LFSO91Lib): the ILFListingParams interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFListingParams
    {
        void ClearSortColumns();
        void AddColumnTypeToSortBy(Column_Type p0, Sort_Direction p1);
        void AddStandardColumn(Column_Type p0);
        void AddTemplateFieldColumn(string p0);
        void AddTemplateFieldToSortBy(string p0, Sort_Direction p1);
    }
}
