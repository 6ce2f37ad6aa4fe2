using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.Util;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>The rows of the security reports (entry rights audit, user effective rights, access token): the rest of Listings.</summary>
    public partial class Listings
    {
        /// <summary>Called after each trustee of an entry rights audit; setting cancel stops the report.</summary>
        public delegate void TrusteeProcessedDelegate(object pContext, int trusteesProcessed, ref bool cancel, string errorMessage);

        /// <summary>Called after each folder of a user effective rights crawl; setting cancel stops the crawl.</summary>
        public delegate void FolderCrawledDelegate(object pContext, int foldersProcessed, string currentFolderPath, ref bool cancel, string errorMessage);

        /// <summary>Fills a report's rows (text and raw values) from the rows to print, in their order.</summary>
        public static void ConvertEntryListingDatumToPrint(List<ListingDatumToPrint[]> rows, ListingDatum datum)
        {
            datum.result = rows.Select(row => row.Select(cell => cell.strVal).ToArray()).ToArray();
            datum.rawResult = rows.Select(row => row.Select(cell => cell.rawVal).ToArray()).ToArray();
            datum.start = 0;
            datum.count = datum.total = datum.result.Length;
        }

        /// <summary>The columns of an entry rights audit: the trustee, the groups it was chosen through, then one per right.</summary>
        public static void InitializeEntryRightsAuditDatum(WARepository repo, List<EntryRights> includedRights, List<IntegrationAccessRight> integrationRights,
            EntryRightsAuditDatum datum, GenerateReportListingType listingType)
        {
            InitializeRightsDatum(datum, new[] { StringTable.GetString("TRUSTEE_NAME"), StringTable.GetString("GROUPS") }, includedRights, integrationRights);
        }

        /// <summary>The columns of a user effective rights report: the path of the folder, then one per right.</summary>
        public static void InitializeUserEffectiveRightsDatum(WARepository repo, List<EntryRights> includedRights, List<IntegrationAccessRight> integrationRights,
            EntryRightsAuditDatum datum, GenerateReportListingType listingType)
        {
            InitializeRightsDatum(datum, new[] { StringTable.GetString("PATH") }, includedRights, integrationRights);
        }

        private static void InitializeRightsDatum(EntryRightsAuditDatum datum, string[] leading, List<EntryRights> includedRights, List<IntegrationAccessRight> integrationRights)
        {
            datum.columnNames = leading.Concat(includedRights.Select(AccessRightsHelpers.GetEntryAccessRightDisplayName))
                .Concat(integrationRights.Select(r => AccessRightsHelpers.GetIntegrationAccessRightDisplayName(r.EnumVal))).ToArray();
            datum.isNumeric = new bool[datum.columnNames.Length];
            datum.isField = new bool[datum.columnNames.Length];
            datum.result = new string[0][];
        }

        /// <summary>One row per trustee: the rights the trustee has on the entry.</summary>
        public static void GetEntryRightsAuditToPrint(WARepository repo, EntryRightsAuditDatum datum, int entryId, List<EntryRights> includedRights,
            List<IntegrationAccessRight> integrationRights, List<GroupedTrusteeListItem> trustees, TrusteeProcessedDelegate trusteeProcessed, object context)
        {
            EntryInfo entry = repo.OpenEntries.GetEntry(entryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            var rows = new List<ListingDatumToPrint[]>();
            int processed = 0;
            foreach (GroupedTrusteeListItem trustee in trustees)
            {
                string error = null;
                try
                {
                    var account = new AccountReference(new SecurityIdentifier(trustee.SID), entry.Session);
                    string groups = string.Join(", ", trustee.Groups.Select(g => g.DisplayName));
                    rows.Add(new[] { Cell(trustee.DisplayName), Cell(groups) }
                        .Concat(RightsCells(repo, entry, trustee.SID, entry.GetEffectiveRights(account), includedRights, integrationRights)).ToArray());
                }
                catch (Exception ex)
                {
                    error = trustee.DisplayName + ": " + ex.Message;
                }
                bool cancel = false;
                trusteeProcessed?.Invoke(context, ++processed, ref cancel, error);
                if (cancel)
                {
                    break;
                }
            }
            ConvertEntryListingDatumToPrint(rows, datum);
        }

        /// <summary>One row per folder (the entry, and with includeSubfolders every folder below it): the rights the trustee has on it.</summary>
        public static void GetUserEffectiveRightsToPrint(WARepository repo, EntryRightsAuditDatum datum, int entryId, List<EntryRights> includedRights,
            List<IntegrationAccessRight> integrationRights, LFSecurityIdentifier trusteeSid, bool includeSubfolders, FolderCrawledDelegate folderCrawled, object context)
        {
            var account = new AccountReference(new SecurityIdentifier(trusteeSid.ToString()), repo.Session);
            var rows = new List<ListingDatumToPrint[]>();
            var pending = new Queue<int>();
            pending.Enqueue(entryId);
            int processed = 0;
            while (pending.Count > 0)
            {
                EntryInfo entry = Entry.GetEntryInfo(pending.Dequeue(), repo.Session);
                string error = null;
                try
                {
                    string path = entry.Id == 1 ? "\\" : entry.Path;
                    rows.Add(new[] { Cell(path) }.Concat(RightsCells(repo, entry, trusteeSid.ToString(), entry.GetEffectiveRights(account), includedRights, integrationRights)).ToArray());
                    if (includeSubfolders && entry is FolderInfo folder)
                    {
                        var settings = new EntryListingSettings();
                        settings.AddColumn(SystemColumn.Id);
                        settings.AddColumn(SystemColumn.EntryType);
                        using (FolderListing listing = folder.OpenFolderListing(settings))
                        {
                            foreach (EntryListingRow row in listing)
                            {
                                if ((EntryType)row[SystemColumn.EntryType] == EntryType.Folder)
                                {
                                    pending.Enqueue((int)row[SystemColumn.Id]);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    error = entry.Path + ": " + ex.Message;
                }
                bool cancel = false;
                folderCrawled?.Invoke(context, ++processed, entry.Path, ref cancel, error);
                if (cancel)
                {
                    break;
                }
            }
            ConvertEntryListingDatumToPrint(rows, datum);
        }

        private static ListingDatumToPrint Cell(string text)
        {
            return new ListingDatumToPrint { strVal = text, rawVal = text };
        }

        /// <summary>YES or NO per right; the discussions rights come from the discussions service, blank when it is not configured.</summary>
        private static IEnumerable<ListingDatumToPrint> RightsCells(WARepository repo, EntryInfo entry, string sid, EntryRights rights,
            List<EntryRights> includedRights, List<IntegrationAccessRight> integrationRights)
        {
            foreach (EntryRights right in includedRights)
            {
                yield return Cell(StringTable.GetString((rights & right) == right ? "YES" : "NO"));
            }
            List<int> discussions = null;
            ISocialBPMID sbid = integrationRights.Count > 0 ? SocialBPMAPIHelper.GetSocialBpmId(repo.Name) : null;
            if (sbid != null)
            {
                discussions = AccessRightsHelpers.GetDiscussionsEffectiveReadCreateEdit(repo, entry, sid, new SocialBPMAPIHelper(sbid));
            }
            var order = new[] { (int)DiscussionsRights.DiscussionRead, (int)DiscussionsRights.DiscussionCreate, (int)DiscussionsRights.DiscussionEdit };
            foreach (IntegrationAccessRight right in integrationRights)
            {
                int index = Array.IndexOf(order, right.EnumVal);
                yield return Cell(discussions == null || discussions.Count != 3 || index < 0 ? string.Empty : StringTable.GetString(discussions[index] == 1 ? "YES" : "NO"));
            }
        }
    }
}
