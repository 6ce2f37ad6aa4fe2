/*
 * Loads the saved column profiles dialog with the profile names available in the repository named
 * by the request value r, stored under the key profiles in the dialog data.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using WebAccessServices.HttpHandlers;

namespace Obnevio.WebAccess.Dialogs
{
    public class ManageSavedColumns : AngularDialog
    {
        /// <summary>
        /// Public and true by default; nothing in this class changes it.
        /// </summary>
        public bool HideFooter = true;

        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "MANAGE_SAVED_COLUMN_PROFILES";

                Dictionary<string, object> data = new Dictionary<string, object>();

                string repoId = Request["r"];
                List<ProfileNameInfo> profileNameInfo = ColumnListingService.GetAvailableColumnProfileNamesHelper(WebAccessSession.GetSessionObject(Session), repoId, true);
                data["profiles"] = profileNameInfo;
                Master.DialogData = data;
                // Runs only after the title and data are set, the reverse of the other dialogs
                // here, which call base.OnLoad first.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
