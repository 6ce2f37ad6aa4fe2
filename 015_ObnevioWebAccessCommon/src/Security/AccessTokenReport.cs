/*
 * Runs an access token report as a background export. StartExportFunc turns the requested trustees
 * into a list of users, then lazily builds one two-column table per user from that user's access
 * token and passes the sequence to a MultiReportWriter. The writer renders the tables, finishes a
 * file, and the file is stored through DataStore. Status.State moves from EXPORTING to EXPORTED or
 * FAILED, and each change is persisted with SaveState so other requests can read the state from
 * the serialized object. Cancellation is checked before and after each user's token is fetched,
 * and again once rendering ends.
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
  using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;


  /// <summary>
  /// Manages the lifecycle of Access Token Report.
  /// </summary>
  /// <remarks>
  /// Object is serialized, so in idle state there's no instance alive.
  /// Deserialize this object to see if a report is running.
  /// The web server corresponding to the stored URL is working on the report.
  /// </remarks>
  [Serializable]
  public class AccessTokenReport : ExportEntry
  {
    /// <summary>
    /// Fields marked NonSerialized are left out when the object is serialized, so only the instance
    /// running the export holds these values.
    /// </summary>
    [NonSerialized]
    private SecurityReportOptions m_reportOptions;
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

    public AccessTokenReport(WARepository repo, Token token) : base(repo, token) { }

    /// <summary>
    /// Runs the whole export synchronously inside a WAWorkerTask scope. Every exception is caught
    /// and recorded in Status as FAILED rather than thrown to the caller.
    /// </summary>
    public void StartExportFunc(AccessTokenReportArgs arguments)
    {
      using (WAWorkerTask workerTask = new WAWorkerTask(typeof(AccessTokenReport).Name, m_aspSessionId, Token, 30))
      {
        // Kept in a field so that PingTask can forward pings while this method runs.
        m_workerTask = workerTask;

        try
        {
          // The repository and options come from the arguments and replace whatever the base
          // constructor set.
          m_repo = arguments.WARepository;
          m_reportOptions = arguments.ReportOptions;

          // Set the state of the export.
          Status.State = ExportState.EXPORTING;
          // Persisted before any work starts, so readers see EXPORTING while trustees are
          // expanded.
          SaveState();

          if (arguments.Trustees != null)
          {
            TrusteeListItem[] items = arguments.Trustees;
            // we'll expand current connection later
            bool foundCurrentConnection = false;
            // The current-connection pseudo-entry is recognized by a null SID together with the
            // localized display name. It is taken out before group expansion and added back
            // afterwards as a plain user entry.
            if (System.Linq.Enumerable.Any(arguments.Trustees, tr => tr.SID == null && tr.DisplayName == StringTable.GetString("CURRENT_CONNECTION")))
            {
              foundCurrentConnection = true;
              items = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(items, tr => tr.SID != null || tr.DisplayName != StringTable.GetString("CURRENT_CONNECTION")));
            }
            m_reportOptions.m_trustees = SecurityReportManager.ExpandGroups(m_repo, new List<GroupedTrusteeListItem>(System.Linq.Enumerable.Select<TrusteeListItem, GroupedTrusteeListItem>(items, tr => new GroupedTrusteeListItem(tr))));
            // If the current connection was the only entry, ExpandGroups receives an empty list
            // and returns the default user list, and the current user is then appended to that
            // list.
            if (foundCurrentConnection)
            {
              // The appended entry has a null SID, and the report stream below treats a null SID
              // as the session's own identity.
              m_reportOptions.m_trustees.Add(new GroupedTrusteeListItem(m_repo.SessionAdapter.UserName, null, null, TrusteeType.User, true));
            }
          }
          else
          {
            // With no trustees given, the report covers only the user of the current session.
            m_reportOptions.m_trustees = new List<GroupedTrusteeListItem>();
            m_reportOptions.m_trustees.Add(new GroupedTrusteeListItem(m_repo.SessionAdapter.UserName, null, null, TrusteeType.User, true));
          }

          if (m_reportOptions.m_trustees.Count == 0)
          {
            // The thrown exception reaches the catch below, which ends the export as FAILED with
            // this localized message.
            throw new Exception(StringTable.GetString("NO_USERS_FOUND"));
          }

          m_totalProgress = 2 * m_reportOptions.m_trustees.Count; // 50% for collecting the report, 50% for writing to file.

          // Builds a name from the localized prefix, a timestamp of the current time, and an
          // optional base name with spaces turned into underscores, then removes characters that
          // are illegal in file names. For example, the base name "Sales Team" becomes the suffix
          // "_Sales_Team".
          FormatReportFileName fileNameFormatter = delegate(string baseName)
          {
            StringBuilder reportName = new StringBuilder();
            reportName.Append(StringTable.GetString("USER_SECURITY_REPORT_FILENAME"));
            reportName.AppendFormat(StringTable.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER"), DateTime.Now);

            if (!string.IsNullOrEmpty(baseName))
            {
              reportName.AppendFormat("_{0}", baseName.Replace(' ', '_'));
            }
            return StringUtil.RemoveIllegalFileNameChar(reportName.ToString());
          };

          MultiReportWriter reportWriter = new MultiReportWriter(m_repo, m_reportOptions, this.Token, fileNameFormatter);
          int reportId = 0;
          // The Select/Where chain is lazy. No token is fetched until RenderReport enumerates
          // reportStream, so progress updates and cancellation checks happen during rendering. A
          // canceled item yields null and is filtered out, and each item left after that also
          // returns null at once.
          var reportStream = System.Linq.Enumerable.Where(System.Linq.Enumerable.Select<GroupedTrusteeListItem, EntryRightsInfo>(m_reportOptions.m_trustees, delegate(GroupedTrusteeListItem trustee)
            {
              if (IsCanceled())
              {
                return null;
              }
              // reportId counts only the users that finished, so the starting progress for each
              // user is twice the number already done.
              m_currentProgress = 2 * reportId;
              AccountReference acctRef = null;
              EntryRightsAuditDatum data = null;
              // A null SID marks the current connection, whose account reference comes from the
              // session identity.
              if (trustee.SID == null)
              {
                acctRef = m_repo.GetAccountReference(m_repo.SessionAdapter.UserIdentity);
                data = GetReportRows(null);
              }
              else
              {
                LfPortable.Security.Principal.LFSecurityIdentifier trusteeSid = new LfPortable.Security.Principal.LFSecurityIdentifier(trustee.SID);
                acctRef = m_repo.GetAccountReference(trusteeSid);
                data = GetReportRows(trusteeSid);
              }

              SetReportTitlesFromAccountRef(data, acctRef);

              // Cancellation is checked again after the token has been fetched.
              if (IsCanceled())
              {
                return null;
              }
              else
              {
                m_currentProgress++;
              }

              ++reportId;
              // Each finished table is paired with the account's display name as its report name.
              return new EntryRightsInfo() { data = data, reportName = RAExtension.GetDisplayName(acctRef) };
            }), item => item != null);
          reportWriter.RenderReport(reportStream);
          // Cancellation seen after rendering ends the export as FAILED, with no file written and
          // no FailMsg set.
          if (IsCanceled())
          {
            Status.State = ExportState.FAILED;
            SaveState();
            return;
          }

          //  Write file to store
          Status.CompletionMessage = StringTable.GetString("WRITING_FILE");
          // The path, name, extension and MIME type are read from the writer only after
          // FinishReport.
          reportWriter.FinishReport();
          m_reportFilePath = reportWriter.ReportPath;
          this.m_name = reportWriter.ReportName;
          this.Extension = reportWriter.Extension;
          this.MimeType = reportWriter.MimeType;
          // Stores the finished file's contents under this export entry.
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

    /// <summary>
    /// m_workerTask is null until StartExportFunc assigns it.
    /// </summary>
    public override void PingTask()
    {
      this.m_workerTask.PingTask();
    }

    /// <summary>
    /// Passes the SID, which is null for the current connection, on to AccessTokenHelpers and
    /// formats the token it returns.
    /// </summary>
    private EntryRightsAuditDatum GetReportRows(LfPortable.Security.Principal.LFSecurityIdentifier trusteeSid)
    {
      WAAccessToken wat = AccessTokenHelpers.GetAccessToken(m_repo, trusteeSid);

      return ProcessAccessToken(m_repo, wat);
    }

    /// <summary>
    /// Builds a two-column table (label and value) with the sections Tags, Groups, Feature Rights,
    /// Privileges, Audit Mask and Watermarks, in that order. Only the first row of a section
    /// carries the section label, and a blank row separates any two non-empty sections, even when
    /// empty sections lie between them. For example, 2 tags, no groups and 1 feature right give the
    /// rows (TAGS, t1), ("", t2), ("", ""), (FEATURE_RIGHTS, fr1).
    /// </summary>
    private EntryRightsAuditDatum ProcessAccessToken(WARepository repo, WAAccessToken token)
    {
      EntryRightsAuditDatum reportData = new EntryRightsAuditDatum(); // audit data object
      reportData.columnNames = new string[2];
      reportData.isField = new bool[2];
      reportData.isNumeric = new bool[2];
      reportData.columnNames[0] = StringTable.GetString("SECURITY_FEATURE");
      reportData.columnNames[1] = StringTable.GetString("VALUE");
      // Both columns are plain text, so neither is marked as a field or as numeric.
      reportData.isNumeric[0] = reportData.isField[0] = false;
      reportData.isNumeric[1] = reportData.isField[1] = false;

      List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();

      bool first = true;
      // prev stays true across empty sections, so the separator is added only when the next
      // section has rows.
      bool prev = false;
      foreach (TagDefinition t in token.Tags)
      {
        data.Add(new KeyValuePair<string, string>(first ? StringTable.GetString("TAGS") : string.Empty, t.name));
        first = false;
        prev = true;
      }
      if (prev && token.Groups.Count > 0)
      {
        data.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
        prev = false;
      }
      first = true;
      foreach (TrusteeListItem g in token.Groups)
      {
        data.Add(new KeyValuePair<string, string>(first ? StringTable.GetString("GROUPS") : string.Empty, g.DisplayName));
        first = false;
        prev = true;
      }
      if (prev && token.FeatureRights.Count > 0)
      {
        data.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
        prev = false;
      }
      first = true;
      foreach (string fr in token.FeatureRights)
      {
        data.Add(new KeyValuePair<string, string>(first ? StringTable.GetString("FEATURE_RIGHTS") : string.Empty, fr));
        first = false;
        prev = true;
      }
      if (prev && token.Privileges.Count > 0)
      {
        data.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
        prev = false;
      }
      first = true;
      foreach (string f in token.Privileges)
      {
        data.Add(new KeyValuePair<string, string>(first ? StringTable.GetString("PRIVILEGES") : string.Empty, f));
        first = false;
        prev = true;
      }
      if (prev && token.AuditMask.Count > 0)
      {
        data.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
        prev = false;
      }
      first = true;
      foreach (string am in token.AuditMask)
      {
        data.Add(new KeyValuePair<string, string>(first ? StringTable.GetString("AUDIT_MASK") : string.Empty, am));
        first = false;
        prev = true;
      }

      if (prev && token.Watermarks.Count > 0)
      {
        data.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
        prev = false;
      }      

      first = true;
      // Watermarks is the last section, so prev is not updated here.
      foreach (string watermark in token.Watermarks)
      {
        data.Add(new KeyValuePair<string, string>(first ? StringTable.GetString("WATERMARKS") : string.Empty, watermark));
        first = false;
      }

      // Each pair becomes one row of two cells whose display and raw values are the same string.
      // Listings then copies those rows into reportData.
      List<ListingDatumToPrint[]> sortableListingData = new List<ListingDatumToPrint[]>();
      foreach (var res in data)
      {
        ListingDatumToPrint[] resData = new ListingDatumToPrint[2];
        resData[0] = new ListingDatumToPrint { strVal = res.Key, rawVal = res.Key };
        resData[1] = new ListingDatumToPrint { strVal = res.Value, rawVal = res.Value };
        sortableListingData.Add(resData);
      }
      Listings.ConvertEntryListingDatumToPrint(sortableListingData, reportData);

      return reportData;
    }

    /// <summary>
    /// The title uses the account's display name, and the subtitle uses the account's SID in string
    /// form.
    /// </summary>
    private static void SetReportTitlesFromAccountRef(EntryRightsAuditDatum reportData, RepositoryAccess.AccountReference acctRef)
    {
      // Set titles
      reportData.reportTitle = string.Format(StringTable.GetString("ACCESS_TOKEN_REPORT_TITLE_FORMATTER"), RAExtension.GetDisplayName(acctRef));
      reportData.reportSubtitle = string.Format(StringTable.GetString("USER_RIGHTS_REPORT_SUBTITLE_FORMATTER"), acctRef.ToSecurityIdentifier().ToString());
    }
  }
}
