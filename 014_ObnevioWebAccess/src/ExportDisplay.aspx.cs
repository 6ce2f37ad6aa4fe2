/*
 * Builds the export progress dialog. It reads the request's query values, checks that the user has
 * the Print or Export right, and either starts an export job through ExportServiceManager or
 * adopts an existing job token passed as "e". It then hands a DialogData payload to the Angular
 * master dialog, holding the job token and localized status texts. OnLoad decodes the export kind
 * from "t". Six kinds are sent to a dedicated private helper, which fills the shared fields
 * repoName, idList and exportToken, and OnLoad then publishes the token and returns. Every other
 * kind stays on the general path, which parses pages, watermarks and search handle and chooses
 * among the PDF and generic start calls.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using WALog = Obnevio.WebAccess.Common.Logger;
using System.Linq;
using static Obnevio.WebAccess.Common.Listings;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Dialogs;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Page whose public fields are filled during OnLoad and shared with the private helpers. Every
    /// path assigns exportToken before OnLoad calls ToString on it, so a new path must do the same.
    /// </summary>
    public class ExportDisplay : AngularDialog
    {
        /// <summary>
        /// Serializable payload placed in Master.DialogData for the client dialog. It carries the
        /// job token, the status message texts and the briefcase option flags.
        /// </summary>
        [Serializable]
        public class DialogData
        {
            /// <summary>
            /// True when the request has any non-empty "notexport" value, meaning the dialog opens
            /// documents instead of exporting them.
            /// </summary>
            public bool NOT_EXPORT_BOOL { get; set; }

            /// <summary>
            /// Text form of exportToken. It stays null until OnLoad copies the token in at the end
            /// of whichever branch ran.
            /// </summary>
            public string exportToken { get; set; }

            /// <summary>
            /// Maps status keys such as STATUS_EXPORTING to localized texts. OnLoad fills defaults
            /// first, then overwrites STATUS_EXPORTING by export type and STATUS_FAILED in open
            /// mode.
            /// </summary>
            public Dictionary<string, string> messages = new Dictionary<string, string>();

            /// <summary>
            /// Option token as text, or the empty string when "optToken" is missing or does not
            /// parse.
            /// </summary>
            public string briefcaseExportOptToken { get; set; }

            /// <summary>
            /// Copy of OptTokenSignFlag, evaluated once while the payload is built.
            /// </summary>
            public bool optTokenSignFlag { get; set; }

        }

        /// <summary>
        /// Label holding the description of what is being exported. Several paths set it twice:
        /// first from the entry name or id count, then again from the count of entries that survive
        /// filtering.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblMsg;

        /// <summary>
        /// Export kind decoded from "t" in OnLoad. The helpers read it to build the EXPORTTYPE_
        /// string key, so it must be set before any helper runs.
        /// </summary>
        public ExportType exportType;
        /// <summary>
        /// Set from repo.Name in OnLoad. Helpers overwrite it from "r", and the session extractor
        /// overwrites it with the stored repository name, which is then the name sent to the export
        /// service.
        /// </summary>
        public string repoName = null;
        /// <summary>
        /// Entry ids as strings, split from the comma-separated "i" value; it is an empty array
        /// when "i" is missing. The session extractor replaces it with the stored ids.
        /// </summary>
        public string[] idList = null;
        /// <summary>
        /// Handle of the export job. It comes from "e" when an existing job is resumed, and
        /// otherwise from whichever ExportServiceManager start call the path makes.
        /// </summary>
        public Common.Util.Token exportToken = null;
        /// <summary>
        /// Raw "p" value. On OnLoad's general path it is a single range string; in ExportTextZip
        /// and the query-string extractor it is a JSON string array with one range per entry.
        /// </summary>
        public string pages = null;
        /// <summary>
        /// Watermark name taken from "w" or from the stored session settings, and passed unchanged
        /// to the export calls.
        /// </summary>
        public string watermark = null;
        /// <summary>
        /// Handle from "sh" that is used to fetch a cached search from SearchCache for the current
        /// session and repository.
        /// </summary>
        public string searchHandle = null;
        /// <summary>
        /// Tag watermark ids from "tw" on OnLoad's general path. It stays null when "tw" is absent
        /// or blank.
        /// </summary>
        public List<int> tagWatermarksIdsList = null;

        /// <summary>
        /// Version numbers parsed from the comma-separated "v" value, or from "versions" in the
        /// session settings. It stays null when neither is given and is passed as-is to every start
        /// call.
        /// </summary>
        public int[] versionNumbers = null;
        /// <summary>
        /// Repository helper for the session and "r". OnLoad sets it first because OptTokenSignFlag
        /// and the rights checks read it.
        /// </summary>
        public WARepository repo;

        /// <summary>
        /// True when "t" equals "briefcase" in any letter case, or when its integer value equals
        /// ExportType.Briefcase. A missing or non-numeric "t" makes int.Parse throw.
        /// </summary>
        private bool IsBriefcaseExport
        {
            get
            {
                string tType = Request["t"];
                // Handle the case where t is a word instead of a number, Workspace will pass in t as the word briefcase instead of 0
                if (string.Compare(tType, "briefcase", true) == 0)
                {
                    return true;
                }
                return int.Parse(tType) == ((int)ExportType.Briefcase);
            }
        }

        /// <summary>
        /// True only for a briefcase export whose "optToken" resolves through LookupByOptionsToken
        /// to an option with SignAfterExport set. Each missing piece along the way yields false. It
        /// reads the repo field, so it is only meaningful after OnLoad has assigned repo.
        /// </summary>
        private bool OptTokenSignFlag
        {
            get
            {
                if (!IsBriefcaseExport)
                {
                    // Only applies to briefcase export
                    return false;
                }

                // Each read of BriefcaseExportOptToken parses the query value again, so this null
                // check and the lookup below parse it separately.
                if (BriefcaseExportOptToken == null)
                {
                    return false;
                }

                BriefcaseExportOption briefcaseExportOption = BriefcaseExportOption.LookupByOptionsToken(repo, BriefcaseExportOptToken);

                if (briefcaseExportOption == null)
                {
                    return false;
                }

                return briefcaseExportOption.SignAfterExport;
            }
        }

        /// <summary>
        /// Set in OnLoad from "notexport". It chooses the dialog title key and, on the general
        /// path, the OPEN_FILE_FORMATTER label text.
        /// </summary>
        private bool NotExport { get; set; }

        /// <summary>
        /// Parsed again from "optToken" on every access. OnLoad reads it three times and also
        /// passes it to StartExport on the generic branch.
        /// </summary>
        private Common.Util.Token BriefcaseExportOptToken
        {
            get
            {
                // Can be null if not specified
                return Common.Util.Token.TryParse(Request["optToken"]);

            }

        }

        /// <summary>
        /// Runs the whole dialog setup in a fixed order: resolve repo, adopt an "e" token, build
        /// the payload, check rights, call base.OnLoad, decode the type, then dispatch. Any
        /// exception is logged as important and rethrown with its original stack.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // "print" is read as a boolean that defaults to false. It decides which feature
                // right is required and is passed on to the PDF and generic start calls.
                bool printing = StringUtil.GetBooleanValue(Request["print"],false);
                // Resolved before the payload is built, because the OptTokenSignFlag initializer
                // looks up the briefcase option in this repository.
                repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, Request["r"]);
                repoName = repo.Name;

                // A non-empty "e" names an existing export job. The type-specific helpers are
                // skipped because exportToken is already set, and the general path parses "e"
                // again instead of starting a job.
                if (!string.IsNullOrEmpty(Request["e"]))
                {
                    exportToken = Common.Util.Token.Parse(Request["e"]);
                }

                // The payload is built before the rights check and the type dispatch. Values set
                // here remain unless a later step overwrites them, as happens to NOT_EXPORT_BOOL
                // and STATUS_EXPORTING.
                DialogData returnData = new DialogData
                {
                    NOT_EXPORT_BOOL = false,
                    // Null token could intentionally be passed in here if a protective marking export command is clicked with no default briefcase export option
                    briefcaseExportOptToken = BriefcaseExportOptToken == null ? "" : BriefcaseExportOptToken.ToString(), // In the case that the option token is null, give the JS a tidy empty string, not "null"
                    optTokenSignFlag = OptTokenSignFlag
                };

                // Default localized texts keyed by the status names the client dialog uses. Later
                // steps replace STATUS_EXPORTING per export type and STATUS_FAILED in open mode.
                returnData.messages["STATUS_NOT_STARTED"] = StringTable.GetString("EXPORT_STATUS_NOT_STARTED");
                returnData.messages["STATUS_EXPORTING"] = StringTable.GetString("EXPORT_STATUS_EXPORTING");
                returnData.messages["STATUS_EXPORTED"] = StringTable.GetString("EXPORT_STATUS_EXPORTED");
                returnData.messages["STATUS_PARTIALLY_EXPORTED"] = StringTable.GetString("EXPORT_STATUS_PARTIALLY_EXPORTED");
                returnData.messages["STATUS_DOWNLOADING"] = StringTable.GetString("EXPORT_STATUS_DOWNLOADING");
                returnData.messages["STATUS_FINISHED"] = StringTable.GetString("EXPORT_STATUS_FINISHED");
                returnData.messages["STATUS_FAILED"] = StringTable.GetString("EXPORT_STATUS_FAILED");
                returnData.messages["STATUS_AUDIT_REASON"] = StringTable.GetString("EXPORT_STATUS_NEED_AUDIT_REASON");
                returnData.messages["UNKNOWN_STATUS_MSG"] = StringTable.GetString("EXPORT_STATUS_UNKNOWN");
                returnData.messages["AUDIT_FAILED_MSG"] = StringTable.GetString("SET_AUDIT_REASON_ERROR");
                returnData.messages["STATUS_WAITING_WATERMARK_SELECTION"] = StringTable.GetString("EXPORT_STATUS_WAITING_WATERMARK_SELECTION");
                returnData.messages["STATUS_QUEUE_FULL"] = StringTable.GetString("ERR_TOO_MANY_TASKS");
                returnData.messages["STATUS_QUEUED"] = StringTable.GetString("EXPORT_STATUS_OPERATION_QUEUED");

                // Printing needs the Print right and any other export needs
                // Export. Server.Transfer ends the request by throwing
                // ThreadAbortException, which the catch below logs and rethrows.
                if (printing && !repo.SessionAdapter.HasAnyFeatureRights(RepositoryAccess.FeatureRights.Print))
                {
                    Server.Transfer("~/Error.aspx?err=" + StringTable.GetString("ACTION_INSUFFICIENT_RIGHTS_ERROR"));
                }
                else if(!printing && !repo.SessionAdapter.HasAnyFeatureRights(RepositoryAccess.FeatureRights.Export))
                {
                    Server.Transfer("~/Error.aspx?err=" + StringTable.GetString("ACTION_INSUFFICIENT_RIGHTS_ERROR"));
                }
                
                // base.OnLoad runs only after both rights checks pass, because a failed check
                // transfers away before this point.
                base.OnLoad(e);

                // Any non-empty value counts, so "notexport=false" also switches to open mode.
                NotExport = !String.IsNullOrEmpty(Request["notexport"]);

                if (NotExport)
                {
                    returnData.NOT_EXPORT_BOOL = true;
                    // In open mode a failure shows OPEN_DOC_ERROR instead of the generic export
                    // failure text.
                    returnData.messages["STATUS_FAILED"] = StringTable.GetString("OPEN_DOC_ERROR");
                }

                // Same decoding rule as IsBriefcaseExport. A number is cast straight to
                // ExportType, so a value the enum does not name is still accepted and ends up on
                // the general path.
                string sType = Request["t"];
                // Handle the case where t is a word instead of a number, Workspace will pass in t as the word briefcase instead of 0
                if (string.Compare(sType, "briefcase", true) == 0)
                {
                    exportType = ExportType.Briefcase;
                }
                else
                {
                    exportType = (ExportType)int.Parse(sType);
                }

                // Localized type name looked up as "EXPORTTYPE_" plus the enum member name. For
                // example, ExportType.Pdf gives the key EXPORTTYPE_Pdf.
                string extStr = StringTable.GetString(string.Format("EXPORTTYPE_{0}", exportType.ToString("G")));

                // "v" is read from the query string only. For example, "3,5" gives {3, 5}, and any
                // non-numeric item makes int.Parse throw.
                string versionNumbersParameter = Request.QueryString["v"];
                if (!string.IsNullOrEmpty(versionNumbersParameter))
                {
                    string[] vers = versionNumbersParameter.Split(new char[] { ',' });
                    versionNumbers = new int[vers.Length];
                    for (int i = 0; i < versionNumbers.Length; i++)
                    {
                        versionNumbers[i] = int.Parse(vers[i]);
                    }
                }
                // Briefcase and Pdf only change the status text and then continue to the general
                // path. The other six listed kinds run their helper unless "e" already supplied a
                // token, publish the payload, and return early.
                switch (exportType)
                {
                    case ExportType.Briefcase:
                        returnData.messages["STATUS_EXPORTING"] = StringTable.GetString("CREATE_BRIEFCASE_LOAD");
                        break;
                    // Pdf continues to the general path, where "f" still decides among the
                    // password, single-entry, batch and generic start calls.
                    case ExportType.Pdf:
                        returnData.messages["STATUS_EXPORTING"] = StringTable.GetString("CREATE_PDF_LOAD");
                        break;
                    case ExportType.ElectronicZip:
                        returnData.messages["STATUS_EXPORTING"] = StringTable.GetString("CREATE_ELECTRONIC_ZIP_LOAD");
                        // exportToken is null here only when "e" was empty, so the helper starts a
                        // new job. With "e" set, the parsed token is reused.
                        if (exportToken == null)
                        {
                            ExportElectronicFileZip();
                        }
                        returnData.exportToken = exportToken.ToString();
                        Master.DialogData = returnData;
                        // Open mode changes only the title key for the archive kinds. The folder,
                        // file plan and signature report kinds always use EXPORT_DISPLAY_TITLE.
                        Master.TitleKey = NotExport ? "OPEN_DOC_LOAD" : "EXPORT_DISPLAY_TITLE";
                        return;
                    case ExportType.ImageZip:
                        returnData.messages["STATUS_EXPORTING"] = StringTable.GetString("CREATE_IMAGE_ZIP_LOAD");
                        if (exportToken == null)
                        {
                            ExportImageZip(repo);
                        }
                        returnData.exportToken = exportToken.ToString();
                        Master.DialogData = returnData;
                        Master.TitleKey = NotExport ? "OPEN_DOC_LOAD" : "EXPORT_DISPLAY_TITLE";
                        return;
                    case ExportType.TextZip:
                        returnData.messages["STATUS_EXPORTING"] = StringTable.GetString("CREATE_TEXT_ZIP_LOAD");
                        if (exportToken == null)
                        {
                            ExportTextZip(repo);
                        }
                        returnData.exportToken = exportToken.ToString();
                        Master.DialogData = returnData;
                        Master.TitleKey = NotExport ? "OPEN_DOC_LOAD" : "EXPORT_DISPLAY_TITLE";
                        return;
                    case ExportType.FolderContents:
                        returnData.messages["STATUS_EXPORTING"] = StringTable.GetString("CREATE_FOLDER_CONTENTS");
                        if (exportToken == null)
                        {
                            ExportFolderContents();
                        }
                        returnData.exportToken = exportToken.ToString();
                        Master.DialogData = returnData;
                        Master.TitleKey = "EXPORT_DISPLAY_TITLE";
                        return;
                    case ExportType.RmManageFilePlan:
                        returnData.messages["STATUS_EXPORTING"] = StringTable.GetString("GENERATE_FILE_PLAN");
                        if (exportToken == null)
                        {
                            ExportRmFilePlan();
                        }
                        returnData.exportToken = exportToken.ToString();
                        Master.DialogData = returnData;
                        Master.TitleKey = "EXPORT_DISPLAY_TITLE";
                        return;
                    case ExportType.DigitalSignatursValidationReport:
                        returnData.messages["STATUS_EXPORTING"] = StringTable.GetString("GENERATE_VALIDATION_REPORT");
                        if (exportToken == null)
                        {
                            ExportDigSignValidationReport();
                        }
                        returnData.exportToken = exportToken.ToString();
                        Master.DialogData = returnData;
                        Master.TitleKey = "EXPORT_DISPLAY_TITLE";
                        return;
                }

                // General path. Here "p" is a single range string that applies to every entry.
                pages = Request["p"];
                searchHandle = Request["sh"];
                RepositoryAccess.Search search = null;
                if (!string.IsNullOrEmpty(searchHandle))
                {
                    search = Common.Searching.SearchCache.GetCache(Session, repoName).GetSearch(searchHandle);
                }

                // RangeTokenizer.GetPages turns the range text into page numbers. The list stays
                // null when "p" is empty.
                List<int> pageList = string.IsNullOrEmpty(pages) ? null : RangeTokenizer.GetPages(pages);
                idList = string.IsNullOrEmpty(Request["i"]) ? new string[0] : Request["i"].Split(new char[] { ',' });
                watermark = Request["w"];
                RecordsSubview folderContentsSubview = RecordsSubview.None;
                // On this path "tw" is one semicolon-separated id list for the whole request. For
                // example, "4;9" gives [4, 9], while a blank value leaves the list null.
                if (Request["tw"] != null)
                {
                    string tw = Request["tw"].ToString().Trim();
                    if (!String.IsNullOrEmpty(tw))
                    {
                        tagWatermarksIdsList = new List<int>();
                        string[] tags = tw.Split(new char[] { ';' });
                        for (int j = 0; j < tags.Length; j++)
                        {
                            tagWatermarksIdsList.Add(Int32.Parse(tags[j]));
                        }

                    }
                }

                // A present "optwm", even one that is empty after trimming, is set as the
                // repository's export watermark. When it is absent, the repository is told to
                // ignore the export watermark.
                if (Request["optwm"] != null)
                {
                    string optwm = Request["optwm"].ToString().Trim();
                    WatermarkDefinition.SetExportWatermark(repo, optwm);
                }
                else
                {
                    WatermarkDefinition.SetIgnoreExportWatermark(repo);
                }


                //record recent entries
                if (exportType == ExportType.Download && idList.Length == 1)
                {
                    RepositoryAccess.EntryInfo entry = RepositoryAccess.Entry.GetEntryInfo(int.Parse(idList[0]), repo.Session);
                    repo.SettingsCache.GetUserSettings(repo, true);
                    EntryHelper.RecordRecentEntry(repo, entry, RecentOpenType.Edoc);
                }

                // Every entry shares the same pageList instance. With three ids and "p"="1-2", all
                // three slots refer to one list.
                List<int>[] allPageLists = new List<int>[idList.Length];
                for (int counter = 0; counter < allPageLists.Length; counter++)
                {
                    allPageLists[counter] = pageList;
                }

                // Label choice, in order: a fixed Outlook message, a search-result message when
                // "sh" is set, a count message for several ids, and a named message for a single
                // id.
                if (exportType == ExportType.Outlook)
                {
                    lblMsg.Text = StringTable.GetString("EXPORT_OUTLOOK_MSG");
                }
                else
                {
                    if (!string.IsNullOrEmpty(searchHandle))
                    {
                        lblMsg.Text = string.Format(StringTable.GetString("DOWNLOAD_SEARCH_RESULT_FORMATTER"), extStr);
                    }
                    else if (idList.Length > 1)
                    {
                        if (NotExport)
                        {
                            lblMsg.Text = string.Format(StringTable.GetString("OPEN_FILE_FORMATTER"), idList.Length, extStr);
                        }
                        else
                        {
                            lblMsg.Text = string.Format(StringTable.GetString("DOWNLOAD_FILE_FORMATTER"), idList.Length, extStr);
                        }
                    }
                    else
                    {
                        // Single id. With no ids at all, idList[0] throws. The ids -4 to -7 select
                        // listing labels instead of entries. The id -7 also parses "subview" into
                        // folderContentsSubview, which is later passed to StartExport.
                        int id = int.Parse(idList[0]);
                        string exportName;
                        if (id == -4)
                        {
                            exportName = StringTable.GetString("RECENT");
                        }
                        else if (id == -5)
                        {
                            exportName = StringTable.GetString("DOCUMENTS_IN_USE");
                        }
                        else if (id == -6)
                        {
                            exportName = StringTable.GetString("STARRED_ITEMS");
                        }
                        else if (id == -7)
                        {
                            string encodedSubview = Request["subview"];
                            folderContentsSubview = Listings.ParseRecordsSubview(encodedSubview);

                            exportName = Listings.GetRecordsSubviewFriendlyName(folderContentsSubview);
                        }
                        else
                        {
                            RepositoryAccess.EntryInfo entry = RepositoryAccess.Entry.GetEntryInfo(int.Parse(idList[0]), repo.Session);
                            exportName = entry.Name;
                            // The entry with id 1 is labelled with the repository display name
                            // instead of its own entry name.
                            if (entry.Id == 1)
                            {
                                exportName = repo.DisplayName;
                            }
                        }
                        // The formatted text, including the entry name, is HTML-attribute-encoded
                        // before it goes into the label.
                        if (NotExport)
                        {
                            lblMsg.Text = HttpUtility.HtmlAttributeEncode(string.Format(StringTable.GetString("DOWNLOAD_OBJECT_FORMATTER"), exportName, extStr));
                        }
                        else
                        {
                            lblMsg.Text = HttpUtility.HtmlAttributeEncode(string.Format(StringTable.GetString("DOWNLOAD_OBJECT_FORMATTER"), exportName, extStr));
                        }
                    }
                }

                // A job is started only when "e" is empty. Otherwise the token is parsed again
                // from "e".
                if (string.IsNullOrEmpty(Request["e"]))
                {
                    // "f" is compared as text against the numeric PDF format value, so "f" must
                    // hold exactly that number written in decimal.
                    string format = Request["f"];
                    string password = Request.QueryString["pw"];

                    // PDF output is chosen when "f" holds the numeric value of
                    // WA_Document_Format.DOCUMENT_FORMAT_PDF as text. WordData exports are left out even when
                    // "f" asks for PDF.
                    bool pdfFormat = String.Equals(format, ((int)WA_Document_Format.DOCUMENT_FORMAT_PDF).ToString()) &&
                        // If the export type is normal export and not printing, exportTyp will be incorrectly set to 3 "Download"
                        exportType != ExportType.WordData;

                    // A password takes priority over the id count. Any number of ids then go into
                    // one Pdf export that uses the password as both owner and user password,
                    // together with the page range and watermark. versionNumbers is passed but
                    // printing is not.
                    if (pdfFormat && !string.IsNullOrEmpty(password))
                    {
                        Dictionary<string, Object> options = new Dictionary<string, object>();
                        options.Add("PageRange", pageList);
                        options.Add("UseSecurity", true);
                        options.Add("OwnerPassword", password);
                        options.Add("UserPassword", password);
                        options.Add("Watermark", watermark);
                        exportToken = ExportServiceManager.Instance.StartExportWithOptions(repoName, ExportType.Pdf, idList,
                                                                                           options,
                                                                                           true, // intentionally download
                                                                                           versionNumbers);
                    }
                    else if (pdfFormat && idList.Length == 1)
                    {
                        // Single-entry PDF. A page range is added only for PdfData, and
                        // PreferredSource carries the requested type's name. A Download of a
                        // document whose Extension is "pdf" in any case runs as
                        // ExportType.Download; every other case runs as ExportType.Pdf.
                        Dictionary<string, Object> options = new Dictionary<string, object>();
                        if (exportType == ExportType.PdfData)
                        {
                            options.Add("PageRange", pageList);
                        }
                        options.Add("Watermark", watermark);
                        options.Add("PreferredSource", exportType.ToString());
                        bool pdfRequested = false;
                        if (exportType == ExportType.Download)
                        {
                            // The "as" cast yields null for non-document entries, which leaves
                            // pdfRequested false.
                            RepositoryAccess.DocumentInfo entryInfo = RepositoryAccess.Entry.GetEntryInfo(int.Parse(idList[0]), repo.Session) as RepositoryAccess.DocumentInfo;
                            if (entryInfo != null)
                            {
                                pdfRequested = string.Equals(entryInfo.Extension, "pdf", StringComparison.InvariantCultureIgnoreCase);
                            }
                        }
                        exportToken = ExportServiceManager.Instance.StartExportWithOptions(repoName, pdfRequested ? ExportType.Download : ExportType.Pdf, idList,
                                                                                           options,
                                                                                           true, // intentionally download
                                                                                           versionNumbers,
                                                                                           printing);
                    }
                    else if (pdfFormat && idList.Length > 1)
                    {
                        // Several ids without a password go to StartExportBatchPdf with only the
                        // watermark and preferred source. No page ranges or version numbers are
                        // sent.
                        Dictionary<string, Object> options = new Dictionary<string, object>();
                        options.Add("Watermark", watermark);
                        options.Add("PreferredSource", exportType.ToString());
                        exportToken = ExportServiceManager.Instance.StartExportBatchPdf(repoName, idList, options, printing);
                    }
                    else
                    {
                        // int.TryParse writes 0 when it fails, so a missing or non-numeric "loc"
                        // reaches StartExport as 0, not -1.
                        int loc = -1;
                        int.TryParse(Request["loc"], out loc);
                        // The generic call receives the per-entry page lists, the cached search,
                        // the tag watermarks, the raw "f" value, the subview parsed for id -7, and
                        // the briefcase option token.
                        exportToken = ExportServiceManager.Instance.StartExport(
                            repoName, exportType, idList, allPageLists, search, watermark, tagWatermarksIdsList, Request["f"], loc,
                            true, // intentionally download
                            versionNumbers, printing, folderContentsSubview, BriefcaseExportOptToken);
                    }
                }
                else
                {
                    exportToken = Common.Util.Token.Parse(Request["e"]);
                }
                // All general-path branches converge here, so exportToken is non-null unless a
                // start call returned null.
                returnData.exportToken = exportToken.ToString();
                Master.DialogData = returnData;
                Master.TitleKey = NotExport ? "OPEN_DOC_LOAD" : "EXPORT_DISPLAY_TITLE";
            }
            catch (Exception ex)
            {
                // Logged before rethrowing; "throw;" keeps the original stack, including the
                // ThreadAbortException raised by Server.Transfer.
                WALog.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Exports page images, or PDFs when the format asks for PDF. Settings come from the session
        /// when "tok" is set, and from the query string otherwise.
        /// </summary>
        private bool ExportImageZip(WARepository repo)
        {
            // Always returns true, and OnLoad ignores the result. As side effects it sets idList,
            // repoName, the label text and exportToken.
            RepositoryAccess.Search searchObject;

            List<List<int>> exportedPages;
            string watermark;
            List<List<int>> allTagWatermarks;
            string format;
            List<string> pdfPasswordsList;

            // Both extractors assign idList and repoName, so the label and filtering code below
            // see the ids from whichever source was chosen.
            if (string.IsNullOrEmpty(Request["tok"]))
            {
                ExtractParamsFromQueryString(out searchObject,
                    out exportedPages, out watermark, out allTagWatermarks, out format, out pdfPasswordsList);
            }
            else
            {
                ExtractParamsFromSessionObject(out searchObject,
                    out exportedPages, out watermark, out allTagWatermarks, out format, out pdfPasswordsList);
            }

            string extStr = StringTable.GetString(string.Format("{0}_{1}", "EXPORTTYPE", exportType.ToString("G")));
            bool notExport = !String.IsNullOrEmpty(Request["notexport"]);

            // On the session-settings path searchHandle is still null here, because OnLoad assigns
            // it only after the type switch and the session extractor does not set it.
            if (!string.IsNullOrEmpty(searchHandle))
            {
                lblMsg.Text = string.Format(StringTable.GetString("DOWNLOAD_SEARCH_RESULT_FORMATTER"), extStr);
            }
            else if (idList.Length > 1)
            {
                if (notExport)
                {
                    lblMsg.Text = string.Format(StringTable.GetString("OPEN_FILE_FORMATTER"), idList.Length, extStr);
                }
                else
                {
                    lblMsg.Text = string.Format(StringTable.GetString("DOWNLOAD_FILE_FORMATTER"), idList.Length, extStr);
                }
            }
            else
            {
                // With an empty id list, idList[0] throws here.
                RepositoryAccess.EntryInfo entryinfo = RepositoryAccess.Entry.GetEntryInfo(int.Parse(idList[0]), repo.Session);
                if (notExport)
                {
                    lblMsg.Text = HttpUtility.HtmlAttributeEncode(string.Format(StringTable.GetString("DOWNLOAD_OBJECT_FORMATTER"), entryinfo.Name, extStr));
                }
                else
                {
                    lblMsg.Text = HttpUtility.HtmlAttributeEncode(string.Format(StringTable.GetString("DOWNLOAD_OBJECT_FORMATTER"), entryinfo.Name, extStr));
                }
            }

            if (string.IsNullOrEmpty(Request["e"]))
            {
                int loc = -1;
                int.TryParse(Request["loc"], out loc);
                RecordsSubview listingContext = RecordsSubview.None;
                if (Request["subview"] != null)
                {
                    string encodedSubview = Request["subview"];
                    listingContext = Listings.ParseRecordsSubview(encodedSubview);
                }


                // Non-document entries are skipped. A document is kept only if it has pages in the
                // chosen form: any pages for PDF, image pages otherwise. Its page list and tag
                // watermarks are kept with it, in the same order as expIds.
                List<string> expIds = new List<string>();
                List<List<int>> expPages = new List<List<int>>();
                List<List<int>> expTagWatermarks = new List<List<int>>();
                for (int counter = 0; counter < idList.Length; counter++)
                {
                    // Shortcuts are followed, so the id kept is entryInfo.Id, the target's id,
                    // which can differ from the id in the request.
                    RepositoryAccess.EntryInfo entryInfo = repo.OpenEntries.GetEntry(Int32.Parse(idList[counter]), Common.Util.OpenOption.Info, Common.Util.ShortcutOption.FollowShortcut);
                    int id = entryInfo.Id;
                    if (entryInfo is RepositoryAccess.DocumentInfo)
                    {
                        RepositoryAccess.DocumentInfo document = (RepositoryAccess.DocumentInfo)entryInfo;
                        // When format matches the PDF value, any document with pages is kept. Any
                        // other format requires at least one image page.
                        if (string.Equals(format, ((int)WA_Document_Format.DOCUMENT_FORMAT_PDF).ToString()))
                        {
                            if (document.GetStatistics().PageCount > 0)
                            {

                                expIds.Add(id.ToString());
                            }
                        }
                        else
                        {
                            if (document.GetStatistics().ImagePageCount > 0)
                            {

                                expIds.Add(id.ToString());
                            }
                        }
                    }
                    // expIds grows by at most one per pass, so being longer than expPages means
                    // this entry was just kept. For ids [10, 11, 12] where 11 has no image pages,
                    // expPages becomes [pages[0], pages[2]]. An index past the end of the supplied
                    // lists yields null.
                    if (expIds.Count > expPages.Count)
                    {
                        expPages.Add(counter < exportedPages.Count ? exportedPages[counter] : null);
                        expTagWatermarks.Add(counter < allTagWatermarks.Count ? allTagWatermarks[counter] : null);
                    }
                }

                // Replaces the earlier label with the count of documents that survived filtering.
                lblMsg.Text = string.Format(StringTable.GetString("DOWNLOAD_FILE_FORMATTER"), expIds.Count, extStr);

                // Settings stored in the session keep their own watermark.
                if (string.IsNullOrEmpty(Request["tok"]))
                    watermark = Request["w"];
                // Unlike OnLoad, this uses IsNullOrEmpty, so an empty "optwm" makes the repository
                // ignore the export watermark.
                if (!string.IsNullOrEmpty(Request["optwm"]))
                {
                    string optwm = Request["optwm"].ToString().Trim();
                    WatermarkDefinition.SetExportWatermark(repo, optwm);
                }
                else
                {
                    WatermarkDefinition.SetIgnoreExportWatermark(repo);
                }

                // One watermark and one format per kept id, all equal, because StartExportEx takes
                // per-entry arrays.
                string[] watermarks = new string[expIds.Count];
                string[] formats = new string[expIds.Count];

                string formatPerDocument = format;
                for (int i = 0; i < expIds.Count; i++)
                {
                    watermarks[i] = watermark;
                    formats[i] = formatPerDocument;
                }
                // The search argument is null and the page, tag watermark, watermark and format
                // arrays line up index by index with expIds. versionNumbers comes from "v", or
                // from the session "versions" when present.
                exportToken = ExportServiceManager.Instance.StartExportEx(repoName,
                    exportType, expIds.ToArray(), expPages.ToArray(), null, watermarks, expTagWatermarks.ToArray(), formats,
                    loc, null, 
                    true, // intentionally download
                    versionNumbers);
            }
            else
            {
                exportToken = Common.Util.Token.Parse(Request["e"]);
            }
            return true;
        }

        /// <summary>
        /// Reads the JSON stored in the cached session info's ExportSettings under "tok" and
        /// deserializes it into a dictionary whose arrays arrive as object[]. It expects the keys
        /// repository, pages, ids, format, watermark, password and tagWatermark, and a missing one
        /// throws KeyNotFoundException. Only "versions" is optional.
        /// </summary>
        private void ExtractParamsFromSessionObject(out RepositoryAccess.Search searchObject, 
            out List<List<int>> exportedPages, out string watermark, out List<List<int>> allTagWatermarks, out string format,
            out List<string> pdfPasswordsList)
        {
            string exportKey = Request["tok"];
            System.Web.Script.Serialization.JavaScriptSerializer j = new System.Web.Script.Serialization.JavaScriptSerializer();
            Common.Util.WebAccessSessionInfo sessionInfo = Common.Util.WebAccessSessionInfo.GetCachedSessionInfo(Session.SessionID);
            Dictionary<string, Object> exportData = (Dictionary<string, Object>)j.DeserializeObject(
                sessionInfo.ExportSettings[exportKey]);
            if (exportData == null)
            {
                // A stored value that deserializes to null ends the request with an exception,
                // which OnLoad logs and rethrows.
                throw new Exception("");
            }
            // repoName takes the stored repository name, and that name is what StartExportEx
            // receives.
            repoName = (string)exportData["repository"];
            searchObject = null;
            exportedPages = new List<List<int>>();
            // Each stored "pages" item is one entry's range string. An empty item gives null for
            // that entry.
            foreach (string pagesPerEntry in (object[])exportData["pages"])
            {
                exportedPages.Add(string.IsNullOrEmpty(pagesPerEntry) ? null : RangeTokenizer.GetPages(pagesPerEntry));
            }
            // Every id must be stored as a string, because Cast<string> throws on other element
            // types.
            idList = ((object[])exportData["ids"]).Cast<string>().ToArray();
            format = (string)exportData["format"];
            watermark = (string)exportData["watermark"];
            pdfPasswordsList = new List<string>(((object[])exportData["password"]).Cast<string>());

            allTagWatermarks = new List<List<int>>();
            // Each "tagWatermark" item is one document's ids separated by semicolons. For example,
            // "2;7" gives [2, 7], and a blank item gives an empty list rather than null.
            foreach(string tagWSpecificDocument in (object[])exportData["tagWatermark"])
            {
                string tw = tagWSpecificDocument.Trim();
                List<int> thisOne = new List<int>();
                if (!String.IsNullOrEmpty(tw))
                {
                    string[] tags = tw.Split(new char[] { ';' });
                    for (int j1 = 0; j1 < tags.Length; j1++)
                    {
                        thisOne.Add(Int32.Parse(tags[j1]));
                    }

                }
                allTagWatermarks.Add(thisOne);
            }
            // "versions" is optional. When it is absent or not an array, versionNumbers
            // keeps its previous value.
            object versions = null;
            if (exportData.TryGetValue("versions", out versions))
            {
                object[] vers = versions as object[];
                if (vers != null)
                {
                    versionNumbers = new int[vers.Length];
                    for (int i = 0; i < versionNumbers.Length; i++)
                    {
                        // Each version must be stored as a string; it is cast and then parsed, so
                        // a JSON number here fails the cast.
                        versionNumbers[i] = int.Parse((string)vers[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Query-string counterpart of the session extractor. It also sets the fields repoName,
        /// searchHandle, pages and idList. "p" must be a JSON string array, for example ["1-3",""],
        /// which gives the pages for "1-3" and then null.
        /// </summary>
        private void ExtractParamsFromQueryString(out RepositoryAccess.Search searchObject, 
            out List<List<int>> exportedPages, out string watermark, out List<List<int>> allTagWatermarks, out string format,
            out List<string> pdfPasswordsList)
        {
            repoName = Request["r"];
            searchHandle = Request["sh"];
            searchObject = null;
            if (!string.IsNullOrEmpty(searchHandle))
            {
                Common.Searching.SearchCache cache = Common.Searching.SearchCache.GetCache(Session, repoName);
                searchObject = cache.GetSearch(searchHandle);
            }

            System.Web.Script.Serialization.JavaScriptSerializer j = new System.Web.Script.Serialization.JavaScriptSerializer();
            pages = Request["p"];
            exportedPages = new List<List<int>>();
            if (!string.IsNullOrEmpty(pages))
            {
                foreach (string pagesPerEntry in j.Deserialize<string[]>(pages))
                {
                    exportedPages.Add(string.IsNullOrEmpty(pagesPerEntry) ? null : RangeTokenizer.GetPages(pagesPerEntry));
                }
            }
            idList = string.IsNullOrEmpty(Request["i"]) ? new string[0] : Request["i"].Split(new char[] { ',' });
            watermark = Request["w"];
            string allTagWatermarkParam = Request["tw"];
            allTagWatermarks = new List<List<int>>();
            if (!string.IsNullOrEmpty(allTagWatermarkParam))
            {
                // Here semicolons separate documents and commas separate ids. For example,
                // "1,2;;5" gives [[1,2], [], [5]].
                foreach (string tagWSpecificDocument in allTagWatermarkParam.Split(new char[] { ';' }))
                {
                    string tw = tagWSpecificDocument.Trim();
                    List<int> thisOne = new List<int>();
                    if (!String.IsNullOrEmpty(tw))
                    {
                        string[] tags = tw.Split(new char[] { ',' });
                        for (int j1 = 0; j1 < tags.Length; j1++)
                        {
                            thisOne.Add(Int32.Parse(tags[j1]));
                        }

                    }
                    allTagWatermarks.Add(thisOne);
                }
            }
            format = Request["f"];
            // "pw" is a JSON string list. pdfPasswordsList stays null when it is absent.
            string pdfPasswordsEcoded = Request["pw"];
            pdfPasswordsList = null;
            if (!string.IsNullOrEmpty(pdfPasswordsEcoded)) 
            {
                pdfPasswordsList = j.Deserialize<List<string>>(pdfPasswordsEcoded);
            }
        }

        /// <summary>
        /// Always returns true. It keeps only ids whose real entry, as returned by
        /// EntryHelper.GetRealEntry, is an electronic document. Every id must resolve to a
        /// document, because the direct cast throws for other entries.
        /// </summary>
        private bool ExportElectronicFileZip()
        {
            repoName = Request["r"];
            idList = string.IsNullOrEmpty(Request["i"]) ? new string[0] : Request["i"].Split(new char[] { ',' });
            string extStr = StringTable.GetString(string.Format("{0}_{1}", "EXPORTTYPE", exportType.ToString("G")));

            if (string.IsNullOrEmpty(Request["e"]))
            {
                int loc = -1;
                int.TryParse(Request["loc"], out loc);
                RecordsSubview listingContext = RecordsSubview.None;
                if (Request["subview"] != null)
                {
                    string encodedSubview = Request["subview"];
                    listingContext = Listings.ParseRecordsSubview(encodedSubview);
                }

                // The repository is resolved again from "r" for the session, independently of the
                // repo field.
                WARepository cacheRepo = ConnectionManager.GetRepositoryHelper(System.Web.HttpContext.Current.Session, repoName);
                // Filter the document list to only include electronic documents
                List<string> electronicFileIds = new List<string>();                
                for(int i = 0; i < idList.Length; i++)
                {
                    RepositoryAccess.EntryInfo entry = RepositoryAccess.Entry.GetEntryInfo(int.Parse(idList[i]), cacheRepo.Session);
                    if (((RepositoryAccess.DocumentInfo)EntryHelper.GetRealEntry(entry)).IsElectronicDocument)
                    {
                        electronicFileIds.Add(idList[i]);
                    }
                }
                lblMsg.Text = string.Format(StringTable.GetString("DOWNLOAD_FILE_FORMATTER"), electronicFileIds.Count, extStr);
                // Pages, search, watermarks, tag watermarks, format and option token are all null,
                // and printing is false. Only the filtered ids, loc, versions and subview carry
                // information.
                exportToken = ExportServiceManager.Instance.StartExport(repoName,
                    exportType, electronicFileIds.ToArray(), null, null, null, null, null,
                    loc, 
                    true, // intentionally download
                    versionNumbers, false, listingContext, null);
            }
            else
            {
                exportToken = Common.Util.Token.Parse(Request["e"]);
            }
            return true;
        }

        /// <summary>
        /// Always returns true. The label logic matches ExportImageZip, and then only ids with at
        /// least one text page are kept. Every id must be a document, because the direct cast
        /// throws otherwise.
        /// </summary>
        private bool ExportTextZip(WARepository repo)
        {
            repoName = Request["r"];

            System.Web.Script.Serialization.JavaScriptSerializer j = new System.Web.Script.Serialization.JavaScriptSerializer();
            pages = Request["p"];
            List<List<int>> exportedPages = new List<List<int>>();
            if (!string.IsNullOrEmpty(pages))
            {
                foreach (string pagesPerEntry in j.Deserialize<string[]>(pages))
                {
                    exportedPages.Add(string.IsNullOrEmpty(pagesPerEntry) ? null : RangeTokenizer.GetPages(pagesPerEntry));
                }
            }
            idList = string.IsNullOrEmpty(Request["i"]) ? new string[0] : Request["i"].Split(new char[] { ',' });

            string extStr = StringTable.GetString(string.Format("{0}_{1}", "EXPORTTYPE", exportType.ToString("G")));
            bool notExport = !String.IsNullOrEmpty(Request["notexport"]);

            if (!string.IsNullOrEmpty(searchHandle))
            {
                lblMsg.Text = string.Format(StringTable.GetString("DOWNLOAD_SEARCH_RESULT_FORMATTER"), extStr);
            }
            else if (idList.Length > 1)
            {
                if (notExport)
                {
                    lblMsg.Text = string.Format(StringTable.GetString("OPEN_FILE_FORMATTER"), idList.Length, extStr);
                }
                else 
                {
                    lblMsg.Text = string.Format(StringTable.GetString("DOWNLOAD_FILE_FORMATTER"), idList.Length, extStr);
                }
            }
            else
            {
                RepositoryAccess.EntryInfo entryinfo = RepositoryAccess.Entry.GetEntryInfo(int.Parse(idList[0]), repo.Session);
                if (notExport)
                {
                    lblMsg.Text = HttpUtility.HtmlAttributeEncode(string.Format(StringTable.GetString("DOWNLOAD_OBJECT_FORMATTER"), entryinfo.Name, extStr));
                }
                else
                {
                    lblMsg.Text = HttpUtility.HtmlAttributeEncode(string.Format(StringTable.GetString("DOWNLOAD_OBJECT_FORMATTER"), entryinfo.Name, extStr));
                }
            }

            if (string.IsNullOrEmpty(Request["e"]))
            {
                int loc = -1;
                int.TryParse(Request["loc"], out loc);
                RecordsSubview listingContext = RecordsSubview.None;
                if (Request["subview"] != null)
                {
                    string encodedSubview = Request["subview"];
                    listingContext = Listings.ParseRecordsSubview(encodedSubview);
                }


                List<string> expIds = new List<string>();
                for (int counter = 0; counter < idList.Length; counter++)
                {
                    RepositoryAccess.DocumentInfo document = (RepositoryAccess.DocumentInfo)RepositoryAccess.Entry.GetEntryInfo(int.Parse(idList[counter]), repo.Session);
                    if (document.GetStatistics().TextPageCount > 0)
                    {

                        // The id is kept exactly as it appeared in the request.
                        expIds.Add(idList[counter]);
                    }
                }

                lblMsg.Text = string.Format(StringTable.GetString("DOWNLOAD_FILE_FORMATTER"), expIds.Count, extStr);
                exportToken = ExportServiceManager.Instance.StartExport(repoName,
                    exportType, expIds.ToArray(), null, null, null, null, null,
                    loc, 
                    true, // intentionally download
                    versionNumbers, false, listingContext, null);
            }
            else
            {
                exportToken = Common.Util.Token.Parse(Request["e"]);
            }
            return true;
        }

        /// <summary>
        /// Always returns true. It loads the stored folder-export options, replaces and saves them
        /// when the URL supplies all three choices, builds report options when "reportFormat" is
        /// given, and then starts the job or resumes the one in "e".
        /// </summary>
        private bool ExportFolderContents()
        {
            repoName = Request["r"];
            searchHandle = Request["sh"];

            RepositoryAccess.Search search = null;
            if (!string.IsNullOrEmpty(searchHandle))
            {
                search = Common.Searching.SearchCache.GetCache(Session, repoName).GetSearch(searchHandle);
            }

            // This local repo, resolved from "r", hides the repo field inside this method.
            WARepository repo = ConnectionManager.GetRepositoryHelper(System.Web.HttpContext.Current.Session, repoName);
            WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);

            ExportFolderContentsOptions expFolderContentsOpt = new ExportFolderContentsOptions();
            expFolderContentsOpt.LoadFromUserSettings(userSettings);

            string expFolderEdocOption = "";
            string expFolderPdfOption = "";
            string expFolderImageOption = "";
            // All three values are required. If any is missing, the stored options are used
            // unchanged and nothing is saved.
            if (!string.IsNullOrEmpty(Request["expFolderEdocOpt"]) &&
                !string.IsNullOrEmpty(Request["expFolderPdfOpt"]) &&
                !string.IsNullOrEmpty(Request["expFolderImageOpt"]))
            {
                expFolderEdocOption = Request["expFolderEdocOpt"];
                expFolderPdfOption = Request["expFolderPdfOpt"];
                expFolderImageOption = Request["expFolderImageOpt"];

                expFolderContentsOpt.LoadFromUrlParameters(expFolderEdocOption, expFolderPdfOption, expFolderImageOption);
                // The URL choices are written back through Save into the same user settings that
                // LoadFromUserSettings reads on the next run.
                expFolderContentsOpt.Save(userSettings);
            }

            string parentFolderName = "";
            // In this method "f" carries the parent folder name, not a document format.
            if (!string.IsNullOrEmpty(Request["f"]))
            {
                parentFolderName = Request["f"];
            }

            RecordsSubview recordsSubView = Listings.ParseRecordsSubview(Request["subview"]);

            idList= string.IsNullOrEmpty(Request["i"]) ? new string[0] : Request["i"].Split(new char[] { ',' });

            ExportReportOptions reportOptions = null;

            // With "reportFormat" set, "reportColumns" must also be present, because Split on a
            // null value throws. The integer is cast to GenerateReportListingType, and every id
            // must parse as an integer.
            if (!string.IsNullOrEmpty(Request["reportFormat"]))
            {
                reportOptions = new ExportReportOptions
                {
                    m_listingType = (GenerateReportListingType)int.Parse(Request["reportFormat"]),
                    m_parentFolderId = 0,
                    m_ids = Array.ConvertAll<string, int>(idList, int.Parse),
                    m_searchHandle = searchHandle,
                    m_includeSubfolders = true,
                };


                if (reportOptions.m_parentFolderId == -7)
                {
                    reportOptions.m_subview = recordsSubView;
                }

                // These are composite format strings with two placeholders each, consumed by the
                // report builder.
                reportOptions.m_listingRowFormatter = "<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n";

                reportOptions.m_tableCellFormatter = "<td {1}>{0}</td>";

                // A stored ListExportDelimiter of "9" selects a tab; any other value selects a
                // comma.
                reportOptions.m_sepChar = userSettings["[Settings]ListExportDelimiter"] != "9" ? "," : "\t";                
                
                List<Common.Util.Aggregate[]> aggregates = new List<Common.Util.Aggregate []>();
                // Each column is "name;agg=bool;...". For example, "Size;max=true;sum=false" gives
                // the column Size with a Max aggregate only. A column that throws during parsing
                // is logged and dropped, including one with an unknown aggregate or an item
                // without "=". Its aggregates are added only after parsing succeeds, which keeps
                // aggregates aligned with the kept columns.
                var cols = Request["reportColumns"].Split(',')
                        .Select(col =>
                        {
                            string[] parts = col.Split(';');
                            string name = parts[0];
                            try
                            {
                                // The last argument is true when the first report id is -1. An
                                // empty id list throws here, which is caught and drops the column.
                                var reportCol = NewColumnDisplayManager.ParseColumn(repo, name, 0, reportOptions.m_ids[0] == -1);
                                List<Common.Util.Aggregate> aggArray = new List<Common.Util.Aggregate>();
                                if (parts.Length > 1)
                                {
                                    for (int counter = 1; counter < parts.Length; counter++)
                                    {
                                        string[] agg = parts[counter].Split('=');
                                        if (StringUtil.GetBooleanValue(agg[1], false))
                                        {
                                            aggArray.Add(MakeAggregate(agg[0]));
                                        }
                                    }
                                    
                                }
                                aggregates.Add(aggArray.ToArray());
                                return reportCol;
                            }
                            catch (Exception e)
                            {
                                Common.Logger.LogInformationalException(e);
                            }
                            return null;
                        })
                        .Where(col => col != null);

                // The query is lazy: the Select body runs during ToList, so aggregates is filled
                // at this point, before it is assigned on the next step.
                reportOptions.m_columns = cols.ToList();
                reportOptions.Aggregates = aggregates;
            }

            //export
            if (string.IsNullOrEmpty(Request["e"]))
            {
                // Subfolders are always included. The listing subview, the folder options, the
                // parent folder name and the optional report options are passed along.
                exportToken = ExportServiceManager.Instance.StartExportFolderContents(repoName,
                    idList, search,
                    true,  // include subfolders,
                    recordsSubView,
                    expFolderContentsOpt, parentFolderName, reportOptions);
            }
            else
            {
                exportToken = Common.Util.Token.Parse(Request["e"]);
            }
            return true;
        }

        /// <summary>
        /// Accepts only the exact lowercase names max, min, sum and avg. Any other name throws
        /// ArgumentException, which the column parser catches, and the whole column is then
        /// dropped.
        /// </summary>
        private static Obnevio.WebAccess.Common.Util.Aggregate MakeAggregate(string name)
        {
            switch (name)
            {
                case "max":
                    return new Obnevio.WebAccess.Common.Util.Max();                    
                case "min":
                    return new Obnevio.WebAccess.Common.Util.Min();                    
                case "sum":
                    return new Obnevio.WebAccess.Common.Util.Sum();                    
                case "avg":
                    return new Obnevio.WebAccess.Common.Util.Average();                    
                default:
                    throw new ArgumentException("unknown aggregate type: " + name);
            }
        }

        /// <summary>
        /// Always returns true. "reportFormat" is required even when "e" resumes an existing job,
        /// and it is passed to the service as raw text.
        /// </summary>
        private bool ExportRmFilePlan()
        {
            repoName = Request["r"];            
            idList = string.IsNullOrEmpty(Request["i"]) ? new string[0] : Request["i"].Split(new char[] { ',' });

            if(string.IsNullOrEmpty(Request["reportFormat"]))
            {
                throw new Exception("Invalid export format");
            }

            string exportFormat = Request["reportFormat"];
            
            // export
            if (string.IsNullOrEmpty(Request["e"]))
            {
                exportToken = ExportServiceManager.Instance.StartExportRmFilePlan(repoName, idList, exportFormat, true);
            }
            else
            {
                exportToken = Common.Util.Token.Parse(Request["e"]);
            }
            return true;
        }

        /// <summary>
        /// Always returns true. Unlike the file plan, "reportFormat" is optional here and defaults
        /// to the empty string.
        /// </summary>
        private bool ExportDigSignValidationReport()
        {
            repoName = Request["r"];
            idList = string.IsNullOrEmpty(Request["i"]) ? new string[0] : Request["i"].Split(new char[] { ',' });

            string exportFormat = string.IsNullOrEmpty(Request["reportFormat"])? string.Empty : Request["reportFormat"];

            // export
            if (string.IsNullOrEmpty(Request["e"]))
            {
                exportToken = ExportServiceManager.Instance.StartExportDigSignValidationReport(repoName, idList, exportFormat, true);
            }
            else
            {
                exportToken = Common.Util.Token.Parse(Request["e"]);
            }
            return true;
        }

        /// <summary>
        /// Hides the inherited Master with a typed cast, so a page whose master is not an
        /// AngularMasterDialog throws InvalidCastException on access.
        /// </summary>
        public new AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
    }
}
