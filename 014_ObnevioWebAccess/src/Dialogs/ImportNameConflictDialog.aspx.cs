/*
 * Prepares the text for the name-conflict prompt shown while a briefcase is imported. It reads the
 * repository name and entry id from the query string and looks up that entry's name. The name is
 * formatted into the localized already-exists message, HTML-encoded, and exposed to the page
 * markup through a protected field. Parsing or lookup failures are logged and rethrown.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// showing a conflict dialog when merging briefcases.
    /// </summary>
    public class ImportNameConflictDialog : AngularDialog
    {
        private string RepositoryName;
        private int EntryId;
        /// <summary>
        /// Holds markup-ready text: the entry name is inserted into the format string before
        /// encoding, so both the template and the name are escaped.
        /// </summary>
        protected string EntryExistsFormatted;
        protected LocalizedButton OkButton, CancelButton;

        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                RepositoryName = Request.QueryString["r"];
                // int.Parse throws when "id" is missing or not numeric, and the catch logs and
                // rethrows it before the base load runs.
                EntryId = int.Parse(Request.QueryString["id"]);

                // Proceed with initialization
                base.OnLoad(e);

                WARepository repo = ConnectionManager.GetRepositoryHelper(this.WASession, RepositoryName);
                WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                String entryName = Entry.GetEntryInfo(EntryId, repo.Session).Name;
                EntryExistsFormatted = Server.HtmlEncode( String.Format(StringTable.GetString("DOCUMENT_ALREADY_EXISTS_FORMATTER"), entryName));

                Master.TitleKey = "NAME_CONFLICT_TITLE";               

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
        #endregion

        public class VolumeProps
        {
            public string name;
            public int id;
            public int permission;
        }
    }
}
