// Stand-in for the repository's older COM API (LFSO91Lib): the LFQueryColumn object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFQueryColumn
    {
        public bool IsNull { get; set; }
        public string String { get; set; }
        public object Date { get; set; }
        public object Decimal { get; set; }
        public object Int8 { get; set; }
        public int Int { get; set; }
        public LFQueryBlob Blob { get; set; }
    }
}
