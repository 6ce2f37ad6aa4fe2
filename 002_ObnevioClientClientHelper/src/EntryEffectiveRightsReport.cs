/*
 * Builds an effective-rights report: one table per requested entry, with a row for each trustee
 * and a column for each chosen right. All tables are then rendered together into one file through
 * MultiReportWriter. Shortcut entries are resolved to their targets before titles and rights are
 * taken. Effective rights for all trustees of an entry come from a single batch call. Cancellation
 * is polled through the parent worker between entries, after each trustee row and during
 * rendering; a canceled run never finishes the file or registers it as output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text;
using Obnevio.RepositoryAccess;
using Obnevio.DocumentServices;
using System.Data;

namespace Obnevio.Client.ClientHelper
{
    class EntryEffectiveRightsReport
    {
        Session m_session;
        GenerateReportHelper m_parentWorker;
        List<GroupedTrusteeListItem> m_trustees;
        List<EntryRights> m_includedRights;
        string m_reportFormat;
        bool m_rtl;
        List<int> m_entryIds;
        List<string> m_groupNames;
        /// <summary>
        /// Taken once at construction, so every file name produced by the naming callback shares
        /// the same timestamp.
        /// </summary>
        DateTime m_reportTime = DateTime.Now;

        public EntryEffectiveRightsReport(Session session, GenerateReportHelper parentWorker, List<GroupedTrusteeListItem> trustees, List<EntryRights> includedRights,
            string reportFormat, bool rtl, List<int> entryIds, List<string> groupNames)
        {
            m_session = session;
            m_parentWorker = parentWorker;
            m_trustees = trustees;
            m_includedRights = includedRights;
            m_reportFormat = reportFormat;
            m_rtl = rtl;
            m_entryIds = entryIds;
            m_groupNames = groupNames;
        }

        public void GenerateReport()
        {
            // A name is the localized report prefix plus the timestamp, then, when a base name is
            // given, "_" and that name with spaces turned into underscores; illegal file-name
            // characters are stripped last.
            FormatReportFileName getReportFileName = new FormatReportFileName((string baseName) =>
            {
                StringBuilder reportNameBuilder = new StringBuilder();
                reportNameBuilder.Append(StringTable.GetString("ENTRY_RIGHTS_REPORT_FILENAME"));
                reportNameBuilder.AppendFormat(StringTable.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER"), m_reportTime);
                if (!string.IsNullOrEmpty(baseName))
                {
                    reportNameBuilder.AppendFormat("_{0}", baseName.Replace(' ', '_'));
                }
                return Util.RemoveIllegalFileNameChar(reportNameBuilder.ToString());
            });

            MultiReportWriter reportWriter = new MultiReportWriter(m_session, m_reportFormat, getReportFileName, null, m_parentWorker.GetTempFolder(), m_rtl);


            // Adapts the parent worker's cancel flag to the ref-bool callback that
            // GetEffectiveRightsRowData calls after each row.
            GetEffectiveRightsRowDataDelegate progressObj = (ref bool cancel) =>
            {
                if (m_parentWorker.IsCanceled())
                {
                    cancel = true;
                }
            };
            List<EntryRightsReport> reports = new List<EntryRightsReport>();
            int entriesCounter = 0;
            // Each entry takes two progress steps, before and after its rows, mapped onto 20–99.
            // With 5 entries there are 10 steps: entry i=2 shows 20+32=52, then 20+40=60 after its
            // rows. The Max with 1 avoids dividing by zero when there are no entries.
            int nProgressSteps = Math.Max(m_entryIds.Count * 2, 1);
            for (int i = 0; i < m_entryIds.Count; i++)
            {
                if (m_parentWorker.IsCanceled())
                {
                    break;
                }
                int entryId = m_entryIds[i];

                EntryInfo currentEntry = Entry.GetEntryInfo(entryId, m_session);
                if (currentEntry.EntryType == EntryType.Shortcut)
                {
                    currentEntry = Entry.GetEntryInfo((currentEntry as ShortcutInfo).TargetId, m_session);
                }

                entriesCounter = i * 2;
                int nProgress = (20 + Math.Min((int)(entriesCounter * 80.0 / nProgressSteps), 79));
                m_parentWorker.UpdateProgress(nProgress, String.Format(StringTable.GetString("CALCULATING_REPORT_X_OF_Y_FORMATTER"), i + 1, m_entryIds.Count));

                List<bool> columnIsNumeric = new List<bool>();
                List<string> columnNames = null;
                InitializeEntryRightsAuditDatum(m_session, m_includedRights, ref columnNames, ref columnIsNumeric, m_reportFormat);

                EntryRightsReport rightsReport = new EntryRightsReport();
                rightsReport.columnNames = columnNames;

                // Returns null when canceled mid-entry, and the cancel check below breaks out
                // before that null report is added.
                rightsReport.reportRows = GetEffectiveRightsRowData(m_session, entryId, m_includedRights, m_trustees, progressObj);

                EffectiveRightsHelpers.SetReportTitlesFromEntry(rightsReport, currentEntry, m_groupNames);

                entriesCounter++;
                nProgress = (20 + Math.Min((int)(entriesCounter * 80.0 / nProgressSteps), 79));
                m_parentWorker.UpdateProgress(nProgress, StringTable.GetString("WRITING_FILE"));
                if (m_parentWorker.IsCanceled())
                {
                    break;
                }

                // An entry with a blank name, such as the root folder, gets the localized
                // root-folder label as its report name.
                string reportName = String.IsNullOrWhiteSpace(currentEntry.Name) ? StringTable.GetString("ROOT_FOLDER") : currentEntry.Name;
                rightsReport.reportName = reportName;

                reports.Add(rightsReport);
            }//for m_entryIds

            // Runs even after a cancel broke the loop, with the reports gathered so far, but the
            // callback lets the writer stop early.
            reportWriter.RenderReport(reports, () =>
            {
                return m_parentWorker.IsCanceled();
            });

            if (!m_parentWorker.IsCanceled())
            {
                m_parentWorker.UpdateProgress(-1, StringTable.GetString("WRITING_FILE"));
                reportWriter.FinishReport();
                m_parentWorker.AddOutputFile("My Report", reportWriter.ReportPath);
            }
        }

        /// <summary>
        /// Column order must match the rows built by ProcessEffectiveRightsRow: trustee name,
        /// trustee type, then one column per right in list order. The "table" format uses right
        /// abbreviations and any other format uses full display names.
        /// </summary>
        public static void InitializeEntryRightsAuditDatum(Session session,
                            List<EntryRights> rightsColumns,
                            ref List<string> columnNames,
                            ref List<bool> columnIsNumeric,
                            string reportFormat)
        {
            columnNames = new List<string>();
            columnNames.Add(StringTable.GetString("TRUSTEE_NAME"));
            columnNames.Add(StringTable.GetString("TRUSTEE_TYPE"));
            foreach (EntryRights right in rightsColumns)
            {
                string rightName = reportFormat == "table" ?
                    SecurityReportManager.GetEntryAccessRightAbbreviation(right) :
                    SecurityReportManager.GetEntryAccessRightDisplayName(right);
                columnNames.Add(rightName);
                columnIsNumeric.Add(false);
            }
        }

        public static List<ReportDatum[]> GetEffectiveRightsRowData(Session session, int entryId,
            List<EntryRights> rights, List<GroupedTrusteeListItem> trustees, GetEffectiveRightsRowDataDelegate progressObj)
        {
            List<ReportDatum[]> reportRows = new List<ReportDatum[]>();

            EntryInfo entry = Entry.GetEntryInfo(entryId, session);
            if (entry.EntryType == EntryType.Shortcut)
            {
                entryId = (entry as ShortcutInfo).TargetId;
                entry = Entry.GetEntryInfo(entryId, session);
            }

            bool cancel = false;

            // Adding a trustee whose SID is already present throws ArgumentException outside the
            // per-trustee try, so the whole call fails.
            var sidToAccount = new Dictionary<string, AccountReference>();
            foreach (TrusteeListItem tr in trustees)
            {
                sidToAccount.Add(tr.SID, new AccountReference(new SecurityIdentifier(tr.SID), session));
            }
            // One batch lookup covers the single entry and every trustee account; its result is
            // indexed by entry ID and then by account.
            var entryRightsPerEntry = Entry.BatchGetEffectiveRights(new List<int>() { entryId }, sidToAccount.Values.ToList(), session);

            // Rows come out sorted by trustee display name. Any trustee whose rights cannot be
            // looked up or processed is skipped, not reported.
            foreach (var tr in trustees.OrderBy(tr => tr.DisplayName))
            {
                try
                {
                    var allowedRights = (EntryRights)entryRightsPerEntry[entryId][sidToAccount[tr.SID]];
                    var reportRow = ProcessEffectiveRightsRow(rights, tr, allowedRights);
                    reportRows.Add(reportRow);

                    progressObj(ref cancel);
                    if (cancel)
                    {
                        // Cancel discards every row built so far and returns null instead of a
                        // partial list.
                        return null;
                    }
                }
                catch (Exception)
                {
                    //Not an acceptable trustee -- unknown or deleted
                }
            }

            return reportRows;
        }

        /// <summary>
        /// Builds one row of rights.Count + 2 cells; every cell keeps a raw value for sorting or
        /// export and a localized display string.
        /// </summary>
        private static ReportDatum[] ProcessEffectiveRightsRow(List<EntryRights> rights, GroupedTrusteeListItem trustee, EntryRights effectiveRights)
        {
            int numColumns = rights.Count + 2;
            ReportDatum[] row = new ReportDatum[numColumns];

            string trusteeName = trustee.DisplayName;
            // Group names are sorted, so duplicates are adjacent and comparing with the last name
            // added removes them. For example, groups B, A, B turn "Ann" into "Ann [A, B]".
            if (trustee.Groups.Count > 0)
            {
                StringBuilder builder = new StringBuilder(trusteeName);
                builder.Append(" [");
                string last = null;
                foreach (var group in trustee.Groups.OrderBy(tr => tr.DisplayName).Select(tr => tr.DisplayName))
                {
                    if (group != last)
                    {
                        if (last != null)
                        {
                            builder.Append(", ");
                        }
                        last = group;
                        builder.Append(group);
                    }
                }
                builder.Append("]");
                trusteeName = builder.ToString();
            }

            row[0] = new ReportDatum()
            {
                rawVal = trusteeName,
                strVal = trusteeName
            };

            row[1] = new ReportDatum()
            {
                rawVal = trustee.TrusteeType,
                strVal = GetTrusteeTypeString(trustee)
            };

            for (int i = 2; i < numColumns; i++)
            {
                EntryRights right = rights[i - 2];
                // The trustee must hold every bit of the column's right, so a combined right such
                // as 0b0110 against effective rights 0b0100 shows "---".
                bool hasRight = (effectiveRights & right) == right;

                row[i] = new ReportDatum()
                {
                    rawVal = hasRight,
                    strVal = StringTable.GetString(hasRight ? "YES" : "---")
                };
            }

            return row;
        }

        /// <summary>
        /// Unrecognized trustee types fall through to the localized "UNKNOWN" label.
        /// </summary>
        private static string GetTrusteeTypeString(TrusteeListItem trustee)
        {
            switch (trustee.TrusteeType)
            {
                case TrusteeType.Group:
                    return StringTable.GetString("REPOSITORY_GROUP");
                case TrusteeType.User:
                    return StringTable.GetString("REPOSITORY_USER");
                case TrusteeType.WindowsAccount:
                case TrusteeType.LdapAccount:
                    // Directory and Obnevio accounts may be users or groups, so IsUser selects
                    // the label.
                    return StringTable.GetString(trustee.IsUser ? "DIRECTORY_USER" : "DIRECTORY_GROUP");
                case TrusteeType.LfdsAccount:
                    return StringTable.GetString(trustee.IsUser ? "OBNEVIO_USER" : "OBNEVIO_GROUP");
                default:
                    return StringTable.GetString("UNKNOWN");
            }
        }

        /// <summary>
        /// A handler sets cancel to true to make GetEffectiveRightsRowData stop after the current
        /// row and return null.
        /// </summary>
        public delegate void GetEffectiveRightsRowDataDelegate(ref bool cancel);
    }
}
