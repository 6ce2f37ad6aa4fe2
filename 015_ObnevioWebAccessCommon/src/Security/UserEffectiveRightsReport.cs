/*
 * Runs a user effective rights report as a background export with the same state flow as the
 * access token report. Every trustee goes through ExpandGroups, and each user's table lists that
 * user's effective rights on the entry m_reportOptions.m_ids[0], with its subfolders if the
 * options include them. Listings crawls the folders and calls OnFolderCrawled. That callback turns
 * the folder count into a completion percentage, persists the status, passes cancellation back,
 * logs warnings and pings the worker task.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System.Collections.Generic;
using System.Text;

namespace Obnevio.WebAccess.Common.Security
{

  /// <summary>
  /// Manages the lifecycle of Effective Rights Report.
  /// </summary>
  /// <remarks>
  /// Object is serialized, so in idle state there's no instance alive.
  /// Deserialize this object to see if a report is running.
  /// The web server corresponding to the stored URL is working on the report.
  /// </remarks>
  [Serializable]
  public class UserEffectiveRightsReport : ExportEntry
  {
    [NonSerialized]
    internal SecurityReportOptions m_reportOptions;
    [NonSerialized]
    private string m_reportFilePath;
    [NonSerialized]
    public int m_totalFolderCount = 1;
    [NonSerialized]
    public int m_currentProgress = 0;
    [NonSerialized]
    public int m_totalProgress = 1;
    [NonSerialized]
    private WAWorkerTask m_workerTask;

    public UserEffectiveRightsReport(WARepository repo, Token token) : base(repo, token) { }

    public void StartExportFunc(UserEffectiveRightsReportArgs arguments)
    {
      using (WAWorkerTask workerTask = new WAWorkerTask(typeof(UserEffectiveRightsReport).Name, m_aspSessionId, Token, 30))
      {
        m_workerTask = workerTask;

        try
        {
          m_repo = arguments.WARepository;
          m_reportOptions = arguments.ReportOptions;

          // Set the state of the export.
          Status.State = ExportState.EXPORTING;
          SaveState();

          // arguments.Trustees must not be null here, because Enumerable.Select throws on a null
          // source and the catch then records FAILED.
          m_reportOptions.m_trustees = SecurityReportManager.ExpandGroups(m_repo, new List<GroupedTrusteeListItem>(System.Linq.Enumerable.Select<TrusteeListItem, GroupedTrusteeListItem>(arguments.Trustees, tr => new GroupedTrusteeListItem(tr))));
          if (m_reportOptions.m_trustees.Count == 0)
          {
            throw new Exception(StringTable.GetString("NO_USERS_FOUND"));
          }

          // For 3 users m_totalProgress is 6, and OnFolderCrawled divides each user's share of
          // progress by the folder count.
          m_totalProgress = 2 * m_reportOptions.m_trustees.Count; // 50% for collecting the report, 50% for writing to file.

          FormatReportFileName fileNameFormatter = delegate(string baseName)
          {
            StringBuilder reportName = new StringBuilder();
            reportName.Append(StringTable.GetString("USER_RIGHTS_REPORT_FILENAME"));
            reportName.AppendFormat(StringTable.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER"), DateTime.Now);

            if (!string.IsNullOrEmpty(baseName))
            {
              reportName.AppendFormat("_{0}", baseName.Replace(' ', '_'));
            }
            return StringUtil.RemoveIllegalFileNameChar(reportName.ToString());
          };

          MultiReportWriter reportWriter = new MultiReportWriter(m_repo, m_reportOptions, this.Token, fileNameFormatter);
          int reportId = 0;
          var reportStream = System.Linq.Enumerable.Where(System.Linq.Enumerable.Select<GroupedTrusteeListItem, EntryRightsInfo>(m_reportOptions.m_trustees, delegate(GroupedTrusteeListItem trustee)
            {
              if (IsCanceled())
              {
                return null;
              }
              m_currentProgress = 2 * reportId;
              AccountReference acctRef = m_repo.GetAccountReference(new LfPortable.Security.Principal.LFSecurityIdentifier(trustee.SID));
              // Only the first id in m_ids is reported on, and the same id is used for every user.
              EntryRightsAuditDatum data = GetReportRows(m_reportOptions.m_ids[0], new LfPortable.Security.Principal.LFSecurityIdentifier(trustee.SID));
              SetReportTitlesFromAccountRef(data, acctRef);

              if (IsCanceled())
              {
                return null;
              }
              else
              {
                m_currentProgress++;
              }

              ++reportId;
              return new EntryRightsInfo() { data = data, reportName = RAExtension.GetDisplayName(acctRef) };
            }), item => item != null);
          reportWriter.RenderReport(reportStream);
          if (IsCanceled())
          {
            Status.State = ExportState.FAILED;
            SaveState();
            return;
          }

          //  Write file to store
          Status.CompletionMessage = StringTable.GetString("WRITING_FILE");
          reportWriter.FinishReport();
          m_reportFilePath = reportWriter.ReportPath;
          this.m_name = reportWriter.ReportName;
          this.Extension = reportWriter.Extension;
          this.MimeType = reportWriter.MimeType;
          DataStore.SetFileContents(this, m_reportFilePath);

          // Export done, change state.
          Status.State = ExportState.EXPORTED;
          SaveState();
        }
        catch (Exception ex)
        {
          Status.FailMsg = ErrorHandler.Standardize(ex).Message;
          Status.State = ExportState.FAILED;
          SaveState();
        }
      }
    }

    public override void PingTask()
    {
      this.m_workerTask.PingTask();
    }

    /// <summary>
    /// Returns null for ids below 1. Otherwise it sets m_totalFolderCount as the progress
    /// denominator, sets up the table columns, and lets Listings fill the rows while it calls back
    /// into OnFolderCrawled with this report as context.
    /// </summary>
    private EntryRightsAuditDatum GetReportRows(int entryId, LfPortable.Security.Principal.LFSecurityIdentifier trusteeSid)
    {
      EntryRightsAuditDatum data = null;
      Listings.FolderCrawledDelegate onFolderCrawled = OnFolderCrawled;

      if (entryId >= 1)
      {
        using (EntryInfo entryInfo = Entry.GetEntryInfo(entryId, m_repo.Session))
        {
            // The child folder count is floored at 1, and a non-folder entry counts as one folder,
            // so the division in OnFolderCrawled never has a zero divisor.
            if (entryInfo is FolderInfo folderInfo)
                m_totalFolderCount = Math.Max(folderInfo.GetStatistics(EntryDepth.ENTRY_DEPTH_CHILD_FOLDERS).ChildFolderCount, 1);
            else
                m_totalFolderCount = 1;
        }

        data = new EntryRightsAuditDatum();
        Listings.InitializeUserEffectiveRightsDatum(
          m_repo, m_reportOptions.m_includedRights, m_reportOptions.m_integrationRights, data, m_reportOptions.m_listingType);        
        Listings.GetUserEffectiveRightsToPrint(
          m_repo, data, entryId, m_reportOptions.m_includedRights, m_reportOptions.m_integrationRights, trusteeSid,
          m_reportOptions.m_includeSubfolders, onFolderCrawled, this);
      }

      return data;
    }

    private static void SetReportTitlesFromAccountRef(EntryRightsAuditDatum reportData, RepositoryAccess.AccountReference acctRef)
    {
      // Set titles
      reportData.reportTitle = string.Format(StringTable.GetString("ENTRY_RIGHTS_REPORT_TITLE_FORMATTER"), RAExtension.GetDisplayName(acctRef));
      reportData.reportSubtitle = string.Format(StringTable.GetString("USER_RIGHTS_REPORT_SUBTITLE_FORMATTER"), acctRef.ToSecurityIdentifier().ToString());
    }

    #region DelegateCallback
    /// <summary>
    /// Completion adds the progress of finished users to this user's share scaled by folders
    /// processed, and caps the result at 99. For example, with a total of 6, current progress 2, 10
    /// folders and 5 processed: 2×100/6 gives 33, 5×(100/6)/10 gives 8, so completion is 41. When
    /// foldersProcessed exceeds the folder count, the completion reported is 0.
    /// </summary>
    private void OnFolderCrawled(object pContext, int foldersProcessed, string currentFolderPath, ref bool cancel, string errorMessage)
    {
      // The context is the instance that GetReportRows passed in, so report and this refer to the
      // same object.
      UserEffectiveRightsReport report = (UserEffectiveRightsReport)pContext;

      int completion = 0;

      int nFolders = Math.Max(report.m_totalFolderCount, 1);
      // If a folder has over 65535 child folders, there is a possibility that it could happen. 
      if (foldersProcessed <= nFolders)
      {
        completion = (int)(1.0f * report.m_currentProgress * 100.0 / report.m_totalProgress) + (int)(foldersProcessed * (100.0 / report.m_totalProgress) / nFolders);
        completion = Math.Min(completion, 99);
      }

      if (currentFolderPath != null)
      {
        report.Status.CompletionMessage = string.Format(StringTable.GetString("CURRENT_FOLDER_FORMATTER"), currentFolderPath);
      }
      report.Status.Completion = completion;
      // Persisted on every callback so that other requests reading the saved state see the current
      // folder and percentage.
      report.SaveState();

      cancel = false;
      // The cancel flag is reset on each call and set again only while the export is canceled.
      if (report.IsCanceled())
      {
        cancel = true;
      }

      // A non-null error message is logged as a warning and counted, and the crawl continues.
      if (errorMessage != null)
      {
        this.Status.warningCount++;
        this.Status.hasWarnings = true;
        this.Status.hasWarningLog = true;
        WriteToWarningLog(errorMessage);
      }

      report.PingTask();
    }
    #endregion
  }
}
