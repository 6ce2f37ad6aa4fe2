/*
 * Decides how an electronic document is delivered. It either sends the browser elsewhere (the
 * error page, the document viewer, an Office plugin page, a check-in page or a check-out page), or
 * starts an export and places the export token and audit reasons into the page for the client-side
 * controller. OnLoad wraps OnLoadHelper so that two repository error codes become error-page
 * transfers. OnLoadHelper reads the entry, version and mode from the query string and turns the
 * mode into open, check-out and check-in flags. File type, version and the msg extension can then
 * override those flags, and the method branches on whichever flags remain.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Dialogs;
using Obnevio.WebAccess.Properties;
using Obnevio.WebAccess.Resources;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess
{
    public class ElectronicFile : ConnectedPage
    {
        protected string EntryName;
        protected string repoName;

        protected HtmlHead Head1;
        protected Obnevio.WebAccess.Common.UtilControls.CssIncluder CssIncluder;
        protected Obnevio.WebAccess.Common.UtilControls.FontCss FontCss;
        protected Obnevio.WebAccess.Common.UtilControls.ScriptIncluder ScriptIncluderPreReqs;
        protected Obnevio.WebAccess.Common.UtilControls.ScriptIncluder ScriptIncluderElectronicFile;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ElectronicFileController;
        protected HtmlGenericControl MsgOpWarning;
        protected HtmlAnchor ReturnLink;
        public string ContextJson { get; private set; }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                OnLoadHelper(e);
            }
            catch (Obnevio.RepositoryAccess.ObnevioRepositoryException ex)
            {
                // Codes 9001 and 9013 map to the ENTRY_NOT_FOUND and ACCESS_IS_DENIED keys, and
                // any other code is rethrown. A throw inside one catch clause is not caught by its
                // sibling clauses, so such an error leaves with only the informational log.
                Logger.LogInformationalException(ex);
                string errQuery = "";
                if (ex.ErrorCode == 9001) errQuery = "ENTRY_NOT_FOUND";
                else if (ex.ErrorCode == 9013) errQuery = "ACCESS_IS_DENIED";

                if (errQuery != "")
                    Server.Transfer("~/Error.aspx?err=" + errQuery);
                else
                    throw;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        protected void OnLoadHelper(EventArgs e)
        {
            base.OnLoad(e);
            Title = StringTable.GetString("EF_PAGE_TITLE");
            ProcessQueryString();
            this.repoName = this.RepositoryName;
            int entryId = 0;
            // The entry id is looked up under id, then entryid, then docid. For example, with only
            // docid=42 present, the first two TryParse calls leave 0 and the third yields 42.
            int.TryParse(Request.QueryString["id"], out entryId);
            if (entryId <= 0) int.TryParse(Request.QueryString["entryid"], out entryId);
            if (entryId <= 0) int.TryParse(Request.QueryString["docid"], out entryId);

            // Throws when no positive id was found or when no repository name is set.
            if (entryId <= 0 || string.IsNullOrEmpty(repoName)) throw new ArgumentException("entryId");
            int versionNum = 0;
            // A missing or non-numeric version leaves 0, which means the current document rather
            // than a stored version.
            if (!string.IsNullOrEmpty(Request.QueryString["version"])) int.TryParse(Request.QueryString["version"], out versionNum);
            string mode = Request.QueryString["mode"];
            string[] docid = { entryId.ToString() };
            string byPass = Request.QueryString["byPass"];
            bool launchOfficePluginOpen = false;
            bool bLaunchOfficePluginCheckOut = false;
            bool bLaunchOfficePluginCheckIn = false;
            // The login URL encodes this page's address with db, id and mode, plus byPass and
            // version when present. When CheckConnected returns false, the method stops without
            // producing any output of its own.
            string redirectURL = String.Format("Login.aspx?destURL={0}", Server.UrlEncode(String.Format("ElectronicFile.aspx?db={0}&id={1}&mode={2}{3}{4}", repoName, entryId.ToString(), mode, String.IsNullOrEmpty(byPass) ? "" : "&byPass=true", versionNum > 0 ? "&version=" + versionNum.ToString() : "")));
            if (!ConnectionManager.CheckConnected(this.Context, this.repoName, redirectURL))
            {
                return;
            }
            WARepository connection = ConnectionManager.GetConnectionManager(this.Page.Session).GetRepositoryByName(this.repoName); // get the repository

            WebAccessSession waSession = WebAccessSession.GetSessionObject(Page.Session);

            CheckConnectionLocalization();
            Obnevio.RepositoryAccess.EntryInfo entry = connection.OpenEntries.GetEntry(entryId, OpenOption.Default, ShortcutOption.FollowShortcut);
            // Folders and record series cannot be opened as files, so they go to the error page;
            // every other entry type is cast to DocumentInfo.
            if (entry.EntryType == EntryType.Folder || entry.EntryType == EntryType.RecordSeries)
            {
                Server.Transfer("~/Error.aspx?err=NOT_A_DOCUMENT");
                return;
            }
            Obnevio.RepositoryAccess.DocumentInfo document = (Obnevio.RepositoryAccess.DocumentInfo)entry;
            Obnevio.RepositoryAccess.DocumentVersion version = null;
            string extension;
            if (versionNum > 0)
            {
                version = (Obnevio.RepositoryAccess.DocumentVersion)document.GetVersionHistory().Where(v => v.Version == versionNum).FirstOrDefault();
                // A version that does not exist, or that has no electronic part, is shown in the
                // document viewer instead.
                if (version == null || version.ElecDocumentSize == 0)
                {
                    Response.Redirect(String.Format("~/DocView.aspx?db={0}&docid={1}&version={2}", repoName, entryId, versionNum));
                    return;
                }

                extension = version.Extension;
            }
            else
            {
                if (!document.IsElectronicDocument)
                {
                    Response.Redirect(String.Format("~/DocView.aspx?db={0}&docid={1}", repoName, entryId));
                    return;
                }

                extension = document.Extension;
            }

            MsgOpWarning.Visible = false;
            bool officeFileType = FileTypeUtil.IsOfficeFile(extension);
            bool isMsgFile = string.Equals(extension, "msg", StringComparison.OrdinalIgnoreCase);

            // Opening in the Office plugin is the default unless the user settings force export or
            // a byPass value is present; the mode below can still change this.
            if (connection.SettingsCache.GetUserSettings(connection).ForceEdocOpenAsExport == false && String.IsNullOrEmpty(byPass))
            {
                launchOfficePluginOpen = true;
            }
            else
            {
                launchOfficePluginOpen = false;
            }

            // The position in this array decides the flags. Indices 0 to 2 are export modes that
            // turn plugin open off, and 1 and 2 also check out. Indices 3 to 5 are plugin modes,
            // where 4 and 5 check out. Index 6 checks out, and 7 to 12 check in. An unknown mode
            // gives -1 and changes nothing. For example, Checkout-Export lowercases to index 2, so
            // the request ends at ElectronicFileCheckOut.
            string[] modes = { "export", "export-checkout", "checkout-export", "officeplugin", "officeplugin-checkout", "checkout-officeplugin", "checkout", "checkin", "checkin-newversion", "checkin-newlink", "checkin-newdocument", "checkin-overwrite", "checkin-officeplugin" };
            if (!string.IsNullOrEmpty(mode))
            {
                mode = mode.ToLowerInvariant();
                int index = modes.ToList().IndexOf(mode);
                if (index >= 0 && index <= 2)
                {
                    launchOfficePluginOpen = false;
                    if (index > 0)
                    {
                        bLaunchOfficePluginCheckOut = true;
                    }
                }
                else if (index > 2 && index <= 5)
                {
                    if (index != 3)
                        bLaunchOfficePluginCheckOut = true;
                }
                else if (index == 6)
                {
                    bLaunchOfficePluginCheckOut = true;
                }
                else if (index >= 7 && index <= 12)
                {
                    bLaunchOfficePluginCheckIn = true;
                }
            }


            // These overrides run after the mode, so they take precedence. Non-Office files never
            // open in the plugin, and a requested version clears all three flags and therefore
            // always ends in the export branch.
            if (!officeFileType)
            {
                launchOfficePluginOpen = false;
            }

            if (versionNum > 0)
            {
                launchOfficePluginOpen = false;
                bLaunchOfficePluginCheckIn = false;
                bLaunchOfficePluginCheckOut = false;
            }
            bool bLaunchOfficePluginOpen_MSG_File = false;
            // When FileTypeUtil counts msg as an Office file, a plugin open is replaced by the
            // on-page warning, and the check-in and check-out links carry msgwarning=1.
            if (launchOfficePluginOpen && officeFileType && isMsgFile)
            {
                launchOfficePluginOpen = false;
                bLaunchOfficePluginOpen_MSG_File = true;
                MsgOpWarning.Visible = true;
            }

            if (launchOfficePluginOpen)
            {
                string link = string.Format("ElectronicFileOfficePlugin.aspx?db={0}&id={1}", repoName, entryId);
                if (bLaunchOfficePluginCheckIn == true)
                {
                    // mode is non-empty here because the check-in flag is only ever set from a
                    // recognised mode. The checkin and checkin-officeplugin modes add no
                    // edoccheckinoption.
                    link += "&op=ci";
                    switch (mode.ToLowerInvariant())
                    {
                        case "checkin-newlink":
                            link += "&edoccheckinoption=newlink";
                            break;
                        case "checkin-newversion":
                            link += "&edoccheckinoption=checkin";
                            break;
                        case "checkin-newdocument":
                            link += "&edoccheckinoption=newdocument";
                            break;
                        case "checkin-overwrite":
                            link += "&edoccheckinoption=overwrite";
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    if (bLaunchOfficePluginCheckOut == true)
                    {
                        link += "&op=co";
                    }
                }

                // The plugin is told to open read-only when the session is read-only, when another
                // user holds the persistent lock, or when the effective rights lack Modify.
                bool isReadOnly = false;
                Obnevio.RepositoryAccess.PersistentLock lock_ = document.PersistentLock;
                if (connection.SessionAdapter.IsReadOnly
                    // persistent locks prevented
                    || (document.IsPersistentlyLocked && (!connection.SessionAdapter.UserIdentity.Equals(lock_.Owner))))
                {
                    isReadOnly = true;
                }
                else if ((document.GetEffectiveRights() & EntryRights.Modify) == 0)
                {
                    isReadOnly = true;
                }
                if (isReadOnly == true)
                {
                    link += "&isReadOnly=true";
                }
                Response.Redirect(link);
            }
            else
            {
                if (bLaunchOfficePluginCheckIn == true)
                {
                    string link = string.Format("ElectronicFileCheckIn.aspx?db={0}&id={1}&mode={2}{3}", repoName, entryId, mode, bLaunchOfficePluginOpen_MSG_File ? "&msgwarning=1" : "");
                    Response.Redirect(link);
                    return;
                }
                else if (bLaunchOfficePluginCheckOut == true)
                {
                    bool isPersistentlyLocked = false;

                    if (document.IsPersistentlyLocked)
                    {
                        isPersistentlyLocked = true;
                    }

                    // The boolean is written into the checked parameter with its default string
                    // form, True or False.
                    string link = string.Format("ElectronicFileCheckOut.aspx?db={0}&id={1}&checked={2}{3}", repoName, entryId, isPersistentlyLocked, bLaunchOfficePluginOpen_MSG_File ? "&msgwarning=1" : "");
                    Response.Redirect(link);
                }
                else
                {
                    Token exportToken;
                    // A requested version is exported through the overload that takes a list of
                    // version numbers; otherwise the current document is exported.
                    if (versionNum > 0)
                    {
                        exportToken = ExportServiceManager.Instance.StartExport(repoName, ExportType.VersionExport, docid, null, null, null, null, null, -1, false, new int[] { versionNum }, false, Listings.RecordsSubview.None);
                    }
                    else
                    {
                        exportToken = ExportServiceManager.Instance.StartExport(repoName, ExportType.VersionExport, docid, null, null, "", null, -1, true);
                    }
                    EntryInfo ei = Entry.GetEntryInfo(entryId, connection.Session);
                    this.EntryName = Server.HtmlEncode(ei.Name);

                    MyAuditReason[] auditReasons = null;

                    // Audit reasons are offered only when successful exports are audited and at
                    // least one export reason exists; otherwise auditReasons stays null in the
                    // injected data.
                    if ((connection.SessionAdapter.SuccessAuditMask & AuditClasses.Export) == AuditClasses.Export
                        && connection.GetAuditReasons(AuditEventType.Export).Count() > 0)
                    {
                        auditReasons = connection.GetAuditReasons(AuditEventType.Export)
                            .Select(reason => new MyAuditReason
                            {
                                text = reason.ReasonText,
                                id = reason.Id
                            })
                            .ToArray()
                        ;
                    }

                    InjectData(new PageData
                    {
                        auditReasons = auditReasons,
                        exportToken = exportToken.ToString()
                    });
                }
            }

            // The includers receive the repository name, and ContextJson holds that name as a
            // serialized BrowseContext.
            CssIncluder.RepoName = repoName;
            FontCss.RepoName = repoName;
            ScriptIncluderPreReqs.RepoName = repoName;
            ScriptIncluderElectronicFile.RepoName = repoName;

            JavaScriptSerializer json = new JavaScriptSerializer();
            ContextJson = json.Serialize(new BrowseContext
            {
                repository = repoName
            });
        }

        /// <summary>
        /// The lowercase property names become the JSON keys text and id when serialized.
        /// </summary>
        private class MyAuditReason
        {
            public string text { get; set; }
            public int id { get; set; }
        }

        /// <summary>
        /// Serializes the object to JSON, escapes it with AngularEscape and stores it in the
        /// controller element's dialog-data attribute. A null object leaves the attribute
        /// untouched.
        /// </summary>
        private void InjectData(object o)
        {
            if (o != null)
            {
                ElectronicFileController.Attributes["dialog-data"] = StringUtil.AngularEscape(new JavaScriptSerializer().Serialize(o));
            }
        }

        /// <summary>
        /// The data injected for the export dialog: the export token as a string and the optional
        /// audit reasons.
        /// </summary>
        private class PageData
        {
            public string exportToken { get; set; }
            public MyAuditReason[] auditReasons { get; set; }
        }

        [Serializable]
        public class BrowseContext
        {
            public string repository;
        }
    }
}
