/*
 * Chooses the records-management data and title for a properties dialog about a record series,
 * record folder or record. OnLoad reads the create flag, the repository name and the entry id from
 * the request. When the server has the Records Management feature, it either prepares a series to
 * be created or loads existing properties through RecordsManagementService and picks the title
 * from the kind of entry. Without that feature the dialog still gets a DialogData, but with null
 * properties and an empty title key.
 */
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class RecordProperties : AngularDialog
    {
        /// <summary>
        /// The name of the repository where record exists.
        /// </summary>
        private string m_repository { get; set; }

        /// <summary>
        /// The Entry ID of the record or record folder.
        /// </summary>
        private int EntryId { get; set; }

        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                var create = StringUtil.GetBooleanValue(Request["create"], false);
                var repoName = Request["r"];
                // int.Parse throws on a missing or non-numeric id, and the catch logs and rethrows
                // it.
                var entryId = int.Parse(Request["id"]);
                var title = string.Empty;
                var repository = ConnectionManager.GetRepositoryHelper(Session, repoName);
                RecordPropertiesData dialogData = null;
                if (repository.Server.Features.Contains("Records Management"))
                {
                    if (create)
                    {
                        // For entry id 1, a new series object is created instead of loading
                        // properties from the entry.
                        if (entryId == 1)
                        {
                            dialogData = new RecordPropertiesData() { IsSeries = true };
                            // If reading the NARA option throws, IsNARA keeps its default value
                            // and the dialog still loads.
                            try {
                                dialogData.IsNARA = repository.RepositoryOptions.TransferOrAccessionToNARA;
                            } catch {
                                // the repo may not have this enabled, sometimes in testing nara may also not be installed, so we may get exceptions here
                            }
                        }
                        else
                        {
                            // For other ids, the entry's properties act as a template: name, code
                            // and description are cleared for the new series. If the entry is not
                            // a series, the properties become null, but the title is still
                            // CREATE_RECORD_SERIES.
                            dialogData = new WebAccessServices.HttpHandlers.RecordsManagementService().GetRecordPropertiesData(repoName, entryId);
                            dialogData.Name = string.Empty;
                            dialogData.Code = string.Empty;
                            dialogData.Description = string.Empty;
                            if (!dialogData.IsSeries)
                                dialogData = null;
                        }
                        title = "CREATE_RECORD_SERIES";
                    }
                    else
                    {
                        dialogData = new WebAccessServices.HttpHandlers.RecordsManagementService().GetRecordPropertiesData(repoName, entryId);
                        // Series is tested before record folder, and anything that is neither is
                        // titled as a record.
                        if (dialogData.IsSeries)
                        {
                            title = "RECORD_SERIES_PROPERTIES_TITLE";
                        }
                        else if (dialogData.IsRecordFolder)
                        {
                            title = "RECORD_FOLDER_PROPERTIES";
                        }
                        else
                        {
                            title = "RECORD_PROPERTIES";
                        }
                    }
                }
                // The properties are wrapped so the serialized data exposes them under the field
                // recordProperties.
                Master.DialogData = new DialogData() { recordProperties = dialogData };

                Master.TitleKey = title;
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
            public RecordPropertiesData recordProperties;
        }
    }
}
