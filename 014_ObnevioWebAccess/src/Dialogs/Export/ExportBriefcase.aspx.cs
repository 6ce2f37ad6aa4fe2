/*
 * Prepares the Download Briefcase dialog by working out a default briefcase name and the initial
 * checkbox states, then passing them to the Angular master dialog as DialogData. A single id in
 * "i" maps to a fixed string, the repository's display name or an entry's name. Several ids keep
 * the generic selected-entries name, and no ids with a search id in "sh" give the search-results
 * name. Characters that are invalid in file names are then replaced with underscores, and any
 * error is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;
using System.IO;

namespace Obnevio.WebAccess.Dialogs.Export
{
    public class ExportBriefcaseDialog : Obnevio.WebAccess.AngularDialog
    {
        protected Localizer EncryptLabel;
        protected Localizer SignLabel;
        protected Localizer Localizer1;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                var dialogData = new Dictionary<string, object>();
                // Query values: "r" is the repository name, "i" the comma-separated entry ids,
                // "sh" the search id, and "subview" the records subview used with id -7.
                string repoName = Request["r"];
                string ids = Request["i"];
                string searchId = Request["sh"];
                string subView = Request["subview"];
                WARepository repo = ConnectionManager.GetConnectionManager(this.Context.Session).GetRepositoryByName(repoName, false);
                // Supplies the stored include-subfolders setting shown as the dialog's default.
                WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                string briefcaseName = StringTable.GetString("SELECTED_ENTRIES");

                if (!String.IsNullOrEmpty(ids))
                {
                    string[] idArray = ids.Split(',');
                    // Only a single id selects a specific name. With two or more ids, for example
                    // "12,15", the selected-entries name stays.
                    if (idArray.Length == 1)
                    {
                        // A non-numeric id makes Int32.Parse throw, and the outer catch logs and
                        // rethrows it.
                        int id = Int32.Parse(idArray[0]);

                        // The ids -4 to -7 and 1 are matched first, so they never reach
                        // Entry.GetEntryInfo.
                        if (id == -4)
                        {
                            briefcaseName = StringTable.GetString("RECENT");
                        }
                        else if (id == -5)
                        {
                            briefcaseName = StringTable.GetString("DOCUMENTS_IN_USE");
                        }
                        else if (id == -6)
                        {
                            briefcaseName = StringTable.GetString("STARRED_ITEMS");
                        }
                        else if (id == -7)
                        {
                            briefcaseName = Listings.GetRecordsSubviewFriendlyName(Listings.ParseRecordsSubview(subView));
                        }
                        else if (id == 1)
                        {
                            briefcaseName = repo.DisplayName;
                        }
                        else
                        {
                            // Any other id is looked up as an entry in the repository session, and
                            // its name is used.
                            briefcaseName = Entry.GetEntryInfo(id, repo.Session).Name;
                        }
                    }
                }
                else if (!String.IsNullOrEmpty(searchId))
                {
                    briefcaseName = StringTable.GetString("SEARCH_RESULTS");
                }

                // replace invalid characters with '_'
                char[] invalidCharacters = Path.GetInvalidFileNameChars();
                // Example: an entry named "Q1/Q2: Report" becomes "Q1_Q2_ Report" on Windows,
                // where both '/' and ':' are invalid.
                for (int i = 0; i < invalidCharacters.Length; i++)
                {
                    briefcaseName = briefcaseName.Replace(invalidCharacters[i], '_');
                }

                dialogData["briefcaseName"] = briefcaseName;
                dialogData["includeSubfolders"] = settings.ExportBriefcaseIncludeSubfolders;
                // The signatures checkbox is offered only when the feature is not hidden and the
                // repository has digital signatures.
                dialogData["showSignaturesCheckbox"] = !HiddenFeatures.GetHiddenFeatures().HideSignatures && repo.HasDigitalSignatures;

                Master.TitleKey = "DOWNLOAD_BRIEFCASE";
                Master.DialogData = dialogData;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// The Master dialog associated with this page.
        /// </summary>
        public new AngularMasterDialog Master
        {
            // The cast throws InvalidCastException if the page runs under a master of another
            // type.
            get { return (AngularMasterDialog)base.Master; }
        }
    }
}
