// Stand-in for the repository's older COM API (LFSO91Lib): the LFDocumentVersion object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDocumentVersion : ILFDocumentVersion
    {
        public LFDocumentPages Pages { get; set; }
        public LFDocumentPageStats PageStats { get; set; }
        public LFCollection Labels { get; set; }
        public string Comment { get; set; }
        public LFVersionHistory VersionHistory { get; set; }
        public int VersionNumber { get; set; }
        public void AddLabel(string p0, bool p1)
        {
            throw new System.NotSupportedException("LFDocumentVersion.AddLabel is not kept by the repository store stand-in.");
        }
        public void RemoveLabel(string p0)
        {
            throw new System.NotSupportedException("LFDocumentVersion.RemoveLabel is not kept by the repository store stand-in.");
        }
        public ILFElectFile ElectFile { get; set; }
        public bool IsDeleted { get; set; }
        public int EntryID { get; set; }
        public System.Array SignatureSignerSubjects()
        {
            throw new System.NotSupportedException("LFDocumentVersion.SignatureSignerSubjects is not kept by the repository store stand-in.");
        }
        public ILFDocumentVersionDiffStats ChangeStats { get; set; }
        public LFFieldData FieldData { get; set; }
        public string CreatorName { get; set; }
        public System.DateTime CreateDate { get; set; }
        public LFDatabase Database { get; set; }
    }
}
