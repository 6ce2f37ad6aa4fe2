/*
 * Opens the add-import-profile dialog with the current user's import profiles for the repository
 * named by the "r" query value. The profiles are passed to the client as importProfiles in the
 * dialog data. Any load failure is logged and then rethrown.
 */
using System;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class AddImportProfile : AngularDialog
    {
        private String RepositoryName;
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                RepositoryName = Request.QueryString["r"];
                base.OnLoad(e);

                DialogData data = new DialogData();
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, RepositoryName);

                WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                data.importProfiles = ImportProfile.GetImportProfiles(repo, settings).ToArray();

                Master.TitleKey = "ADD_IMPORT_PROFILE";
                Master.DialogData = data;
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

        public class DialogData
        {
            /// <summary>
            /// Starts as an empty array so that a fresh instance serializes the key as an empty
            /// list rather than null.
            /// </summary>
            public ImportProfileItem[] importProfiles = new ImportProfileItem[0];
        }
    }
}
