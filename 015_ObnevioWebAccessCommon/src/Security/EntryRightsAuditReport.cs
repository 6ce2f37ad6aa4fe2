/*
 * Runs an entry rights audit as a background export: the selected trustees are expanded into
 * users, rights rows are computed for each selected entry, the rows are streamed to a multi-report
 * writer, and the finished file is stored in the export's data store. StartExportFunc drives every
 * stage inside a worker task and saves Status after each one. The per-entry work sits in a
 * deferred LINQ Select, so it runs only as that sequence is enumerated. A cancel or any exception
 * ends the export in the FAILED state.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Microsoft.VisualBasic;
using System.Xml.Serialization;
using OpenXmlPowerTools;
using System.Data;
using System.Text;
using System.IO;
using Obnevio.WebAccess.Resources;
using System.Runtime.InteropServices;
using System.Linq;
using Obnevio.WebAccess.Common.Util;
using System.Collections;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Security
{
    /// <summary>
    /// Serializable infomation send to processing module, and
    /// is used to generate data needed for reports.
    /// </summary>
    [Serializable]
    public class EntryRightsAuditReport : ExportEntry
    {
        /// <summary>
        /// Not serialized; assigned from the arguments at the start of StartExportFunc, and its
        /// trustee list is later replaced by the expanded users.
        /// </summary>
        [NonSerialized]
        internal SecurityReportOptions m_reportOptions;

        /// <summary>
        /// File path of the report file.
        /// </summary>
        [NonSerialized]
        private string m_reportFilePath;

        #region Local Progress Data
        /// <summary>
        /// Current Processing step. Do not save this to XML.
        /// </summary>
        [NonSerialized]
        public int m_currentProgress;

        /// <summary>
        /// Total number of steps. Calculated based on entry count.
        /// Do not save this to XML.
        /// </summary>
        [NonSerialized]
        public int m_totalProgress = 1;

        #endregion

        /// <summary>
        /// Kept so that PingTask, which the per-trustee callback calls, can reach the task that
        /// StartExportFunc creates.
        /// </summary>
        [NonSerialized]
        private WAWorkerTask m_workerTask;

        /// <summary>
        /// The base receives repo and token, but StartExportFunc overwrites m_repo with the
        /// repository passed in its arguments.
        /// </summary>
        public EntryRightsAuditReport(WARepository repo, Token token)
            : base(repo, token)
        {
        }

        /// <summary>
        /// Main Processing module's entry point for processing a request
        /// delegated by Web Access Server.
        /// </summary>
        public void StartExportFunc(EntryRightsAuditReportArgs arguments)
        {
            // The using block disposes the worker task on every exit path, including the early
            // return after a cancel and the catch path.
            using (WAWorkerTask workerTask = new WAWorkerTask("EntryRightsAuditReport", m_aspSessionId, this.Token, 30))
            {
                m_workerTask = workerTask;
                try
                {
                    m_repo = arguments.WARepository;
                    m_reportOptions = arguments.ReportOptions;

                    // EXPORTING is saved before any validation, so a later throw moves the visible
                    // state from EXPORTING to FAILED.
                    this.Status.State = ExportState.EXPORTING;
                    this.SaveState();

                    // Each entry takes two progress steps, one for calculating and one for
                    // writing, and the Max keeps the divisor at one or more.
                    m_totalProgress = Math.Max(2 * m_reportOptions.m_ids.Length, 1);
                    int completionPercentage = 0;

                    // Group names are taken before ExpandGroups replaces m_trustees, so report
                    // titles can name the groups that were originally chosen; user items are
                    // skipped.
                    List<string> groupNames = new List<string>();
                    if (m_reportOptions.m_trustees != null)
                    {
                        foreach (TrusteeListItem groupListItem in m_reportOptions.m_trustees)
                        {
                            if (!groupListItem.IsUser)
                            {
                                groupNames.Add(groupListItem.DisplayName);
                            }
                        }
                    }
                    m_reportOptions.m_trustees = SecurityReportManager.ExpandGroups(m_repo, m_reportOptions.m_trustees);
                    // Both validation throws land in the catch below, which turns the localized
                    // message into FailMsg.
                    if (m_reportOptions.m_trustees.Count == 0)
                        throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("NO_USERS_FOUND"));

                    if (m_reportOptions.m_ids.Length == 0)
                        throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("NO_ENTRIES_SELECTED"));

                    // Builds the file name as localized prefix + timestamp + optional "_base",
                    // with spaces in the base replaced by underscores and illegal file name
                    // characters removed; for example, a base of "Case Files" ends the name with
                    // "_Case_Files".
                    var formatName = new FormatReportFileName(baseName =>
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.Append(StringTable.GetString("ENTRY_RIGHTS_REPORT_FILENAME"));
                            sb.AppendFormat(StringTable.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER"), DateTime.Now);

                            if (!string.IsNullOrEmpty(baseName))
                                sb.AppendFormat("_{0}", baseName.Replace(' ', '_'));

                            return StringUtil.RemoveIllegalFileNameChar(sb.ToString());
                        });
                    var writeToReport = new MultiReportWriter(m_repo, m_reportOptions, this.Token, formatName);

                    // i advances only for entries that complete without a cancel, so it numbers
                    // both the progress steps and the "X of Y" message.
                    int i = 0;
                    var reportData = m_reportOptions.m_ids.Select(entryId =>
                    {
                        if (IsCanceled())
                            return null;

                        // Fetch the entry to determine the name/path of the folder report.
                        EntryInfo entry = m_repo.OpenEntries.GetEntry(entryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);

                        // Query access control info
                        m_currentProgress = i * 2;
                        // Progress maps onto 20–99 percent; for example, with 3 ids the total is
                        // 6, and entry i=1 gives 20 + floor(2*80/6) = 46, then 20 + floor(3*80/6)
                        // = 60 after the write step.
                        completionPercentage = 20 + Math.Min((int)(m_currentProgress * 80.0 / m_totalProgress), 79);

                        Status.CompletionMessage = string.Format(
                            StringTable.GetString("CALCULATING_REPORT_X_OF_Y_FORMATTER"),
                            i + 1,
                            m_reportOptions.m_ids.Length);
                        Status.Completion = completionPercentage;
                        SaveState();

                        var reportDatum = GetReportRowsForEntry(entryId, m_reportOptions.m_trustees);
                        SetReportTitlesFromEntry(reportDatum, entry, groupNames);

                        // Write a block to the report
                        m_currentProgress++;
                        completionPercentage = 20 + Math.Min((int)(m_currentProgress * 80.0 / m_totalProgress), 79);

                        Status.CompletionMessage = StringTable.GetString("WRITING_FILE");
                        Status.Completion = completionPercentage;
                        SaveState();

                        // Once cancelled, null is returned and filtered out by the Where below,
                        // so no further blocks are written.
                        if (IsCanceled())
                            return null;

                        // An entry with a blank name is the root folder, so the localized root
                        // label is used as its block name.
                        string reportName = string.IsNullOrWhiteSpace(entry.Name) ?
                            StringTable.GetString("ROOT_FOLDER") :
                            entry.Name;

                        ++i;

                        return new EntryRightsInfo()
                        {
                            data = reportDatum,
                            reportName = reportName
                        };
                    }).Where(item => item != null);

                    // If a cancel happened during rendering, FinishReport is skipped and no file
                    // is stored; the state becomes FAILED with no FailMsg.
                    writeToReport.RenderReport(reportData);
                    if (IsCanceled())
                    {
                        this.Status.State = ExportState.FAILED;
                        this.SaveState();
                        return;
                    }

                    writeToReport.FinishReport();

                    // The writer's final path, name, extension and MIME type become this export's
                    // metadata before the file contents are stored.
                    m_reportFilePath = writeToReport.ReportPath;

                    m_name = writeToReport.ReportName;
                    this.Extension = writeToReport.Extension;
                    this.MimeType = writeToReport.MimeType;

                    this.DataStore.SetFileContents(this, m_reportFilePath);

                    this.Status.State = ExportState.EXPORTED;
                    this.SaveState();
                }
                catch (Exception e)
                {
                    // Any exception is passed through ErrorHandler.Standardize, so the saved
                    // FailMsg is the standardized message rather than the raw one.
                    this.Status.FailMsg = Util.ErrorHandler.Standardize(e).Message;
                    this.Status.State = ExportState.FAILED;
                    this.SaveState();
                }
            }
        }

        /// <summary>
        /// Relies on m_workerTask having been assigned by StartExportFunc.
        /// </summary>
        public override void PingTask()
        {
            m_workerTask.PingTask();
        }

        /// <summary>
        /// Inserts rows corresponding to each trustee for the specified entry into the report.
        /// </summary>
        /// <param name="trustees">The trustees for who to write report rows.</param>
        /// <param name="entryId">The entry that is for the data.</param>
        /// <returns>The data for the entry.</returns>
        private EntryRightsAuditDatum GetReportRowsForEntry(int entryId, List<GroupedTrusteeListItem> trustees)
        {
            EntryRightsAuditDatum reportData = null;
            // Listings calls this once per processed trustee, with pContext being this report,
            // which is passed as the last argument below. It sets cancel from IsCanceled, counts
            // and logs a non-null errorMessage as a warning instead of stopping, and pings the
            // worker task.
            Listings.TrusteeProcessedDelegate trusteeProcessed = new Listings.TrusteeProcessedDelegate(
                delegate (object pContext, int trusteesProcessed, ref bool cancel, string errorMessage)
                {
                    EntryRightsAuditReport report = (EntryRightsAuditReport)pContext;
                    cancel = false;
                    if (report.IsCanceled())
                    {
                        cancel = true;
                    }
                    if (errorMessage != null)
                    {
                        ++this.Status.warningCount;
                        this.Status.hasWarnings = true;
                        this.Status.hasWarningLog = true;
                        WriteToWarningLog(errorMessage);
                    }
                    report.PingTask();
                });

            // Ids below 1 get no datum, and null is returned.
            if (entryId >= 1)
            {
                // The datum is first initialized with the same rights options and listing type
                // that are then used to fill it for the entry and trustees.
                reportData = new EntryRightsAuditDatum();

                // Initialize the entry listing
                Listings.InitializeEntryRightsAuditDatum(
                    m_repo,
                    m_reportOptions.m_includedRights,
                    m_reportOptions.m_integrationRights,
                    reportData,
                    m_reportOptions.m_listingType);

                // Get the values to output for the entry.
                Listings.GetEntryRightsAuditToPrint(
                    m_repo,
                    reportData,
                    entryId,
                    m_reportOptions.m_includedRights,
                    m_reportOptions.m_integrationRights,
                    trustees,
                    trusteeProcessed,
                    this);
            }

            return reportData;
        }

        /// <summary>
        /// The title is the localized formatter applied to the entry name, or the root label when
        /// the name is blank. When group names exist, an addendum lists them joined by ", ", such
        /// as "Admins, Clerks". The subtitle holds the entry id and path.
        /// </summary>
        private static void SetReportTitlesFromEntry(EntryRightsAuditDatum reportData, EntryInfo entry, IEnumerable<string> groupNames)
        {
            string name = string.IsNullOrWhiteSpace(entry.Name) ?
                StringTable.GetString("ROOT_FOLDER") :
                entry.Name;

            reportData.reportTitle = string.Format(
                StringTable.GetString("ENTRY_RIGHTS_REPORT_TITLE_FORMATTER"), name);

            // An empty or null group list leaves the title without an addendum.
            if (groupNames != null && groupNames.Count() > 0)
            {
                reportData.reportTitle += string.Format(
                    (StringTable.GetString("ENTRY_RIGHTS_REPORT_TITLE_ADDENDUM_FORMATTER")),
                    string.Join(", ", groupNames));
            }

            reportData.reportSubtitle = string.Format(
                StringTable.GetString("ENTRY_RIGHTS_REPORT_SUBTITLE_FORMATTER"),
                entry.Id.ToString(),
                entry.Path);
        }
    }
}
