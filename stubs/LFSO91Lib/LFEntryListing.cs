// Stand-in for the repository's older COM API (LFSO91Lib): the LFEntryListing object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFEntryListing : ILFObjectListing
    {
        public int GetRowNumberForName(object p0, int p1)
        {
            throw new System.NotSupportedException("LFEntryListing.GetRowNumberForName is not kept by the repository store stand-in.");
        }
        public void Dispose()
        {
            throw new System.NotSupportedException("LFEntryListing.Dispose is not kept by the repository store stand-in.");
        }
        public int RowCount { get; set; }
        public void PreloadData(int p0, int p1)
        {
            throw new System.NotSupportedException("LFEntryListing.PreloadData is not kept by the repository store stand-in.");
        }
        public object ColumnTypes { get; set; }
        public object get_DatumByColType(int p0, Column_Type p1)
        {
            throw new System.NotSupportedException("LFEntryListing.get_DatumByColType is not kept by the repository store stand-in.");
        }
        public object get_Datum(int p0, int p1)
        {
            throw new System.NotSupportedException("LFEntryListing.get_Datum is not kept by the repository store stand-in.");
        }
        public string get_DatumAsString(int p0, int p1)
        {
            throw new System.NotSupportedException("LFEntryListing.get_DatumAsString is not kept by the repository store stand-in.");
        }
        public int get_ValueCountByTemplateField(int p0, string p1)
        {
            throw new System.NotSupportedException("LFEntryListing.get_ValueCountByTemplateField is not kept by the repository store stand-in.");
        }
        public string get_DatumByColTypeAsString(int p0, Column_Type p1)
        {
            throw new System.NotSupportedException("LFEntryListing.get_DatumByColTypeAsString is not kept by the repository store stand-in.");
        }
    }
}
