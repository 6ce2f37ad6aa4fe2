using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// This Dialog prints the projected eligibility dates for event based retention periods
    /// </summary>
    public partial class ViewProjectedEligibility : AngularDialog
    {
        /// <summary>
        /// The Repository the given entry is a part of.
        /// </summary>
        private WARepository m_repo;

        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.Load" /> event. This is called first upon the creation of the <see cref="WebControl" />
        /// object and allows for initialization tasks.
        /// </summary>
        /// <param name="e">Contains the event arguments for the <see cref="E:System.Web.UI.Control.Load" /> event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The title is set before base.OnLoad, so it is in place even on the early returns
                // below.
                Master.TitleKey = "VIEW_PROJECTED_DATES";
                base.OnLoad(e);
                this.RepositoryName = Request["r"];
                int tmpId = -1;
                // TryParse writes 0 when "id" is missing or not a number, so EntryID then becomes
                // 0. EntryID keeps its prior value only for a literal -1.
                Int32.TryParse(Request["id"], out tmpId);
                if (tmpId != -1) 
                {
                    this.EntryID = tmpId; 
                }

                // Repository is built lazily from RepositoryName, so RepositoryName must be set
                // first.
                var locale = this.Repository.SessionAdapter.GetSessionLocale();
                Object property = GetPropertyObj(this.EntryID, this.Repository, this.RepositoryName);
                // For an entry that is neither a record folder nor a record, the method returns
                // without setting DialogData.
                if (property == null)
                {
                    return;
                }
                // The entry is opened again here. The same folder/record test decides whether this
                // is null.
                RMInfo rmInfo = ViewProjectedEligibility.GetRMInfo(this.EntryID, this.Repository, this.RepositoryName);
                if (rmInfo == null)
                {
                    return;
                }

                var dialogData = new DialogData();
                dialogData.cutoffEligibilityDate = RecordManagementHelper.GetCutoffEligDate(property, locale);
                dialogData.finalDispositionEligibilityDate = RecordManagementHelper.GetFinalDispEligDate(property, locale);

                // Event dates exist only for record folders. A record skips this block and
                // eventDateData stays null.
                if (property is RecordFolderProperties)
                {
                    var eventDates = RecordManagementHelper.GetEventDates(property, this.Repository);
                    if (eventDates != null)
                    {
                        // An event without a date is sent as a null string rather than a formatted
                        // date.
                        dialogData.eventDateData = eventDates.Select((i) => new EventDateInfo
                        {
                            Id = i.Id,
                            Name = i.Name,
                            Date = i.Date.HasValue ? Common.Util.DateTimeUtil.DateTimeToNiceString(i.Date.Value, locale) : null
                        }).ToList();
                    }
                }

                TransferLocation finalDispositionTransferLocation;
                dialogData.transferLocationData = RecordManagementHelper.GetTransferLocations(property, this.Repository, locale, out finalDispositionTransferLocation);

                switch (rmInfo.FinalDispositionAction)
                {
                    case DispositionType.Accession:
                        // For example, location "Archive" gives the ACCESSION_TO text, a space,
                        // then "Archive" in double quotes.
                        dialogData.dispositionDescription = StringTable.GetString("ACCESSION_TO") + " \"" +
                                               rmInfo.FinalDispositionLocation.Location + "\"";
                        break;
                    case DispositionType.Destroy:
                        dialogData.dispositionDescription = StringTable.GetString("DESTROY");
                        break;
                    default:
                        // Any other disposition type falls back to the generic eligibility label.
                        dialogData.dispositionDescription = StringTable.GetString("FINAL_DISPOSITION_ELIGIBILITY_DATE");
                        break;
                }

                Master.DialogData = dialogData;
            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }
        }

        class DialogData
        {
            public string cutoffEligibilityDate;
            public string finalDispositionEligibilityDate;
            public List<EventDateInfo> eventDateData;
            public List<TransferLocation> transferLocationData;
            public string dispositionDescription;
        }

        /// <summary>
        /// Get the records management properties for the specified entry.  Entry can either be a folder or a document.
        /// </summary>
        /// <param name="entryId"></param>
        /// <param name="repo">The repository the entry is in.</param>
        /// <param name="repoName"></param>
        /// <returns>The record folder or record properties if the entry is a record folder or record, <c>null</c> otherwise.</returns>
        private static Object GetPropertyObj(int entryId, WARepository repo, String repoName)
        {
            Object property = null;
            EntryInfo ent = repo.OpenEntries.GetEntry(entryId);

            if (ent.EntryType == EntryType.folder && ((FolderInfo)ent).IsRecordFolder)
            {
                property = ((FolderInfo)ent).GetRFProperties();
            }
            else if (ent.EntryType == EntryType.document
                    && ((DocumentInfo)ent).IsRecord)
            {
                property = ((DocumentInfo)ent).GetRecordProperties();
            }
            return property;
        }

        /// <summary>
        /// Get the Information about the retention policy for the specified entry.  Entry can either be a folder or a document.
        /// </summary>
        /// <param name="entryId"></param>
        /// <param name="repo">The repository the entry is in.</param>
        /// <param name="repoName"></param>
        /// <returns><c>RMInfo</c> if the entry is a document or folder, <c>null</c> otherwise.</returns>
        private static RMInfo GetRMInfo(int entryId, WARepository repo, String repoName)
        {
            RMInfo rmInfo = null;
            EntryInfo ent = repo.OpenEntries.GetEntry(entryId);

            if (ent.EntryType == EntryType.folder && ((FolderInfo)ent).IsRecordFolder)
            {
                rmInfo = RMHelper.GetRMInfo((FolderInfo)ent, false, repo);
            }
            else if (ent.EntryType == EntryType.document
                    && ((DocumentInfo)ent).IsRecord)
            {
                rmInfo = RMHelper.GetRMInfo((DocumentInfo)ent, repo);
            }
            return rmInfo;
        }

        protected WARepository Repository
        {
            get
            {
                // The repository is resolved once and cached. Changing RepositoryName afterwards
                // does not change it.
                if (m_repo == null)
                    m_repo = ConnectionManager.GetRepositoryHelper(this.WASession, RepositoryName);
                return m_repo;
            }

        }

        public String RepositoryName { get; set; }

        public int EntryID { get; set; }

        public int RecordFolderID { get; set; }

        public int RecordSeriesID { get; set; }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }

    /// <summary>
    /// This is the payload for ConfirmWithAuditReason. auditReasons starts empty, so an event type
    /// with no reasons sends an empty list, not null.
    /// </summary>
    public class ConfirmWithAuditReasonData
    {
        public String description;
        public List<Dictionary<String, String>> auditReasons = new List<Dictionary<string, string>>();
    }

}
