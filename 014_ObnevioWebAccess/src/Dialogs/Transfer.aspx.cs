/*
 * Decides whether a transfer dialog should warn about PDF fonts. The checks run only when the
 * server has the Records Management feature and the repository option for transfer or accession to
 * NARA is on. With a parsable id, a permanent record folder is asked through
 * RecordsManagementService whether it contains a PDF, and a record document needs the warning when
 * its record folder is permanent and its extension is pdf. mayNeedPdfFontWarning covers the cases
 * where the answer is unknown: no parsable id, or a failed folder check.
 */
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class Transfer : AngularDialog
    {
        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                var repositoryName = Request["r"];
                var repository = ConnectionManager.GetRepositoryHelper(Session, repositoryName);
                // Without the Records Management feature, no dialog data is set and only the title
                // is assigned.
                if (repository.Server.Features.Contains("Records Management"))
                {
                    bool needPdfFontWarning = false;
                    bool mayNeedPdfFontWarning = false;
                    if (repository.RepositoryOptions.TransferOrAccessionToNARA)
                    {
                        int entryId;
                        if (int.TryParse(Request["id"], out entryId))
                        {
                            var entryInfo = repository.OpenEntries.GetEntry(entryId);
                            if (entryInfo.EntryType == EntryType.folder && ((FolderInfo)entryInfo).IsRecordFolder)
                            {
                                // Non-permanent record folders leave both flags false.
                                if (((FolderInfo)entryInfo).GetRFProperties().IsPermanent)
                                {
                                    try
                                    {
                                        var recordsManagementService = new WebAccessServices.HttpHandlers.RecordsManagementService();
                                        needPdfFontWarning = recordsManagementService.FolderContainsPDF(repositoryName, entryId);
                                    }
                                    catch
                                    {
                                        // Any failure of the folder lookup sets the uncertain flag
                                        // instead of failing the dialog.
                                        mayNeedPdfFontWarning = true;
                                    }
                                }
                            }
                            else if (entryInfo.EntryType == EntryType.document && ((DocumentInfo)entryInfo).IsRecord)
                            {
                                // The extension is compared without regard to case, so "PDF" and
                                // "pdf" both count; the value compared has no leading dot.
                                needPdfFontWarning
                                    = ((DocumentInfo)entryInfo).GetRecordProperties().GetRecordFolderInfo().GetRFProperties().IsPermanent
                                        && string.Equals(((DocumentInfo)entryInfo).Extension, "pdf", StringComparison.OrdinalIgnoreCase);
                            }
                        }
                        else
                        {
                            // A missing or non-numeric id cannot be checked, so only the uncertain
                            // flag is raised.
                            mayNeedPdfFontWarning = true;
                        }
                    }
                    // When the NARA option is off, both flags reach the client as false.
                    Master.DialogData = new DialogData() { needPdfFontWarning = needPdfFontWarning, mayNeedPdfFontWarning = mayNeedPdfFontWarning };
                }
                Master.TitleKey = "TRANSFER";
            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        [Serializable]
        class DialogData
        {
            public bool mayNeedPdfFontWarning;
            public bool needPdfFontWarning;
        }
    }
}
