// Stand-in for the audit service's import record of one audit log file (one day of a repository's audit log).
namespace AuditRemoting
{
    public class LogFileInfo
    {
        public string LogFileId { get; set; }
        /// <summary>0 to 100; -1 once the file's data is in the audit database.</summary>
        public int PercentLoaded { get; set; }
        public LogFileInfoType LogType { get; set; }
    }
}
