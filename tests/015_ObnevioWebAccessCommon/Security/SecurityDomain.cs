using System;
using System.Linq;
using System.Security.Principal;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using Contracts.WebAccess;
using WebAccessServices.HttpHandlers;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Export;

namespace Obnevio.Tests.Security
{
    /// <summary>
    /// The web app's side of the security jobs, signed in behind the licence check. Results come
    /// back as text.
    /// </summary>
    public sealed partial class SecurityDomain : WebAccessDomain
    {
        private WARepository Repo { get { return Repository(WebAccessSite<SecurityDomain>.Repository); } }

        /// <summary>Signs the browser session out and in again as another user, with that user's repository session (made elsewhere).</summary>
        public void SwitchUser(string connectionString)
        {
            Obnevio.RepositoryAccess.Session session = Obnevio.RepositoryAccess.Session.CreateFromSerializedLFConnectionString(connectionString);
            WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(WebAccessSite<SecurityDomain>.Repository);
            // the browser session's previous user is signed out first
            typeof(WARepository).GetMethod("TerminateConnection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(repo, null);
            typeof(WARepository).GetProperty("Session").GetSetMethod(true).Invoke(repo, new object[] { session });
            WebAccessSession.GetSessionObject(Session).CurrentTrusteeSID = session.UserIdentity.Value;
        }

        /// <summary>Makes a folder below the folder with the id; returns its id.</summary>
        public int CreateFolder(int parentId, string name)
        {
            var folder = new FolderInfo(Repo.Session);
            folder.Create(Folder.GetFolderInfo(parentId, Repo.Session), name, EntryNameOption.None);
            return folder.Id;
        }

        /// <summary>What the access rights page shows of an entry: its summary and one line per access control entry.</summary>
        public string ReadRights(int entryId)
        {
            return Try(() =>
            {
                EntryInfo entry = Repo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.OpenShortcut);
                EntryARInfo info = AccessRightsHelpers.GetEntryARInfo(Repo, entry);
                string aces = string.Join("; ", AccessControlEntry.GetAssignedAceList(entry.GetAccessControl(), true)
                    .Select(ace => string.Format("{0} {1} {2} +{3} -{4}", ace.Trustee.AccountName, ace.EntryAccessScope, ace.InheritedFrom ?? "own",
                        Abbreviations(r => ace.get_Allow(r)), Abbreviations(r => ace.get_Deny(r))))
                    .OrderBy(s => s));
                return string.Format("{0} read={1} write={2} inherit={3} | {4}", info.entryFullPath, info.canReadSecurity, info.canWriteSecurity, info.inheritParents, aces);
            });
        }

        /// <summary>
        /// Sets the rights an account is allowed and denied on an entry for a scope, as the access
        /// rights page saves one changed row: "saved", or the error.
        /// </summary>
        public string ChangeRights(int entryId, string sid, EntryAccessScope scope, string allow, string deny)
        {
            return Try(() =>
            {
                EntryInfo entry = Repo.OpenEntries.GetEntry(entryId, OpenOption.ReadWrite, ShortcutOption.OpenShortcut);
                EntrySecurity security = entry.GetAccessControl();
                AccessControlEntry ace = AccessControlEntry.GetAssignedAceList(security, true)
                    .FirstOrDefault(a => a.Trustee.ToSecurityIdentifier().Value == sid && a.EntryAccessScope == scope && a.InheritedFrom == null)
                    ?? new AccessControlEntry(security, new AccountReference(new SecurityIdentifier(sid), entry.Session), scope);
                ace.SetAllowedRights(Rights(allow));
                ace.SetDeniedRights(Rights(deny));
                entry.SetAccessControl(security);
                entry.Save();
                return "saved";
            });
        }

        /// <summary>Makes an entry keep (or stop keeping) the rights of its folders, as the access rights page saves its inherit box.</summary>
        public string SetInherit(int entryId, bool inherit)
        {
            return Try(() =>
            {
                EntryInfo entry = Repo.OpenEntries.GetEntry(entryId, OpenOption.ReadWrite, ShortcutOption.OpenShortcut);
                EntrySecurity security = entry.GetAccessControl();
                security.SetAccessRuleProtection(!inherit, false);
                entry.SetAccessControl(security);
                entry.Save();
                return "saved";
            });
        }

        /// <summary>The access token report of a trustee (null: of the signed-in user): groups, feature rights and privileges.</summary>
        public string AccessToken(string sid)
        {
            return Try(() =>
            {
                WAAccessToken token = AccessTokenHelpers.GetAccessToken(Repo, sid == null ? null : new LfPortable.Security.Principal.LFSecurityIdentifier(sid));
                return string.Format("groups={0}; features={1}; privileges={2}", string.Join(",", token.Groups.Select(g => g.DisplayName).OrderBy(g => g)),
                    string.Join(",", token.FeatureRights), string.Join(",", token.Privileges));
            });
        }

        /// <summary>
        /// Adds a custom action shown on the folder browser's toolbar, as the administration page
        /// does: the new action's id, or the error.
        /// </summary>
        public string AddCustomAction(string title, string script, bool publish)
        {
            return Try(() =>
            {
                WACustomActions.AddCustomAction(Repo, new CustomAction { Title = title, ActionScript = script, Publish = publish }, new[] { CustomToolType.FolderBrowserToolbar });
                return WACustomActions.GetCustomActionConfiguration(Repo).CustomActions.Last().Id;
            });
        }

        /// <summary>The custom actions a user's page gets: "title (toolbar ids)" a action.</summary>
        public string CustomActionsOfPages()
        {
            return Try(() =>
            {
                CustomActionConfiguration config = WACustomActions.GetCustomActions(Repo);
                return string.Join("; ", config.CustomActions.Select(a => a.Title + " " + a.ActionScript)) + " | "
                    + string.Join("; ", config.CustomActionMenus.Select(m => m.Key + "=" + m.Value.Actions.Count));
            });
        }

        /// <summary>The access rights page's table of an entry (AccessRightsService.GetAccessControlTable): "trustee scope inherited-from".</summary>
        public string AccessControlTable(int entryId)
        {
            return Try(() =>
            {
                EnterRequest();
                return string.Join("; ", new AccessRightsService().GetAccessControlTable(WebAccessSite<SecurityDomain>.Repository, entryId, true)
                    .Select(row => row.trustee.AccountName + " " + row.scopeVal + " " + (row.isInherited ? row.inherited : "own")).OrderBy(r => r));
            });
        }

        /// <summary>
        /// Saves one changed row of the access rights page (AccessRightsService.ACEChanges): the
        /// account's allowed and denied rights for a scope. "saved", or the error.
        /// </summary>
        public string ChangeRightsThroughService(int entryId, string sid, EntryAccessScope scope, string allow, string deny)
        {
            return Try(() =>
            {
                EnterRequest();
                EntryRights allowed = Rights(allow), denied = Rights(deny);
                object[] rights = AccessRightsHelpers.GetValidEntryAccessRights(Repo.Server)
                    .Select(r => (object)new object[] { (int)r, (allowed & r) == r, (denied & r) == r }).ToArray();
                var change = new AccessControlEntryChange { Sid = sid, Scope = (int)scope, OldScope = (int)scope, AccessRights = rights };
                var result = (AccessRightsPageDialogResult)new AccessRightsService().ACEChanges(WebAccessSite<SecurityDomain>.Repository, new[] { change }, entryId, true, true);
                return result.Success ? "saved" : result.Message;
            });
        }

        /// <summary>The rights a trustee has on an entry as the effective rights page lists them (AccessRightsService.GetEffectiveRightsTable).</summary>
        public string EffectiveRightsThroughService(int entryId, string trusteeName, string sid)
        {
            return Try(() =>
            {
                EnterRequest();
                List<RightsGranted> rows = new AccessRightsService().GetEffectiveRightsTable(WebAccessSite<SecurityDomain>.Repository, entryId, trusteeName, sid, true);
                return string.Join(",", rows.Where(r => r.Granted).Select(r => AccessRightsHelpers.GetEntryAccessRightAbbreviation((EntryRights)r.AccessRight)));
            });
        }

        /// <summary>The business processes the user may start (BusinessProcessService.GetStartableProcesses): "name: instructions".</summary>
        public string StartableProcesses()
        {
            return Try(() =>
            {
                EnterRequest();
                return string.Join("; ", new BusinessProcessService().GetStartableProcesses(WebAccessSite<SecurityDomain>.Repository, false)
                    .Select(bp => bp.Name + ": " + bp.Instructions + (bp.CanStart ? "" : " (cannot start)")));
            });
        }

        /// <summary>Starts a business process on an entry (BusinessProcessService.StartProcess): "started", or the error.</summary>
        public string StartProcess(int processId, int entryId)
        {
            return Try(() =>
            {
                EnterRequest();
                return new BusinessProcessService().StartProcess(WebAccessSite<SecurityDomain>.Repository, processId, new[] { entryId }) ?? "started";
            });
        }

        /// <summary>Runs a custom action through the web app's custom actions service: its message, or the error.</summary>
        public string PerformCustomAction(string actionId, string argName, string argValue)
        {
            return Try(() =>
            {
                EnterRequest();
                IDictionary<string, object> result = new Obnevio.WebAccess.CustomActionsWebService().PerformCustomAction(actionId, new Dictionary<string, object> { { argName, argValue } });
                return (string)result["message"];
            });
        }

        /// <summary>The rights the signed-in user has on an entry, by abbreviation.</summary>
        public string MyRights(int entryId)
        {
            return Try(() =>
            {
                EntryRights rights = Repo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.OpenShortcut).GetEffectiveRights();
                return Abbreviations(r => (rights & r) == r);
            });
        }

        /// <summary>
        /// Runs the entry rights audit report of the entries for the trustees (SIDs) with the rights
        /// columns (abbreviations), with the options SecurityReportService gives it, waits for it and
        /// downloads it: "file name|mime type|text", or how it ended.
        /// </summary>
        public string EntryRightsReport(int[] ids, string[] sids, string[] columnCodes, GenerateReportListingType listingType)
        {
            return SecurityReport("EntryRights", ids, sids, columnCodes, listingType);
        }

        /// <summary>
        /// Runs a security report ("EntryRights", "UserRights" or "AccessToken") as SecurityReportService
        /// starts it, waits for it and downloads it: "file name|mime type|text", or how it ended.
        /// </summary>
        public string SecurityReport(string kind, int[] ids, string[] sids, string[] columnCodes, GenerateReportListingType listingType)
        {
            return Try(() =>
            {
                EnterRequest();
                // the folder the web app's start makes for the reports
                Directory.CreateDirectory(WAConfigHelper.GetTempDirectoryPath() + "\\Reports");
                var options = new SecurityReportOptions
                {
                    m_ids = ids,
                    m_listingType = listingType,
                    m_includeSubfolders = kind == "UserRights",
                    m_trustees = (sids ?? new string[0]).Select(sid => new GroupedTrusteeListItem(new AccountReference(new SecurityIdentifier(sid), Repo.Session))).ToList(),
                    m_listingRowFormatter = "<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n",
                    m_tableCellFormatter = "<td {1}>{0}</td>",
                    m_includedRights = columnCodes.Select(AccessRightsHelpers.LookupEntryAccessRightAbbreviation).Where(r => r > 0).ToList(),
                    m_integrationRights = new List<IntegrationAccessRight>(),
                };
                TrusteeListItem[] trustees = sids == null ? null : options.m_trustees.ToArray();
                Token token = kind == "EntryRights" ? ExportServiceManager.Instance.StartEntryRightsAuditReport(Repo, Session.SessionID, options)
                    : kind == "UserRights" ? ExportServiceManager.Instance.StartUserEffectiveRightsReport(Repo, Session.SessionID, trustees, options)
                    : ExportServiceManager.Instance.StartAccessTokenReport(Repo, Session.SessionID, trustees, options);
                ExportEntry entry;
                DateTime until = DateTime.Now.AddSeconds(60);
                while ((entry = ExportServiceManager.Instance.GetExportEntry(token, Repo, true)).Status.State != ExportState.EXPORTED && DateTime.Now < until)
                {
                    if (entry.Status.State == ExportState.FAILED)
                    {
                        return "FAILED: " + entry.Status.FailMsg;
                    }
                    System.Threading.Thread.Sleep(100);
                }
                return entry.Name + "|" + entry.MimeType + "|" + File.ReadAllText(ExportServiceManager.Instance.DataStore.GetLocalFile(entry));
            });
        }

        /// <summary>Makes a document under the root folder; returns its id.</summary>
        public int CreateDocument(string name)
        {
            var doc = new DocumentInfo(Repo.Session);
            doc.Create(Folder.GetRootFolder(Repo.Session), name, "DEFAULT", EntryNameOption.AutoRename);
            return doc.Id;
        }

        /// <summary>Makes a document under the root folder and puts it under version control (its first version); returns its id.</summary>
        public int CreateVersionedDocument(string name)
        {
            int id = CreateDocument(name);
            Document.GetDocumentInfo(id, Repo.Session).PutUnderVersionControl();
            return id;
        }

        /// <summary>Deletes a version as the version history dialog does (VersioningService.DeleteVersion): the answer or the error, then the versions left.</summary>
        public string DeleteVersionThroughService(int docId, int version)
        {
            string answer = Try(() =>
            {
                EnterRequest();
                return new VersioningService().DeleteVersion(WebAccessSite<SecurityDomain>.Repository, docId, new[] { version }, "", 0, null).ToString();
            });
            return answer + " | versions " + string.Join(",", Document.GetDocumentInfo(docId, Repo.Session).GetVersionHistory().Select(v => v.Version));
        }

        /// <summary>Sets the user's settings by attribute name ("[Settings]…"), as the options page saves them.</summary>
        public void SetUserSettings(params string[] namesAndValues)
        {
            var settings = Repo.SettingsCache.GetUserSettings(Repo, true);
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                settings.SetUserAttribute(namesAndValues[i], namesAndValues[i + 1]);
            }
            settings.Update();
        }

        /// <summary>The user picks the optional watermark with this number for exports, as the export dialog (ExportDisplay) saves it.</summary>
        public void ChooseExportWatermark(string number)
        {
            WatermarkDefinition.SetExportWatermark(Repo, number);
        }

        /// <summary>What the watermark picker (WatermarkSelection on ChooseWatermark) hands the dialog for a document: its dialog-data JSON.</summary>
        public string WatermarkChoices(int docId)
        {
            return Try(() =>
            {
                EnterRequest();
                var control = new Obnevio.WebAccess.Controls91.WatermarkSelection { RepositoryName = WebAccessSite<SecurityDomain>.Repository, EntryId = docId };
                var container = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                typeof(Obnevio.WebAccess.Controls91.WatermarkSelection).GetField("container", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, container);
                control.Page = new System.Web.UI.Page();
                typeof(System.Web.UI.Control).GetMethod("OnLoad", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
                return container.Attributes["dialog-data"];
            });
        }

        private string Abbreviations(Func<EntryRights, bool> has)
        {
            return string.Join(",", AccessRightsHelpers.GetValidEntryAccessRights(Repo.Server).Where(has).Select(AccessRightsHelpers.GetEntryAccessRightAbbreviation));
        }

        private static EntryRights Rights(string abbreviations)
        {
            return abbreviations.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Aggregate(EntryRights.None, (all, a) => all | AccessRightsHelpers.LookupEntryAccessRightAbbreviation(a));
        }
    }
}
