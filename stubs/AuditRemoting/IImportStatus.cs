// Stand-in for the audit service's import status interface.
using System.Collections.Generic;

namespace AuditRemoting
{
    public interface IImportStatus
    {
        bool GetPercentUsed(string repository, out double percent);
        List<LogFileInfo> GetLoadedFiles(string repository, string dateRangeId);
    }
}
