/*
 * Script-callable web service that reports how much of a log file import has loaded. It walks
 * every configured repository, asks the import status for that repository's loaded files in the
 * given data range, and returns the PercentLoaded of the first file whose ID matches.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Services;

namespace WebAuditConfig
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]

    public class PercentageDownloaded : System.Web.Services.WebService {

        [WebMethod]
        public int GetDownloadedPercentage(string Repository, string LogFileID, string dataRangeID)
        {
            // An empty ID is rejected at once with the same localized "no longer exists" error
            // used when nothing matches.
            if (LogFileID == "")
                throw new Exception(lString.localize("ERROR_DONT_EXIST_ANYMORE"));
            AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();
            AuditRemoting.IImportStatus status = AuditRemoting.Client.GetImportStatus();

            AuditRemoting.ConfigInfo[] repoList = config.GetRepositories();
            // Repositories are searched in the order GetRepositories returns them, and the first
            // matching file ends the search.
            foreach (AuditRemoting.ConfigInfo info in repoList)
            {
                AuditRemoting.ObnevioInfo lfInfo = info.LfInfo;
                IEnumerable<AuditRemoting.LogFileInfo> files = status.GetLoadedFiles(lfInfo.RepositoryName, dataRangeID);
                foreach (AuditRemoting.LogFileInfo file in files)
                {
                    if (file.LogFileId == LogFileID)
                    {
                        int percentLoaded = file.PercentLoaded;
                        return Convert.ToInt32(percentLoaded);
                    }
                }
            }

            // Reached when no repository has a loaded file with this ID in the range, for example
            // after the file has been removed.
            throw new Exception(lString.localize("ERROR_DONT_EXIST_ANYMORE"));
        }
    }
}
