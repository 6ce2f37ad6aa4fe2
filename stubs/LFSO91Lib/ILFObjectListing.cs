// Stand-in for the repository's older COM API (LFSO91Lib): the ILFObjectListing interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFObjectListing
    {
        int RowCount { get; }
        string get_DatumByColTypeAsString(int p0, Column_Type p1);
        object get_DatumByColType(int p0, Column_Type p1);
    }
}
