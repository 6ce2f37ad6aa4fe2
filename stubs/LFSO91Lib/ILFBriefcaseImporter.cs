// Stand-in for the repository's older COM API (LFSO91Lib): the ILFBriefcaseImporter interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFBriefcaseImporter
    {
        string BriefcaseName { get; set; }
        Folder_Conflict_Action FolderConflictOption { get; set; }
        ILFBriefcaseRequest Start();
        void Cancel();
        void Dispose();
        LFDatabase Database { get; }
        ILFBriefcaseRequest SetMatchTemplates();
        string Password { get; set; }
        ILFBriefcaseRequest FinishedPassword();
        string LastError { get; }
        ILFBriefcaseRequest WriteData(byte[] p0);
        ILFBriefcaseRequest FinishedSeek();
        ILFBriefcaseRequest TellLocation(long p0);
        ILFBriefcaseRequest FinishedWait();
        int WarningCount { get; }
        bool HasLog { get; }
        LFLogFileReadStream LogFileReadStream { get; }
    }
}
