/*
 * Back end of the check-in dialog for a checked-out electronic document named by the id query
 * value. Once the session is connected it stores the repository name and login info as JSON in
 * ContextJson. It then tests that the document is not locked and is persistently locked by the
 * current user; if either test fails, only a reason message and the entry's name, path and icon
 * are injected. Otherwise it works out which check-in modes the user's rights and the document's
 * version-control state allow, preselects one from the mode request value, and injects the full
 * set into the controller's dialog-data attribute. A missing document or an unknown repository
 * becomes an injected reason; other exceptions are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using System.Web.Services;
using Obnevio.RepositoryAccess;
using Brettle.Web.NeatUpload;
using Obnevio.Imaging;
using System.IO;
using System.Web.SessionState;
using System.Xml.XPath;
using ReadAccess = Obnevio.RepositoryAccess.AccessRequest;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Task = System.Threading.Tasks.Task;
using System.Web.Script.Serialization;
using System.Security.Principal;

namespace Obnevio.WebAccess
{
    public class ElectronicFileCheckIn : ConnectedPage
    {
        protected ScriptIncluder ScriptIncluderPreReqs;
        protected ScriptIncluder ScriptIncluderElectronicFile;
        protected HtmlGenericControl ElectronicFileCheckInController;
        protected HtmlGenericControl MsgOpWarning;
        protected LocalizedButton submitButton;

        /// <summary>
        /// Stays null unless the connection check passes, since it is assigned only after that
        /// point.
        /// </summary>
        protected string ContextJson { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // This parse runs before the try, so a missing or non-numeric id propagates without
            // being logged here or turned into a dialog message.
            int entryId = int.Parse(Request.QueryString["id"]);
            string repoName = RepositoryName;
            try
            {
                // After sign-in, the login page sends the user back to this same page with the
                // original query string.
                string dest = string.Format("Login.aspx?destURL={0}", Server.UrlEncode("ElectronicFileCheckIn.aspx" + Request.Url.Query));
                // A false result ends the load with no data injected and ContextJson unset.
                if (!ConnectionManager.CheckConnected(Context, repoName, dest))
                    return;

                var repo = ConnectionManager.GetRepositoryHelper(Page.Session, repoName);
                // Login info is gathered for this one repository only.
                var _loginInfos = ConnectionData.GetLoginInfo(new WARepository[] { repo }, false);

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                ContextJson = serializer.Serialize(new BrowseContext
                {
                    repository = repoName,
                    loginInfos = _loginInfos,
                });

                // PostBack for resubmitting edoc document
                MsgOpWarning.Visible = !string.IsNullOrEmpty(Request.QueryString["msgwarning"]);

                using (DocumentInfo docInfo = Document.GetDocumentInfo(entryId, repo.Session))
                {
                    EntryRights rights = docInfo.GetEffectiveRights();
                    EntryListingSettings els = new EntryListingSettings();
                    els.AddColumn(SystemColumn.Name);
                    els.AddColumn(SystemColumn.EntryInfoEntryLocked);
                    using (SingleEntryListing listing = new SingleEntryListing(entryId, els, repo.Session))
                    {
                        bool valid = true;
                        string invalidReason = "";
                        // The two tests run in turn and the second overwrites the reason. A
                        // document that is locked and also not checked out by this user shows the
                        // checked-out-owner message.
                        if (docInfo.IsLocked)
                        {
                            valid = false;
                            invalidReason = StringTable.GetString("CHECKIN_PAGE_ERROR_LOCK_OWNER").Replace("{0}", docInfo.Name);
                        }
                        // The || short-circuits, so PersistentLock is read only when a persistent
                        // lock exists. Its owner must equal the current session's user identity.
                        if (!docInfo.IsPersistentlyLocked || docInfo.PersistentLock.Owner != repo.SessionAdapter.UserIdentity)
                        {
                            valid = false;
                            invalidReason = StringTable.GetString("CHECKIN_PAGE_ERROR_CHECKED_OUT_OWNER").Replace("{0}", docInfo.Name);
                        }
                        if (!valid)
                        {
                            // unauthorized - send object so dialog can render name and icon
                            InjectData(new PageData
                            {
                                id = entryId,
                                repository = repoName,
                                canCheckIn = valid,
                                checkinNotAllowedReason = invalidReason,
                                entryName = docInfo.Name,
                                entryPath = docInfo.Path,
                                iconPath = EntryHelper.GetIconPathFromEntry(repo, docInfo.Id),
                            });
                        }
                        else
                        {
                            // The volume id is looked up by the parent folder's volume name
                            // through the repository's volume cache.
                            var volumeId = repo.VolumeCache.GetVolumeInfo(docInfo.GetParentFolder().VolumeName, repo).Id;
                            EntryRights entryEffectiveRights = docInfo.GetEffectiveRights();
                            EntryRights parentFolderEffectiveRights = ((FolderInfo)docInfo.GetParentFolder()).GetEffectiveRights();
                            VolumeRights volumeEffectiveRights = Volume.GetEffectiveRights(docInfo.VolumeName, docInfo.Session);
                            bool isVC = docInfo.IsUnderVersionControl;
                            // Every check-in mode below depends on this: Write on the entry and
                            // Modify on the volume.
                            bool checkoutRights = (entryEffectiveRights & ReadAccess.Write) == ReadAccess.Write && (volumeEffectiveRights & AccessRequest.Modify) == AccessRequest.Modify;
                            // Without version control, checkoutRights is enough; with it,
                            // ModifyContentAndMetadata on the entry is needed as well.
                            bool newVersionButton = checkoutRights && (!isVC || ((entryEffectiveRights & AccessRequest.ModifyContentAndMetadata) == AccessRequest.ModifyContentAndMetadata));
                            // A new document goes into the parent folder, so CreateEntry on that
                            // folder is required.
                            bool newDocumentButton = checkoutRights && (parentFolderEffectiveRights & AccessRequest.CreateEntry) == AccessRequest.CreateEntry;
                            bool newEntryLinkButton = false;
                            List<CheckinType> checkinTypes = new List<CheckinType>();
                            // The new-version mode is listed when version tracking is not disabled
                            // for the repository or the document is already under version control;
                            // otherwise it is left out of the list.
                            if (repo.RepositoryOptions.VersionTrackingDisabled == false || isVC == true)
                                checkinTypes.Add(new CheckinType(StringTable.GetString("SAVE_AS_NEW_VERSION"), (int)EDocCheckinOption.AddVersion, newVersionButton));
                            else
                                newVersionButton = false;
                            // The link-group mode appears only for documents not under version
                            // control that belong to a version group with at least one version.
                            // When it appears, it is always enabled.
                            if (!isVC)
                            {
                                VersionGroup versionGroup = docInfo.TryGetVersionGroup();
                                if (versionGroup != null && versionGroup.VersionCount > 0)
                                {
                                    newEntryLinkButton = true;
                                    checkinTypes.Add(new CheckinType(StringTable.GetString("SAVE_AS_NEW_DOCUMENT_IN_LINK_GROUP"), (int)EDocCheckinOption.NewLinkedDocument, newEntryLinkButton));
                                }
                            }
                            // The new-document and overwrite modes are always listed, each enabled
                            // by its own right. The list order is new version, link group, new
                            // document, overwrite, minus any modes left out.
                            checkinTypes.Add(new CheckinType(StringTable.GetString("SAVE_AS_NEW_DOCUMENT"), (int)EDocCheckinOption.Document, newDocumentButton));
                            checkinTypes.Add(new CheckinType(StringTable.GetString("OVERWRITE_EXISTING_DOCUMENT"), (int)EDocCheckinOption.OverwriteDocument, checkoutRights));
                            string selectedType = "";
                            // Request["mode"] is looked up across the request collections. An
                            // absent or unrecognised mode leaves selectedType empty. A recognised
                            // one yields the option's integer as text, which may name a mode that
                            // is absent from the list.
                            switch (Request["mode"])
                            {
                                // "checkin" with no suffix selects the same new-version mode as
                                // "checkin-newversion".
                                case "checkin":
                                case "checkin-newversion":
                                    selectedType = ((int)EDocCheckinOption.AddVersion).ToString();
                                    break;
                                case "checkin-newlink":
                                    selectedType = ((int)EDocCheckinOption.NewLinkedDocument).ToString();
                                    break;
                                case "checkin-newdocument":
                                    selectedType = ((int)EDocCheckinOption.Document).ToString();
                                    break;
                                case "checkin-overwrite":
                                    selectedType = ((int)EDocCheckinOption.OverwriteDocument).ToString();
                                    break;
                            }

                            InjectData(new PageData
                            {
                                id = entryId,
                                repository = repoName,
                                isVersionControlled = isVC,
                                canCheckIn = valid,
                                parentId = docInfo.ParentId,
                                volumeId = volumeId,
                                entryName = docInfo.Name,
                                entryPath = docInfo.Path,
                                iconPath = EntryHelper.GetIconPathFromEntry(repo, docInfo.Id),
                                checkinTypes = checkinTypes.ToArray(),
                                selectedType = selectedType
                            }); ;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Data injected here has only the flag and the reason set; id, names and path keep
                // their default values.
                if (ex is ObjectNotFoundException)
                {
                    InjectData(new PageData { canCheckIn = false, checkinNotAllowedReason = StringTable.GetString("CHECKIN_PAGE_ERROR_DOCUMENT_NOT_FOUND") });
                }
                else if (ex.Message.StartsWith("unknown repository"))
                {
                    InjectData(new PageData { canCheckIn = false, checkinNotAllowedReason = StringTable.GetString("CHECKIN_PAGE_ERROR_REPO_NOT_FOUND") });
                }
                else
                {
                    // log and throw all other exceptions that we don't know what to do with
                    Logger.LogImportantException(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Injects an angular-escaped JSON representation of an Object into the dialog_data element
        /// </summary>
        void InjectData(object o)
        {
            if (o != null)
            {
                ElectronicFileCheckInController.Attributes["dialog-data"] = StringUtil.AngularEscape((new System.Web.Script.Serialization.JavaScriptSerializer()).Serialize(o));
            }
        }

        /// <summary>
        /// Each option reaches the dialog as its label, its numeric EDocCheckinOption value and
        /// whether it can be chosen.
        /// </summary>
        [Serializable()]
        private class CheckinType
        {
            public CheckinType(string name, int value, bool enabled)
            {
                this.name = name;
                this.value = value;
                this.enabled = enabled;
            }
            public string name { get; set; }
            public int value { get; set; }
            public bool enabled { get; set; }
        }

        /// <summary>
        /// Shared by the refusal, success and error paths. Fields a path does not set serialize
        /// with their defaults, such as 0 for parentId and null for checkinTypes.
        /// </summary>
        private class PageData
        {
            public int id { get; set; }
            public string repository { get; set; }
            public bool canCheckIn { get; set; }
            public string checkinNotAllowedReason { get; set; }
            public bool isVersionControlled { get; set; }
            public int parentId { get; set; }
            public int volumeId { get; set; }
            public string entryName { get; set; }
            public string entryPath { get; set; }
            public string iconPath { get; set; }
            public CheckinType[] checkinTypes { get; set; }
            public string selectedType { get; set; }
        }

        /// <summary>
        /// Serialized into ContextJson, separate from the dialog-data attribute.
        /// </summary>
        [Serializable()]
        private class BrowseContext
        {
            public string repository;
            public Dictionary<string, LoginInfo> loginInfos;
        }
    }
}
