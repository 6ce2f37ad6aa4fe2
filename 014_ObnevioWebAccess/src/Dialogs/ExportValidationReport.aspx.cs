/*
 * Sets up the dialog for choosing a validation report's format. It puts the localized prompt text
 * and the user's saved default format into the dialog data. To reach the user settings, it
 * resolves the repository through the session's connection manager. A missing or empty saved
 * format falls back to HTML, and any non-empty value is passed on as stored, unlike the file plan
 * export's fixed list.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// choosing the format of a validation report.
    /// </summary>
    public class ExportValidationReport : AngularDialog
    {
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
                // The field named descriptionKey receives the already-resolved prompt string, not
                // a resource key.
                data.descriptionKey = StringTable.GetString("SELECT_THE_REPORT_FORMAT_PROMPT");

                var repositoryName = Request["r"];
                var connMgr = ConnectionManager.GetConnectionManager(this.Session);
                WARepository repo = connMgr.GetRepositoryByName(repositoryName, false);
                var settings = repo.SettingsCache.GetUserSettings(repo, true);
                data.defaultReportFormat = settings["[Settings]DigitalSignatureReportFormat"];
                // Example: an unset setting yields null or an empty string, and both become HTML;
                // a stored "PDF" stays PDF.
                if (string.IsNullOrEmpty(data.defaultReportFormat))
                {
                    data.defaultReportFormat = "HTML";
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
            public string descriptionKey;
            public string defaultReportFormat;

        }
        #endregion
    }
}
