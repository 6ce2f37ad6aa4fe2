/*
 * Prepares the check-in dialog for a document. It resolves the entry from the repository name
 * ("r") and id ("i"), following a shortcut to its target, and shows the repository-prefixed path.
 * AddCheckinTypes then combines document, volume and parent-folder rights with the document's
 * version-control state, the repository's version-tracking option and an optional
 * "edoccheckinoption" request value. The result is a list of options with numeric values (0 new
 * version, 1 new document, 2 overwrite, 3 new document in link group), plus an initial choice,
 * whether the choice is locked, and an error flag. All of these are passed to the Angular master
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public class CheckInDocument : AngularDialog
    {
        public string RepositoryName = null;
        public int DocID = -1;

        protected System.Web.UI.WebControls.Label LFFilePathValue;
        protected System.Web.UI.WebControls.Label ErrorLabel;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                RepositoryName = Request.QueryString["r"];
                DocID = int.Parse(Request.QueryString["i"]);
                WARepository repository = ConnectionManager.GetConnectionManager(System.Web.HttpContext.Current.Session).GetRepositoryByName(RepositoryName, false);

                EntryInfo entry = Entry.GetEntryInfo(DocID, repository.Session);
                DocumentInfo docInfo = null;
                if (entry.EntryType == EntryType.fdlDocument)
                {
                    docInfo = (DocumentInfo)entry;
                }
                else if (entry.EntryType == EntryType.fdlShortcut)
                {
                    docInfo = (DocumentInfo)Entry.GetShortcutTarget(DocID, repository.Session);
                }

                // The repository name is joined directly to the document path, with no separator
                // added between them.
                LFFilePathValue.Text = String.Format("{0}{1}", RepositoryName, docInfo.Path);

                AddCheckinTypes(docInfo);

                Master.TitleKey = "CHECK_IN_PAGE_TITLE";
                Master.HelpFile = WAConfigHelper.GetHelpUrl("#Check%20In%20Check%20Out.htm");
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        private void AddCheckinTypes(DocumentInfo doc)
        {
            // Rights are gathered once and folded into three flags. canWrite needs Write on both
            // the document and its volume. Check-in also needs the CheckIn right, but only for a
            // document under version control. Saving as new needs Create on the parent folder.
            EntryRights docRights = doc.GetEffectiveRights();
            VolumeRights volRights = Volume.GetEffectiveRights(doc.VolumeName, doc.Session);
            EntryRights folderRights = doc.GetParentFolder().GetEffectiveRights();

            bool versionControlEnabled = doc.IsUnderVersionControl;

            bool canWrite = (((docRights & EntryRights.Write) == EntryRights.Write) && ((VolumeRights.Write & volRights) == VolumeRights.Write));
            bool allowCheckin = canWrite && (!versionControlEnabled || ((docRights & EntryRights.CheckIn) == EntryRights.CheckIn));
            bool allowSaveAsNew = canWrite && ((folderRights & EntryRights.Create) == EntryRights.Create);

            bool isLinkNeeded = false;

            // Lower-cased so the switch below can match its lower-case labels; a missing value
            // stays null or empty and matches none of them.
            string edocCheckinOption = Request.QueryString["edoccheckinoption"];
            if (!string.IsNullOrEmpty(edocCheckinOption))
            {
                edocCheckinOption = edocCheckinOption.ToLower();
            }

            //global rights
            WARepository repo = WASession.ConnectionManager.GetRepositoryByName(RepositoryName, false);

            var radioOptions = new List<Option>();
            // When the repository has version tracking off and the document is not under version
            // control, the new-version option is left out and check-in is turned off.
            if (!repo.RepositoryOptions.VersionTrackingDisabled || versionControlEnabled)
                radioOptions.Add(new Option(StringTable.GetString("SAVE_AS_NEW_VERSION"), 0, allowCheckin));
            else
                allowCheckin = false;

            //link enabled
            if (!versionControlEnabled)
            {
                var versionGroup = doc.TryGetVersionGroup();
                // && binds tighter than ||, so the link option applies when the document already
                // has versions in a version group, or whenever the request asks for "newlink". The
                // list is then cleared so that the link option replaces the new-version option.
                if (versionGroup != null && versionGroup.VersionCount > 0 || string.Equals(edocCheckinOption, "newlink", StringComparison.InvariantCultureIgnoreCase))
                {
                    isLinkNeeded = canWrite;
                    allowCheckin = false;
                    radioOptions.Clear();
                    radioOptions.Add(new Option(StringTable.GetString("SAVE_AS_NEW_DOCUMENT_IN_LINK_GROUP"), 3, isLinkNeeded));
                }
            }

            // These two options are always appended, each enabled by its own rights. Example: an
            // unversioned document whose group has 2 versions, with write rights but no Create on
            // the folder, ends with options 3 (enabled), 1 (disabled) and 2 (enabled).
            radioOptions.Add(new Option(StringTable.GetString("SAVE_AS_NEW_DOCUMENT"), 1, allowSaveAsNew));
            radioOptions.Add(new Option(StringTable.GetString("OVERWRITE_EXISTING_DOCUMENT"), 2, canWrite));

            // The default is the first allowed option in the order check-in, link group, new
            // document, overwrite; in the example above that is 3. If none is allowed, the error
            // text is shown and the value stays 0.
            int initialValue = 0;
            if (allowCheckin)
            {
                initialValue = 0;
                ErrorLabel.Visible = false;
            }
            else if (isLinkNeeded)
            {
                initialValue = 3;
                ErrorLabel.Visible = false;
            }
            else if (allowSaveAsNew)
            {
                initialValue = 1;
                ErrorLabel.Visible = false;
            }
            else if (canWrite)
            {
                initialValue = 2;
                ErrorLabel.Visible = false;
            }
            else
            {
                ErrorLabel.Text = StringTable.GetString("REQUESTED_OPERATION_FAILED_ACCESS_OR_FEATURE_RIGHTS_ERROR");
                ErrorLabel.Visible = true;
            }

            // ErrorLabel.Visible, set just above, doubles as the error state that is read here and
            // sent in the dialog data.
            bool selectEnabled = true;
            // A version-controlled document is always checked in as a new version, so the choice
            // is forced to 0 and locked.
            if (versionControlEnabled)
            {
                selectEnabled = false;
                initialValue = 0;
            }
            else if (!ErrorLabel.Visible)
            {
                // A requested option preselects and locks the choice only if that option is
                // allowed. Otherwise the default above stays and the user can still choose.
                switch (edocCheckinOption)
                {
                    case "newlink":
                        if (isLinkNeeded)
                        {
                            initialValue = 3;
                            selectEnabled = false;
                        }
                        break;
                    case "checkin":
                        if (allowCheckin)
                        {
                            initialValue = 0;
                            selectEnabled = false;
                        }
                        break;
                    case "newdocument":
                        if (allowSaveAsNew)
                        {
                            initialValue = 1;
                            selectEnabled = false;
                        }
                        break;
                    case "overwrite":
                        if (canWrite)
                        {
                            initialValue = 2;
                            selectEnabled = false;
                        }
                        break;
                }
            }

            Master.DialogData = new DialogData { initialValue = initialValue, options = radioOptions.ToArray(), error = ErrorLabel.Visible, selectEnabled = selectEnabled };
        }

        public new AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        /// <summary>
        /// Serializable shape handed to Master.DialogData: the option list, the starting value, and
        /// whether the select and the error are active.
        /// </summary>
        [Serializable]
        private class DialogData
        {
            public bool error { get; set; }
            public Option[] options { get; set; }
            public int initialValue { get; set; }
            public bool selectEnabled { get; set; }
        }

        /// <summary>
        /// One radio option: its localized label, its numeric value, and whether the user may pick
        /// it.
        /// </summary>
        [Serializable]
        private class Option
        {
            public Option(string name, int value, bool enabled)
            {
                this.name = name;
                this.value = value;
                this.enabled = enabled;
            }
            public string name { get; set; }
            public int value { get; set; }
            public bool enabled { get; set; }
        }
    }
}
