/*
 * Builds the confirmation text shown before a record is destroyed. The load reads the repository
 * name and entry id from the query string and opens the entry. It then asks the records-management
 * helper for the record information, and the message tells whether metadata will be kept. Entries
 * that are not record folders or record documents yield no record information, and the load
 * returns without setting dialog data. The repository is resolved lazily from the session and
 * cached for the life of the page.
 */
using System;
using System.Web;
using System.Web.UI;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using static Obnevio.RepositoryAccess.DocumentInfo;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// confirming the destruction of a record.
    /// </summary>
    public class DestroyConfirm : AngularDialog
    {
        #region Private Members
        /// <summary>
        /// Backing cache for the Repository property; it is filled on first access and reused for
        /// the rest of the request.
        /// </summary>
        private WARepository m_repo;
        #endregion

        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                this.Master.TitleKey = "DESTROY";
                base.OnLoad(e);

                this.RepositoryName = Request["r"];

                var strEntryId = Request["id"];
                int entryId = -1;
                int.TryParse(strEntryId, out entryId);
                if (entryId != -1)
                {
                    EntryID = entryId;
                }

                var locale = this.Repository.SessionAdapter.GetSessionLocale();

                var rmInfo = GetRMInfo(EntryID, Repository, RepositoryName);
                if (rmInfo == null)
                {
                    // A folder that is not a record folder, a document that is not a record, or
                    // any other entry type ends the load here, so the page gets no dialog data.
                    return;
                }

                // Example: a record that keeps metadata gets the destroy message, a space, then
                // the retain-metadata text.
                string metadataResult = rmInfo.KeepMetadata ? StringTable.GetString("RETAIN_METADATA_MSG") : StringTable.GetString("NOT_RETAIN_METADATA_MSG");

                var data = new DialogData();
                data.description = StringTable.GetString("DESTROY_CTRL_MSG") + " " + metadataResult;
                Master.DialogData = data;
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);
                throw;
            }
        }

        private static RMInfo GetRMInfo(int entryId, WARepository repo, string repoName)
        {
            RMInfo rmInfo = null;
            var info = repo.OpenEntries.GetEntry(entryId, OpenOption.All, ShortcutOption.CurrentEntry);
            // Each cast is guarded by the entry-type test before it, so the cast always matches
            // the type just checked.
            if (info.EntryType == EntryType.Folder && (info as FolderInfo).IsRecordFolder)
            {
                rmInfo = RMHelper.GetRMInfo((FolderInfo)info, false, repo);
            }
            else if (info.EntryType == EntryType.File && (info as DocumentInfo).IsRecord)
            {
                rmInfo = RMHelper.GetRMInfo((DocumentInfo)info, repo);
            }
            return rmInfo;
        }
        #endregion

        #region Private Properties
        protected WARepository Repository
        {
            get
            {
                if (this.m_repo == null)
                    this.m_repo = ConnectionManager.GetRepositoryHelper(this.WASession, RepositoryName);

                return this.m_repo;
            }
        }

        public string RepositoryName { get; set; }

        public int EntryID { get; set; }

        public int RecordFolderID { get; set; }

        public int RecordSeriesID { get; set; }

        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
        #endregion

        private class DialogData
        {
            public string description;
        }
    }
}
