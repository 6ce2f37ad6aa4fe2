/*
 * Builds the check-out, check-in or new-version dialog for one document. OnLoad reads "i", "r" and
 * "m", resolves a shortcut to its target, picks the title, and fills DialogParams with the name,
 * path and comment. For check-in it also works out which check-in types the user's rights allow,
 * which one is preselected, and whether the choice is locked. The master page serializes
 * DialogParams into the dialog markup for the client.
 */
using System;
using System.Collections.Generic;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class CheckinCheckoutDocument : AngularDialog
    {
        public int Id { get; set; }
        public string Repository { get; set; }
        /// <summary>
        /// Set only from the "m" request value in OnLoad; false until then.
        /// </summary>
        bool m_checkoutMode = false;
        public bool CheckoutMode
        {
            get { return m_checkoutMode; }
        }

        /// <summary>
        /// Property names become the JSON keys of the dialog data.
        /// </summary>
        [Serializable]
        private class DialogParams
        {
            public string documentName { get; set; }
            public string path { get; set; }
            public string originalComment { get; set; }
            public string versionLabels { get; set; }
            public bool requiresUpload { get; set; }
            public bool versionControlled { get; set; }
            public CheckinType[] checkinTypes { get; set; }
            public string errorText { get; set; }
            public int defaultCheckinType { get; set; }
            public bool selectEnabled { get; set; }
        }

        [Serializable]
        private class CheckinType
        {
            /// <summary>
            /// One check-in choice: its localized label, its EDocCheckinOption value as an int, and
            /// whether the user may pick it.
            /// </summary>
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
        /// Requires Id and Repository to be set first; the final cast throws if the entry or
        /// shortcut target is not a document.
        /// </summary>
        private DocumentInfo GetDocument()
        {
            // Id may point to a shortcut; in that case the target document is used.

            WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(Repository, false);
            EntryInfo doc = Entry.GetEntryInfo(Id, repo.Session);
            if (doc.EntryType == EntryType.Shortcut)
            {
                doc = Entry.GetShortcutTarget(Id, repo.Session);
            }
            return (DocumentInfo)doc;
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // A missing "i", "r" or "m" makes ToString throw on null; every failure in this
                // method is logged and rethrown.
                Id = int.Parse(Request["i"].ToString());
                Repository = Request["r"].ToString();

                WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(Repository, false);

                string mode = Request["m"].ToString();
                // Only "co" and "ci" are accepted; any other value aborts the page.
                if (mode == "co")
                {
                    m_checkoutMode = true;
                }
                else if (mode == "ci")
                {
                    m_checkoutMode = false;
                }
                else
                {
                    throw new Exception("Invalid checkin/checkout mode");
                }

                DocumentInfo docInfo = GetDocument();
                if (m_checkoutMode)
                {
                    Master.TitleKey = "CHECK_OUT_PAGE_TITLE";
                }
                else
                {
                    // Check-in of a version-controlled document is titled as creating a new
                    // version.
                    if (docInfo.IsUnderVersionControl)
                    {
                        Master.TitleKey = "NEW_VERSION";
                    }
                    else
                    {
                        Master.TitleKey = "CHECK_IN_PAGE_TITLE";
                    }
                }

                string versionComment = Request.QueryString["versioncomment"];
                PersistentLock pLock = docInfo.PersistentLock;
                DialogParams dialog = new DialogParams();

                // comment
                if (string.IsNullOrEmpty(versionComment))
                {
                    // An explicit versioncomment query value wins; otherwise the comment stored on
                    // the persistent lock is reused, and if neither exists the comment stays null.
                    if (docInfo.IsPersistentlyLocked && pLock != null)
                    {
                        dialog.originalComment = pLock.Comment;
                    }
                }
                else
                {
                    dialog.originalComment = versionComment;
                }

                // Only check-in of a non-versioned document asks the client to upload a file.
                if (!m_checkoutMode && !docInfo.IsUnderVersionControl)
                {
                    dialog.requiresUpload = true;
                }
                dialog.versionControlled = docInfo.IsUnderVersionControl;

                dialog.documentName = docInfo.Name;
                EntryPath path = new EntryPath(docInfo.Path);
                // The path text is the repository name, the base path and a trailing backslash,
                // then the name; for example, repository "R", base path "\A" and name "Doc" give
                // "R\A\Doc".
                string documentpath = Repository + path.BasePath;
                if (!documentpath.EndsWith(@"\"))
                    documentpath += @"\";
                dialog.path = documentpath + docInfo.Name;

                // checkin type
                if (!m_checkoutMode)
                {
                    // Entry, volume and parent-folder rights decide which check-in types are
                    // enabled.
                    EntryRights entryRights = docInfo.GetEffectiveRights();
                    VolumeRights volumeRights = Volume.GetEffectiveRights(docInfo.VolumeName, docInfo.Session);
                    EntryRights parentRights = docInfo.GetParentFolder().GetEffectiveRights();

                    bool canAddVersion = docInfo.IsUnderVersionControl;
                    // Any check-in needs Edit on the entry and Add on the volume.
                    bool canAddDoc = ((entryRights & EntryRights.Edit) == EntryRights.Edit) && ((volumeRights & VolumeRights.Add) == VolumeRights.Add);
                    // A new version additionally needs EditVersionControlInfo, but only when the
                    // document is already versioned.
                    bool canNewVersion = (canAddDoc && (!canAddVersion || ((entryRights & EntryRights.EditVersionControlInfo) == EntryRights.EditVersionControlInfo)));
                    // A new document additionally needs CreateChildDocument on the parent folder.
                    bool canNewDoc = (canAddDoc && ((parentRights & EntryRights.CreateChildDocument) == EntryRights.CreateChildDocument));
                    bool canNewLinkedDoc = false;
                    string option = Request.QueryString["edoccheckinoption"];
                    // Lowercased so the switch below matches in any case; a null option matches no
                    // case.
                    if (!string.IsNullOrEmpty(option)) option = option.ToLower();

                    List<CheckinType> checkinTypes = new List<CheckinType>();
                    // The version choice is listed when version tracking is on or the document is
                    // already versioned; otherwise canNewVersion is cleared so it can't become the
                    // default.
                    if (!repo.RepositoryOptions.VersionTrackingDisabled || canAddVersion)
                    {
                        checkinTypes.Add(new CheckinType(StringTable.GetString("SAVE_AS_NEW_VERSION"), (int)EDocCheckinOption.AddVersion, canNewVersion));
                    }
                    else
                    {
                        canNewVersion = false;
                    }

                    // Overwrite and new document are always listed, and their enabled flags carry
                    // the rights, so a disallowed choice still appears with enabled set to false.
                    checkinTypes.Add(new CheckinType(StringTable.GetString("OVERWRITE_EXISTING_DOCUMENT"), (int)EDocCheckinOption.OverwriteDocument, canAddDoc));
                    checkinTypes.Add(new CheckinType(StringTable.GetString("SAVE_AS_NEW_DOCUMENT"), (int)EDocCheckinOption.Document, canNewDoc));

                    // add linked document if it currently is in a linked group, or the edoc option is set to newlink 
                    if (!canAddVersion)
                    {
                        // Only non-versioned documents can get the linked choice: when the
                        // document is already in a version group with at least one version, or
                        // when edoccheckinoption is "newlink". When listed, it is always enabled.
                        VersionGroup newVerInfo = docInfo.TryGetVersionGroup();
                        if ((newVerInfo != null && newVerInfo.VersionCount > 0) || string.Equals(option, "newlink", StringComparison.InvariantCultureIgnoreCase))
                        {
                            canNewLinkedDoc = true;
                            checkinTypes.Add(new CheckinType(StringTable.GetString("SAVE_AS_NEW_DOCUMENT_IN_LINK_GROUP"), (int)EDocCheckinOption.NewLinkedDocument, canNewLinkedDoc));
                        }
                    }

                    string errorMessage = "";
                    int defaultCheckinType = 0;
                    // Default priority is new version, then new linked document, then new
                    // document, then overwrite; if none is allowed, the error text is set and the
                    // default stays 0. Example: a non-versioned document with Edit and Add rights
                    // but no CreateChildDocument on the parent, with tracking on, defaults to
                    // AddVersion.
                    if (canNewVersion)
                        defaultCheckinType = (int)EDocCheckinOption.AddVersion;
                    else if (canNewLinkedDoc)
                        defaultCheckinType = (int)EDocCheckinOption.NewLinkedDocument;
                    else if (canNewDoc)
                        defaultCheckinType = (int)EDocCheckinOption.Document;
                    else if (canAddDoc)
                        defaultCheckinType = (int)EDocCheckinOption.OverwriteDocument;
                    else
                        errorMessage = StringTable.GetString("REQUESTED_OPERATION_FAILED_ACCESS_OR_FEATURE_RIGHTS_ERROR");

                    bool selectEnabled = true;
                    // A versioned document always checks in as a new version, and the choice is
                    // locked.
                    if (canAddVersion)
                    {
                        selectEnabled = false;
                        defaultCheckinType = (int)EDocCheckinOption.AddVersion;
                    }
                    else if (string.IsNullOrEmpty(errorMessage))
                    {
                        // edoccheckinoption can force a default and lock the choice, but only when
                        // the matching right holds; an unknown option or a missing right keeps the
                        // computed default and leaves the choice open.
                        switch (option)
                        {
                            case "newlink":
                                if (canNewLinkedDoc)
                                {
                                    defaultCheckinType = (int)EDocCheckinOption.NewLinkedDocument;
                                    selectEnabled = false;
                                }
                                break;

                            case "checkin":
                                if (canNewVersion)
                                {
                                    defaultCheckinType = (int)EDocCheckinOption.AddVersion;
                                    selectEnabled = false;
                                }
                                break;

                            case "newdocument":
                                if (canNewDoc)
                                {
                                    defaultCheckinType = (int)EDocCheckinOption.Document;
                                    selectEnabled = false;
                                }
                                break;

                            case "overwrite":
                                if (canAddDoc)
                                {
                                    defaultCheckinType = (int)EDocCheckinOption.OverwriteDocument;
                                    selectEnabled = false;
                                }
                                break;
                        }
                    }

                    dialog.defaultCheckinType = defaultCheckinType;
                    dialog.checkinTypes = checkinTypes.ToArray();
                    dialog.errorText = errorMessage;
                    dialog.selectEnabled = selectEnabled;
                }

                // In checkout mode only the name, path, comment and versionControlled are filled,
                // and the check-in fields keep their defaults.
                Master.DialogData = dialog;
                Master.HelpFile = WAConfigHelper.GetHelpUrl("#Check%20In%20Check%20Out.htm");
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
    }
}
