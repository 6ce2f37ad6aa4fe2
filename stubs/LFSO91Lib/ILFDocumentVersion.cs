// Stand-in for the repository's older COM API (LFSO91Lib): the ILFDocumentVersion interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFDocumentVersion
    {
        LFDocumentPageStats PageStats { get; }
        LFDocumentPages Pages { get; }
        LFVersionHistory VersionHistory { get; }
        int VersionNumber { get; }
        int EntryID { get; }
        bool IsDeleted { get; }
        System.Array SignatureSignerSubjects();
        ILFDocumentVersionDiffStats ChangeStats { get; }
        LFFieldData FieldData { get; }
        string CreatorName { get; }
        System.DateTime CreateDate { get; }
        ILFElectFile ElectFile { get; }
        string Comment { get; }
        LFCollection Labels { get; }
        LFDatabase Database { get; }
    }
}
