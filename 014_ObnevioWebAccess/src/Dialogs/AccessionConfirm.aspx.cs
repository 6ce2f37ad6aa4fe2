/*
 * Prepares the accession confirmation dialog for one record folder or record document. OnLoad
 * reads the repository and entry id from the request, looks up records-management info, and fills
 * a DialogData object with the final location, PDF font warning flag, description text, accession
 * location and export permission. The master page then serializes that object for the client.
 * Entries that are neither record folders nor records produce no dialog data.
 */
using System;
using System.Web.Services;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class AccessionComfirm : AngularDialog
    {
        /// <summary>
        /// Cached by the Repository property; RepositoryName must be set before the first access.
        /// </summary>
        private WARepository m_repo = null;
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "ACCESSION";
                base.OnLoad(e);
                RepositoryName = Request["r"];

                // TryParse writes 0 when "id" is missing or not a number, so only a literal -1
                // leaves EntryID unchanged.
                int id = -1;
                int.TryParse(Request["id"], out id);
                if (id != -1)
                    EntryID = id;

                Repository.SessionAdapter.GetSessionLocale();
                object recordProperty = null;
                // A shortcut resolves to its original entry; a missing original throws, and the
                // exception is logged and rethrown below.
                EntryInfo entry = Repository.OpenEntries.GetEntry(EntryID, OpenOption.ReadOnly, ShortcutOption.OpenLinkToOriginalEntryOrThrowIfMissing);
                RMInfo rm = GetRMInfo(EntryID, Repository);
                // GetRMInfo returns null for anything that is not a record folder or record, and
                // the page then loads with no dialog data.
                if (rm == null)
                    return;

                // The PDF font warning can apply only when the repository transfers or accessions
                // to NARA.
                bool showPdfWarning = Repository.RepositoryOptions.TransferOrAccessionToNARA;
                DialogData data = new DialogData();

                if (entry.EntryType == EntryType.Folder && (entry as FolderInfo).IsRecordFolder == true)
                {
                    recordProperty = ((FolderInfo)entry).GetRFProperties();
                    Obnevio.RepositoryAccess.Records.RecordFolderProperties rfProp = recordProperty as Obnevio.RepositoryAccess.Records.RecordFolderProperties;
                    data.finalLocationId = rfProp.GetActiveDispositionSchedule().FinalLocationId;
                    data.isRecordFolder = true;
                    // For a record folder, the warning depends on the folder itself being
                    // permanent.
                    data.needPdfFontWarning = showPdfWarning && rfProp.IsPermanent;
                }
                else if (entry.EntryType == EntryType.Document && (entry as DocumentInfo).IsRecord == true)
                {
                    recordProperty = ((DocumentInfo)entry).GetRecordProperties();
                    Obnevio.RepositoryAccess.Records.RecordProperties rProp = recordProperty as Obnevio.RepositoryAccess.Records.RecordProperties;
                    // A schedule id of 0 or less means no active schedule, which leaves
                    // finalLocationId at 0.
                    if (rProp.ActiveDispositionScheduleId > 0)
                    {
                        data.finalLocationId = Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(rProp.ActiveDispositionScheduleId, rProp.Session).FinalLocationId;
                    }
                    data.isRecordFolder = false;
                    // For a document, the warning needs a permanent parent record folder and a
                    // "pdf" extension in any letter case.
                    data.needPdfFontWarning = showPdfWarning && rProp.GetRecordFolderInfo().GetRFProperties().IsPermanent && string.Equals((entry as DocumentInfo).Extension, "pdf", StringComparison.OrdinalIgnoreCase);
                }

                // The description is the localized accession message plus one of two metadata
                // sentences, chosen by rm.KeepMetadata.
                data.description = StringTable.GetString("ACCESSION_CTRL_MSG") + " " + (rm.KeepMetadata ? StringTable.GetString("RETAIN_METADATA_MSG") : StringTable.GetString("NOT_RETAIN_METADATA_MSG"));
                data.accessionLocation = RecordManagementHelper.GetAccessionLocation(recordProperty, Repository);
                data.allowExport = RecordManagementHelper.AllowExportForAccession(recordProperty);
                Master.DialogData = data;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
        /// <summary>
        /// Opens the entry again, resolving shortcuts, and asks RMHelper for records info on a
        /// record folder or record; returns null for any other entry.
        /// </summary>
        private static RMInfo GetRMInfo(int entryId, WARepository repo)
        {
            RMInfo rm = null;
            EntryInfo entry = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.OpenLinkToOriginalEntryOrThrowIfMissing);
            if (entry.EntryType == EntryType.Folder && (entry as FolderInfo).IsRecordFolder == true)
            {
                rm = RMHelper.GetRMInfo((FolderInfo)entry, false, repo);
            }
            else if (entry.EntryType == EntryType.Document && (entry as DocumentInfo).IsRecord == true)
            {
                rm = RMHelper.GetRMInfo((DocumentInfo)entry, repo);
            }
            return rm;
        }
        protected WARepository Repository
        {
            get
            {
                if (m_repo == null)
                {
                    m_repo = ConnectionManager.GetRepositoryHelper(WASession, RepositoryName);
                }
                return m_repo;
            }
        }
        public AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
        public string RepositoryName { get; set; }
        public int EntryID { get; set; }
        public int RecordFolderID { get; set; }
        public int RecordSeriesID { get; set; }
        /// <summary>
        /// Field names become the JSON keys of the dialog-data attribute, so renaming one changes
        /// what the client receives.
        /// </summary>
        private class DialogData
        {
            public string description;
            public string accessionLocation;
            public int finalLocationId;
            public bool isRecordFolder;
            public bool allowExport;
            public bool needPdfFontWarning;
        }
    }
}
