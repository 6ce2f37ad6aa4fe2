/*
 * Starts a report export, or picks up one already started, and gives the dialog a token to follow
 * it. Without a "token" query value, it builds ExportReportOptions from the query string, logs on
 * automatically if needed, and saves user preferences. It then checks export rights, parses the
 * requested columns, and asks ExportServiceManager to start the export, which returns the token.
 * With a token, it only updates the saved listing type. Failures are caught and placed in
 * errorMessage rather than thrown, so the dialog always renders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for GenerateReportDialog.
    /// </summary>
    public class GenerateReportDialog : AngularDialog
    {
        protected System.Web.UI.WebControls.Label lblMsg;

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad runs outside the try block, so an exception from it propagates, unlike
            // failures in the report setup below.
            base.OnLoad(e);

            var dialogData = new DialogData();
            try
            {
                Token preGenerateReportToken = Token.TryParse(Request["token"]);
                string repoName = Request["r"];
                // Values are HTML-decoded and non-breaking spaces turned into normal spaces, so
                // "My&nbsp;Repo" becomes "My Repo". The same decoding is applied to the search and
                // sort strings below.
                repoName = string.IsNullOrEmpty(repoName) ? string.Empty : HttpUtility.HtmlDecode(repoName).Replace('\u00A0', ' ');

                if (preGenerateReportToken == null)
                {
                    ExportReportOptions reportOptions = new ExportReportOptions();
                    reportOptions.m_sortIsAsc = false;
                    
                    // If "t" is missing or not a valid name, TryParse leaves m_listingType at the
                    // enum's default value.
                    Enum.TryParse(Request["t"], out reportOptions.m_listingType);
                    // "p" must be an integer. A missing or non-numeric value throws, and the outer
                    // catch turns that into errorMessage.
                    reportOptions.m_parentFolderId = Int32.Parse(Request["p"]);
                    // "12,15,20" becomes [12, 15, 20], and an absent or empty value gives an empty
                    // array.
                    reportOptions.m_ids = string.IsNullOrEmpty(Request["ids"]) ? new int[0] : Request["ids"].Split(',').Select(s => Int32.Parse(s)).ToArray();
                    reportOptions.m_searchHandle = Request["handle"];
                    reportOptions.m_searchString = Request["search"];
                    reportOptions.m_sortColumn = Request["sortcol"];
                    reportOptions.m_listingFilter = Request["listingFilter"];
                    reportOptions.m_includeSubfolders = StringUtil.GetBooleanValue(Request["subfolders"], false);
                    int sortAsc = 0;
                    // "1" or any non-zero integer sorts ascending. "0", a missing value, or a
                    // non-number leaves sortAsc at 0, which sorts descending.
                    Int32.TryParse(Request["sortasc"], out sortAsc);
                    reportOptions.m_sortIsAsc = sortAsc != 0;
                    reportOptions.m_subview = Listings.ParseRecordsSubview(Request["subview"]);

                    // decode strings
                    reportOptions.m_searchHandle = string.IsNullOrEmpty(reportOptions.m_searchHandle) ? string.Empty : HttpUtility.HtmlDecode(reportOptions.m_searchHandle).Replace('\u00A0', ' ');
                    reportOptions.m_searchString = string.IsNullOrEmpty(reportOptions.m_searchString) ? string.Empty : HttpUtility.HtmlDecode(reportOptions.m_searchString).Replace('\u00A0', ' ');
                    reportOptions.m_sortColumn = string.IsNullOrEmpty(reportOptions.m_sortColumn) ? string.Empty : HttpUtility.HtmlDecode(reportOptions.m_sortColumn).Replace('\u00A0', ' ');
                    reportOptions.m_listingFilter = string.IsNullOrEmpty(reportOptions.m_listingFilter) ? string.Empty : HttpUtility.HtmlDecode(reportOptions.m_listingFilter).Replace('\u00A0', ' ');

                    string repoNameDefaultText = StringTable.GetString("DEFAULT_PRINTABLE_LIST_FILENAME");
                    // In the cell formatter {1} lands inside the opening td tag and {0} becomes
                    // its content. The row formatter puts {0} in the first span and {1} in the
                    // second.
                    reportOptions.m_listingRowFormatter = "<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n";
                    reportOptions.m_tableCellFormatter = "<td {1}>{0}</td>";

                    string columns = Request["columns"];
                    if (!ConnectionManager.IsLoggedIn(repoName, Session))
                    {
                        ConnectionManager.GetConnectionManager(Session).AutoLogon(repoName, Context, false);
                    }
                    Response.Clear();
                    var repo = ConnectionManager.GetRepositoryHelper(Session, repoName);
                    var usettings = repo.SettingsCache.GetUserSettings(repo, true);
                    // A stored delimiter setting of exactly "9" selects a tab separator; any other
                    // value, including a missing one, selects a comma.
                    reportOptions.m_sepChar = (usettings["[Settings]ListExportDelimiter"] == "9") ? "\t" : ",";

                    // More than one id forces a single listing, and no ids falls back to the
                    // parent folder alone. A single id above 1 is opened, and a single listing is
                    // used only if it is a document. For example, ids [7] where 7 is a document
                    // sets m_useSingleListing to true, while ids [1] leaves it unchanged.
                    if (reportOptions.m_ids.Length > 1)
                    {
                        reportOptions.m_useSingleListing = true;
                    }
                    else if (reportOptions.m_ids.Length == 0)
                    {
                        reportOptions.m_ids = new int[] { reportOptions.m_parentFolderId };
                    }
                    else
                    {
                        if (reportOptions.m_ids[0] > 1)
                        {
                            var entry = repo.OpenEntries.GetEntry(reportOptions.m_ids[0], OpenOption.Current);
                            reportOptions.m_useSingleListing = entry.EntryType == EntryType.Document;
                        }
                    }
                    // The subfolder preference is saved only when "subfolders" was actually sent,
                    // so an absent value keeps the user's stored choice.
                    if (!string.IsNullOrEmpty(Request["subfolders"]))
                    {
                        usettings["[Options]ListExportIncludeSubfolders"] = reportOptions.m_includeSubfolders ? "1" : "0";
                    }

                    usettings.ReportListingType = reportOptions.m_listingType;
                    usettings.Update();

                    // HTML listings, CSV listings and print preview all require export rights on
                    // every id, and otherwise throw a localized error that ends up in
                    // errorMessage. Other listing types are not checked here.
                    switch (reportOptions.m_listingType)
                    {
                        case GenerateReportListingType.ListingHTML:
                        case GenerateReportListingType.ListingCSV:
                            if (!SecurityUtil.CalculateAllowExport(repo, reportOptions.m_ids.Select(id => id.ToString()).ToArray()))
                            {
                                throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
                            }
                            break;
                        case GenerateReportListingType.PrintPreview:
                            if (!SecurityUtil.CalculateAllowExport(repo, reportOptions.m_ids.Select(id => id.ToString()).ToArray()))
                            {
                                throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
                            }
                            break;
                    }

                    // Get columns from request
                    List<NewXmlColumnInstance> columnList = null;
                    if (!string.IsNullOrEmpty(columns))
                    {
                        // A column that cannot be parsed becomes null, is logged as informational,
                        // and is removed afterwards, so bad columns are dropped rather than
                        // failing the report. The last argument is true when the first id is -1.
                        columnList = columns.Split(',').Select(cc => {
                            try
                            {
                                return NewColumnDisplayManager.ParseColumn(repo, cc, 0, reportOptions.m_ids[0] == -1);
                            }
                            catch (Exception ex)
                            {
                                // If we are unable to parse the legacy column, then just skip it.
                                Logger.LogInformationalException(ex);
                            }
                            return null; 
                        }).ToList();
                        columnList.RemoveAll(col => col == null);
                    }
                    // Without a "columns" value, m_columns stays null.
                    reportOptions.m_columns = columnList;

                    preGenerateReportToken = ExportServiceManager.Instance.StartExportReport(repoName, reportOptions);
                }
                else
                {
                    // With an existing token, only the listing-type preference is updated. Any
                    // failure while doing so is ignored so the token still reaches the dialog.
                    try 
                    { 
                        WARepository repo = ConnectionManager.GetRepositoryHelper(Session, repoName);
                        var usettings = repo.SettingsCache.GetUserSettings(repo, true);
                        if (Enum.TryParse(Request["t"], out GenerateReportListingType generateReportListingType))
                        {
                            usettings.ReportListingType = generateReportListingType;
                            usettings.Update();
                        }
                        
                    }
                    catch {}
                }
                dialogData.reportToken = preGenerateReportToken.ToString();

            }
            catch (Exception exc)
            {
                // Failures are logged as informational and not rethrown; their message is shown
                // through the dialog data instead.
                Logger.LogInformationalException(exc);
                dialogData.errorMessage = exc.Message;
            }

            // Assigned whether or not the setup succeeded, so the client always gets either
            // reportToken or errorMessage.
            Master.DialogData = dialogData;
            Master.TitleKey = "GENERATING_REPORT_TITLE";
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        [Serializable]
        public class DialogData
        {
            public string reportToken { get; set; }
            public string errorMessage { get; set; }
        }
    }
}
