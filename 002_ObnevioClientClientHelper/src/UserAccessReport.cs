/*
 * Produces one access report per selected trustee. For each trustee it fetches the effective
 * access token through AccessTokenHelpers, flattens it into two-column rows in an
 * EntryRightsReport, and streams the reports into a MultiReportWriter that produces the output
 * file. The parent worker supplies the temp folder, progress updates, cancellation checks and
 * registration of the output file. EffectiveRightsHelpers adds title and entry-type helpers built
 * from StringTable text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Obnevio.RepositoryAccess;

namespace Obnevio.Client.ClientHelper
{
    internal class UserAccessReport
    {
        #region attributes
        readonly Session m_session;
        readonly GenerateReportHelper m_parentWorker;
        readonly List<GroupedTrusteeListItem> m_trustees;
        readonly String m_reportFormat;
        readonly Boolean m_rtl;

        /// <summary>
        /// Captured once at construction, so every file name from this report carries the same
        /// timestamp.
        /// </summary>
        readonly DateTime m_reportTime = DateTime.Now;
        #endregion

        #region constructor / public methods
        public UserAccessReport(Session session, GenerateReportHelper parentWorker, List<GroupedTrusteeListItem> trustees, String reportFormat, Boolean rtl)
        {
            m_session = session;
            m_parentWorker = parentWorker;
            m_trustees = trustees;
            m_reportFormat = reportFormat;
            m_rtl = rtl;
        }

        public void GenerateReport()
        {
            // We will use this function to format file names
            FormatReportFileName formatReportFileName = (baseName) =>
            {
                // The name is a localized prefix, then the timestamp, then the base name with
                // spaces turned into underscores; a base name of Sales Team adds _Sales_Team.
                // Illegal file-name characters are stripped from the whole result at the end.
                StringBuilder fileName = new StringBuilder();
                fileName.Append(StringTable.GetString("USER_SECURITY_REPORT_FILENAME"));
                fileName.AppendFormat(StringTable.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER"), m_reportTime);
                if (!string.IsNullOrEmpty(baseName))
                    fileName.AppendFormat("_{0}", baseName.Replace(' ', '_'));
                return Util.RemoveIllegalFileNameChar(fileName.ToString());
            };

            ReportListRowFormatter reportListRowFormatter = (columnNames, rowData) =>
            {
                StringBuilder rowString = new StringBuilder();
                // rowData[0] is the section label, which is empty on every row but a section's
                // first, so the heading span appears only there. Both cells are HTML-encoded.
                if (!string.IsNullOrEmpty(rowData[0]))
                    rowString.AppendFormat(@"<span class=""CHClass"">{0}</span><br />", System.Net.WebUtility.HtmlEncode(rowData[0]));
                rowString.AppendFormat(@"<span class=""CDClass"">{0}</span><br />", System.Net.WebUtility.HtmlEncode(rowData[1]));
                rowString.AppendFormat("\n");
                return rowString.ToString();
            };

            var multiReportWriter = new MultiReportWriter(m_session, m_reportFormat,
                   formatReportFileName, reportListRowFormatter, m_parentWorker.GetTempFolder(), m_rtl);

            // i counts the trustees finished so far and feeds the progress percentage; it advances
            // only after a report is fully built.
            var i = 0;
            // The projection is deferred and runs only as the sequence is enumerated, so the token
            // lookups and progress updates happen while RenderReport consumes it. A cancel yields
            // null, which the Where filter drops.
            var allReports = m_trustees
                .Select((trustee) =>
                {
                    if (m_parentWorker.IsCanceled())
                        return null;

                    m_parentWorker.UpdateProgress(Util.GetPercent(i, m_trustees.Count), trustee.DisplayName);

                    // The same SID string is parsed twice: once for the display account and once
                    // for the token lookup.
                    var account = new AccountReference(new System.Security.Principal.SecurityIdentifier(trustee.SID), m_session);
                    var token = AccessTokenHelpers.GetAccessToken(m_session, new System.Security.Principal.SecurityIdentifier(trustee.SID));
                    var reportData = new EntryRightsReport();
                    InitializeUserAccessTokenDatum(m_session, reportData);
                    reportData.reportRows = GenerateUserSecurityReport(token);
                    // Prefers the LDAP friendly name and falls back to the account name when that
                    // is null or empty.
                    string name = account.LdapFriendlyName;
                    if (string.IsNullOrEmpty(name))
                        name = account.AccountName;
                    reportData.reportTitle = string.Format(StringTable.GetString("ACCESS_TOKEN_REPORT_TITLE_FORMATTER"), name);
                    reportData.reportSubtitle = string.Format(StringTable.GetString("USER_RIGHTS_REPORT_SUBTITLE_FORMATTER"), account.ToSecurityIdentifier().ToString());

                    if (m_parentWorker.IsCanceled())
                        return null;
                    ++i;
                    reportData.reportName = name;
                    return reportData;
                })
                .Where((item) => { return item != null; });

            if (!m_parentWorker.IsCanceled())
                multiReportWriter.RenderReport(allReports, () => { return m_parentWorker.IsCanceled(); });


            // Reached only when not canceled, so a canceled run neither finishes the writer nor
            // registers an output file.
            if (!m_parentWorker.IsCanceled())
            {
                m_parentWorker.UpdateProgress(-1, StringTable.GetString("WRITING_FILE"));
                multiReportWriter.FinishReport();
                m_parentWorker.AddOutputFile("My Report", multiReportWriter.ReportPath);
            }
        }

        #endregion

        #region public static methods
        /// <summary>
        /// Sets up the two text columns every access-token report uses, section label then value.
        /// The rows built by GenerateUserSecurityReport follow that order.
        /// </summary>
        public static void InitializeUserAccessTokenDatum(Session session, EntryRightsReport report)
        {
            report.columnNames = new List<string>();
            report.columnIsNumeric = new List<bool>();
            report.columnNames.Add(StringTable.GetString("SECURITY_FEATURE"));
            report.columnIsNumeric.Add(false);
            report.columnNames.Add(StringTable.GetString("VALUE"));
            report.columnIsNumeric.Add(false);
        }
        #endregion
        #region private methods
        /// <summary>
        /// Emits the sections in a fixed order: tags, groups, feature rights, privileges, audit
        /// mask, watermarks. Only the first row of each section carries its heading. For example,
        /// one tag A and groups g1 and g2 give the rows (TAGS, A), a blank row, (GROUPS, g1) and
        /// (empty, g2).
        /// </summary>
        private List<ReportDatum[]> GenerateUserSecurityReport(AccessTokenInfo token)
        {
            var rows = new List<KeyValuePair<string, string>>();
            var isFirstSection = true;
            var lastSectionEmpty = false;
            foreach (var tag in token.Tags)
            {
                rows.Add(new KeyValuePair<string, string>((isFirstSection ? StringTable.GetString("TAGS") : string.Empty), tag.name));
                isFirstSection = false;
                lastSectionEmpty = true;
            }
            // lastSectionEmpty is true once rows have been written since the last separator. An
            // empty section leaves it unchanged, so the separator carries over to the next section
            // that has rows. The result is exactly one blank row between non-empty sections and
            // none before the first or after the last.
            if (lastSectionEmpty && token.Groups.Count > 0)
            {
                rows.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
                lastSectionEmpty = false;
            }
            isFirstSection = true;
            foreach (var group in token.Groups)
            {
                rows.Add(new KeyValuePair<string, string>((isFirstSection ? StringTable.GetString("GROUPS") : string.Empty), group.AccountName));
                isFirstSection = false;
                lastSectionEmpty = true;
            }
            if (lastSectionEmpty && token.FeatureRights.Count > 0)
            {
                rows.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
                lastSectionEmpty = false;
            }
            isFirstSection = true;
            foreach (var featureRight in token.FeatureRights)
            {
                rows.Add(new KeyValuePair<string, string>((isFirstSection ? StringTable.GetString("FEATURE_RIGHTS") : string.Empty), featureRight));
                isFirstSection = false;
                lastSectionEmpty = true;
            }
            if (lastSectionEmpty && token.Privileges.Count > 0)
            {
                rows.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
                lastSectionEmpty = false;
            }
            isFirstSection = true;
            foreach (var priv in token.Privileges)
            {
                rows.Add(new KeyValuePair<string, string>((isFirstSection ? StringTable.GetString("PRIVILEGES") : string.Empty), priv));
                isFirstSection = false;
                lastSectionEmpty = true;
            }
            if (lastSectionEmpty && token.AuditMask.Count > 0)
            {
                rows.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
                lastSectionEmpty = false;
            }
            isFirstSection = true;
            foreach (var audEv in token.AuditMask)
            {
                rows.Add(new KeyValuePair<string, string>((isFirstSection ? StringTable.GetString("AUDIT_MASK") : string.Empty), audEv));
                isFirstSection = false;
                lastSectionEmpty = true;
            }
            if (lastSectionEmpty && token.Watermarks.Count > 0)
            {
                rows.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
                lastSectionEmpty = false;
            }
            isFirstSection = true;
            foreach (var wm in token.Watermarks)
            {
                rows.Add(new KeyValuePair<string, string>((isFirstSection ? StringTable.GetString("WATERMARKS") : string.Empty), wm));
                isFirstSection = false;
            }

            // Both datum fields get the same string, since every value in this report is text.
            var allRowDatum = new List<ReportDatum[]>();
            foreach (var kvp in rows)
            {
                var reportColumnData = new ReportDatum[2];
                reportColumnData[0] = new ReportDatum() { strVal = kvp.Key, rawVal = kvp.Key };
                reportColumnData[1] = new ReportDatum() { strVal = kvp.Value, rawVal = kvp.Value };
                allRowDatum.Add(reportColumnData);
            }

            return allRowDatum;
        }
        #endregion
    }

    /// <summary>
    /// Static text helpers for entry rights reports, drawing every label from StringTable.
    /// </summary>
    internal class EffectiveRightsHelpers
    {
        /// <summary>
        /// Bit tested in an entry's flags to tell a record folder from a plain folder.
        /// </summary>
        private const int RecordFolderFlag = 64;

        /// <summary>
        /// An empty or whitespace entry name is shown with the ROOT_FOLDER label. Group names, when
        /// any are given, are joined with commas into a title addendum. The subtitle carries the
        /// entry id and path.
        /// </summary>
        public static void SetReportTitlesFromEntry(EntryRightsReport reportData, EntryInfo entry, IEnumerable<string> groupNames)
        {
            var entryName = string.IsNullOrWhiteSpace(entry.Name) ? StringTable.GetString("ROOT_FOLDER") : entry.Name;
            reportData.reportTitle = string.Format(StringTable.GetString("ENTRY_RIGHTS_REPORT_TITLE_FORMATTER"), entryName);
            if (groupNames != null && groupNames.Count() > 0)
                reportData.reportTitle += string.Format(StringTable.GetString("ENTRY_RIGHTS_REPORT_TITLE_ADDENDUM_FORMATTER"), string.Join(", ", groupNames));
            reportData.reportSubtitle = string.Format(StringTable.GetString("ENTRY_RIGHTS_REPORT_SUBTITLE_FORMATTER"), entry.Id.ToString(), entry.Path);
        }

        /// <summary>
        /// Maps an entry type to a StringTable key and returns its text. For folders the flags
        /// decide: flags 65 include bit 64 and give RECORD_FOLDER, while flags 1 give
        /// ENTRY_TYPE_FOLDER. Types not listed leave the key empty.
        /// </summary>
        public static string GetRawEntryType(EntryType entryType, int flags)
        {
            string stringTableId = string.Empty;
            switch (entryType)
            {
                case EntryType.Document:
                    stringTableId = "ENTRY_TYPE_DOCUMENT";
                    break;
                case EntryType.Shortcut:
                    stringTableId = "ENTRY_TYPE_SHORTCUT";
                    break;
                case EntryType.Folder:
                    // Folders can be either Record Folders (RMA enabled) or Folders.
                    if ((flags & RecordFolderFlag) != 0)
                        stringTableId = "RECORD_FOLDER";
                    else
                        stringTableId = "ENTRY_TYPE_FOLDER";
                    break;
                case EntryType.RecordSeries:
                    stringTableId = "RECORD_SERIES";
                    break;
                default:
                    break;
            }
            return StringTable.GetString(stringTableId);
        }

    }
}
