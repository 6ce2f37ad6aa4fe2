/*
 * Starts security reports (entry rights audit, user effective rights and access token reports) and
 * looks up a trustee's access token. Each report method resolves the session's repository and
 * fills a SecurityReportOptions with the listing type, HTML row and cell templates, the chosen
 * rights columns and an export delimiter. It then records the listing type in the user's settings,
 * hands the options to ExportServiceManager and returns the started report's identifier as a
 * string. Every method runs errors through ErrorHandler.Standardize before rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using LfPortable.Security.Principal;
using UserSettings = Obnevio.WebAccess.Common.UserSettings;

namespace WebAccessServices.HttpHandlers
{

    public class SecurityReportService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, Contracts.WebAccess.ISecurityReportService
    {
        [WAWebMethod]
        public string RunEntryRightsAuditReport(string repoName, GenerateReportListingType listingType, int[] ids, string searchHandle, string subview,
                                                TrusteeListItem[] trustees, string[] columnCodes)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "RunEntryRightsAuditReport");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                SecurityReportOptions options = new SecurityReportOptions();

                // A first id equal to a SpecialEntry value stands for a whole virtual listing, and
                // the entire array is replaced by the ids that listing holds. For example, an
                // array starting with SpecialEntry.StarredEntries becomes the user's starred entry
                // ids. Any other first value leaves the array as passed, and null or empty arrays
                // are stored unchanged.
                if(ids != null && ids.Length > 0)
                {
                    if(ids[0] == (int)SpecialEntry.StarredEntries)
                    {
                        ids = StarredEntryService.GetStarredEntryIdsHelper(WASession, repoName);
                    }
                    else if(ids[0] == (int)SpecialEntry.RecentlyLockedDocs)
                    {
                        ids = Listings.GetDocsInUseHelper(repo, true, false).docList.Select(row => row.id).ToArray();
                    }
                    else if(ids[0] == (int)SpecialEntry.RecentEntries)
                    {
                        ids = RecentEntries.GetRecentDocIdsHelper(repo);
                    }
                    else if(ids[0] == (int)SpecialEntry.SearchWindow)
                    {
                        // searchHandle and subview are read only in the SearchWindow and
                        // RecordsView cases respectively.
                        ids = Listings.GetSearchResultIdsHelper(repo, searchHandle);
                    }
                    else if(ids[0] == (int)SpecialEntry.RecordsView)
                    {
                        ids = Listings.GetRecordsViewIdsHelper(repo, subview);
                    }
                }

                options.m_ids = ids;
                options.m_listingType = listingType;
                if(trustees != null)
                {
                    // Each trustee is wrapped in a GroupedTrusteeListItem. With null trustees,
                    // m_trustees is not assigned here.
                    options.m_trustees = trustees.Select(tr => new GroupedTrusteeListItem(tr)).ToList();
                }

                // Only the listed entries themselves are audited, whereas the user rights report
                // sets this to true.
                options.m_includeSubfolders = false;
                StringTable.GetString("DEFAULT_PRINTABLE_LIST_FILENAME");
                // In the row template {0} takes a column name and {1} its value. In the cell
                // template {1} sits in attribute position and {0} is the cell content.
                options.m_listingRowFormatter = "<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n";
                options.m_tableCellFormatter = "<td {1}>{0}</td>";

                options.m_includedRights = new List<EntryRights>();
                options.m_integrationRights = new List<IntegrationAccessRight>();

                // Each column code is tried first as an entry right abbreviation, where a result
                // above zero counts as a match, and then as an integration right, where non-null
                // counts. A code matching neither is dropped. A null columnCodes array throws here
                // and is handled by the catch.
                foreach(string code in columnCodes)
                {
                    EntryRights right = AccessRightsHelpers.LookupEntryAccessRightAbbreviation(code);
                    if(right > 0)
                    {
                        options.m_includedRights.Add(right);
                    }
                    else
                    {
                        IntegrationAccessRight intRight = AccessRightsHelpers.LookupIntegrationAccessRightAbbreviation(code);
                        if(intRight != null)
                        {
                            options.m_integrationRights.Add(intRight);
                        }
                    }
                }

                UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);

                // A stored delimiter setting of "9" selects a tab separator, and any other value
                // gives a comma.
                options.m_sepChar = (settings["[Settings]ListExportDelimiter"] != "9" ? "," : "\t");
                // The chosen listing type is written to the user's settings and saved with Update.
                settings.ReportListingType = options.m_listingType;
                settings.Update();

                // The report is started under the caller's session id, and only the identifier
                // returned by the export manager is sent back, not the report content.
                return ExportServiceManager.Instance.StartEntryRightsAuditReport(repo, context.Session.SessionID, options).ToString();
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public string RunUserRightsReport(string repoName, GenerateReportListingType listingType, int[] ids, TrusteeListItem[] trustees, string[] columnCodes)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "RunUserRightsReport");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                SecurityReportOptions options = new SecurityReportOptions();

                // Unlike the audit report, the ids are passed through without special-listing
                // expansion and subfolders are included. Trustees go straight to the export call
                // rather than into the options.
                options.m_ids = ids;
                options.m_listingType = listingType;
                options.m_includeSubfolders = true;
                StringTable.GetString("DEFAULT_PRINTABLE_LIST_FILENAME");
                options.m_listingRowFormatter = "<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n";
                options.m_tableCellFormatter = "<td {1}>{0}</td>";

                options.m_includedRights = new List<EntryRights>();
                options.m_integrationRights = new List<IntegrationAccessRight>();

                foreach(string code in columnCodes)
                {
                    EntryRights right = AccessRightsHelpers.LookupEntryAccessRightAbbreviation(code);
                    if(right > 0)
                    {
                        options.m_includedRights.Add(right);
                    }
                    else
                    {
                        IntegrationAccessRight intRight = AccessRightsHelpers.LookupIntegrationAccessRightAbbreviation(code);
                        if(intRight != null)
                        {
                            options.m_integrationRights.Add(intRight);
                        }
                    }
                }

                UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                                
                options.m_sepChar = (settings["[Settings]ListExportDelimiter"] != "9" ? "," : "\t");
                settings.ReportListingType = options.m_listingType;
                settings.Update();                
                return ExportServiceManager.Instance.StartUserEffectiveRightsReport(repo, context.Session.SessionID, trustees, options).ToString();
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public WAAccessToken GetTrusteeAccessToken(string repoName, TrusteeListItem trustee)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetTrusteeAccessToken");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // An empty or missing SID is passed on as a null identifier. A null trustee throws
                // here and is standardized by the catch.
                return AccessTokenHelpers.GetAccessToken(repo, string.IsNullOrEmpty(trustee.SID) ? null : new LFSecurityIdentifier(trustee.SID));
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public string RunAccessTokenReport(string repoName, GenerateReportListingType listingType, TrusteeListItem[] trustees)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "RunAccessTokenReport");
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                SecurityReportOptions options = new SecurityReportOptions();
                
                // This report carries no entry ids or rights columns, only trustees, templates and
                // the delimiter.
                options.m_listingType = listingType;
                if(trustees != null)
                {
                    options.m_trustees = trustees.Select(tr => new GroupedTrusteeListItem(tr)).ToList();
                }
                StringTable.GetString("DEFAULT_PRINTABLE_LIST_FILENAME");
                options.m_listingRowFormatter = "<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n";
                // In this custom row layout, data[0] becomes a heading span only when it is
                // non-empty, and data[1] is always written as a detail span. For example, data
                // {"", "Everyone"} yields just the CDClass span and a newline. columnNames is not
                // read, and data must hold at least two items.
                options.m_listingRowFormatFunc = (string[] columnNames, string[] data) =>
                {
                    StringBuilder retVal = new StringBuilder();

                    if(!string.IsNullOrEmpty(data[0]))
                    {
                        retVal.AppendFormat("<span class=\"CHClass\">{0}</span><br />", data[0]);
                    }
                    retVal.AppendFormat("<span class=\"CDClass\">{0}</span><br />", data[1]);
                    retVal.AppendFormat("\n");

                    return retVal.ToString();
                };

                options.m_tableCellFormatter = "<td {1}>{0}</td>";
                UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                options.m_sepChar = (settings["[Settings]ListExportDelimiter"] != "9" ? "," : "\t");
                settings.ReportListingType = options.m_listingType;
                settings.Update();
                // The trustees reach the report twice: grouped in options.m_trustees and as given
                // in this call.
                return ExportServiceManager.Instance.StartAccessTokenReport(repo, context.Session.SessionID, trustees, options).ToString();
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
    }
}
