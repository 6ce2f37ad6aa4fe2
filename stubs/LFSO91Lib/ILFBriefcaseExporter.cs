// Stand-in for the repository's older COM API (LFSO91Lib): the ILFBriefcaseExporter interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFBriefcaseExporter
    {
        string BriefcaseName { get; set; }
        void AddEntry(ILFEntry p0);
        void AddFolder(LFFolder p0);
        void AddSearch(LFSearch p0);
        void AddPassword(string p0);
        LFAuditReason AuditReason { get; set; }
        string CommentText { get; set; }
        bool IncludeFolderTree { get; set; }
        void Open();
        object ReadData(int p0);
        sbyte GetProgress();
        int WarningCount { get; }
        bool HasLog { get; }
        LFLogFileReadStream LogFileReadStream { get; }
        void Close();
        void Dispose();
        bool ExcludeAnnotations { get; set; }
        bool ExcludeShortcuts { get; set; }
        bool ExcludeElectFiles { get; set; }
        bool ExcludeImages { get; set; }
        bool ExcludeText { get; set; }
        bool IncludeRMData { get; set; }
        bool PrepareForClientSignature { get; set; }
        bool IncludeDocumentSignatures { get; set; }
        object IncludeVersionHistory { get; set; }
        bool RMForAccession { get; set; }
        object RMTransferID { get; set; }
        bool RecurseSubfolders { get; set; }
        bool RedactFiles { get; set; }
    }
}
