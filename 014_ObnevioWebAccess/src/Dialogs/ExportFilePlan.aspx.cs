/*
 * Chooses the download format preselected in the file plan export dialog. The user's saved setting
 * is read from the repository's settings cache. It is kept only if it is one of the three accepted
 * formats; anything else, including a missing value, becomes EXCEL before the data is passed to
 * the master dialog.
 */
using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// choosing the download format of a file plan export.
    /// </summary>
    public class ExportFilePlan : AngularDialog
    {
        /// <summary>
        /// These are the accepted values, compared case-sensitively by List.Contains; "csv" would
        /// not match and would fall back to EXCEL.
        /// </summary>
        private List<string> reportFormats = new List<string>() { "LIST", "CSV", "EXCEL" };
  

        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                this.Master.TitleKey = "DOWNLOAD";
                base.OnLoad(e);
                DialogData data = new DialogData();
                var repositoryName = Request.QueryString["r"];
                WARepository repo = ConnectionManager.GetRepositoryHelper(Session, repositoryName);
                WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                data.reportFormat = settings["[Settings]ExportFilePlanDownloadType"];
                if (! reportFormats.Contains(data.reportFormat))
                {
                    // Example: a saved value of "PDF" or null fails the check and is replaced
                    // here.
                    data.reportFormat = "EXCEL";
                }

                Master.DialogData = data;
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);                
                throw;
            }
        }
        #endregion

        #region Private Properties
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        private class DialogData
        {
            public string reportFormat;

            public DialogData() 
            {
                // OnLoad always overwrites this constructor default, first with the saved setting
                // and then, if needed, with the fallback.
                reportFormat = "CSV";
            }
        }
        #endregion
    }
}
