using System;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;

namespace Obnevio.Tests.Records
{
    /// <summary>
    /// The web app's session signed in behind the licence check, with a record series "100 Contracts"
    /// holding the record folder "Case A" (event-based cutoff "On case close"; schedule "One year":
    /// 12 months at home after cutoff, 24 months at "Archive", then destroyed). Results come back as text.
    /// </summary>
    public sealed class RecordsDomain : WebAccessDomain
    {
        public int SeriesId, FolderId, EventId;

        private WARepository Repo { get { return Repository(WebAccessSite<RecordsDomain>.Repository); } }

        public void Setup()
        {
            SignInBehindLicence(WebAccessSite<RecordsDomain>.Repository, "admin", WebAccessSite<RecordsDomain>.Password);
            ISession session = Repo.Session;
            EventInfo ev = new EventInfo(session) { Name = "Case closed" };
            ev.Save();
            EventId = ev.Id;
            CutoffCriterionInfo cutoff = new CutoffCriterionInfo(session) { Name = "On case close", RetentionType = RetentionType.Event };
            cutoff.AddEvent(EventId);
            cutoff.Save();
            LocationInfo archive = new LocationInfo(session) { Name = "Archive", Address = "1 Vault Rd" };
            archive.Save();
            DispositionScheduleInfo schedule = new DispositionScheduleInfo(session) { Name = "One year", RetentionMonths = 12 };
            schedule.InsertTransfer(1, archive.Id, 24, RetentionInstructions.RetainAllData, "to the archive");
            schedule.SetFinalDisposition(DispositionType.Destroy, RetentionInstructions.Destroy);
            schedule.Save();
            SeriesId = Folder.CreateRecordSeries(Folder.GetRootFolder(session), "100 Contracts", "100", EntryNameOption.None, session);
            FolderInfo folder = new FolderInfo(session);
            folder.Create(Folder.GetRecordSeriesInfo(SeriesId, session), "Case A", EntryNameOption.None);
            folder.SetRecordFolder();
            FolderId = folder.Id;
            RecordFolderProperties rfp = folder.GetRFProperties();
            rfp.CutoffCriterionId = cutoff.Id;
            rfp.DispositionScheduleId = schedule.Id;
            rfp.Save();
        }

        private RecordFolderProperties Props()
        {
            return Folder.GetFolderInfo(FolderId, Repo.Session).GetRFProperties();
        }

        /// <summary>The folder's status and the actions RecordManagementHelper allows, as the records management pane shows them.</summary>
        public string State()
        {
            RecordFolderProperties p = Props();
            return string.Join(" ", new[]
            {
                RecordManagementHelper.GetStatus(p).ToString(),
                RecordManagementHelper.AllowClose(p) ? "close" : null,
                RecordManagementHelper.AllowReopen(p) ? "reopen" : null,
                RecordManagementHelper.AllowCutoff(p) ? "cutoff" : null,
                RecordManagementHelper.AllowUncutoff(p, Repo) ? "uncutoff" : null,
                RecordManagementHelper.AllowModifyEventDates(p, Repo) ? "events" : null,
                RecordManagementHelper.AllowFreeze(p, Repo) ? "freeze" : null,
                RecordManagementHelper.AllowUnfreeze(p, Repo) ? "unfreeze" : null,
            }.Where(s => s != null));
        }

        /// <summary>Runs an action on the folder: "ok", or the refusal's type and message.</summary>
        public string Do(string action)
        {
            try
            {
                ISession session = Repo.Session;
                RecordFolderProperties p = Props();
                switch (action)
                {
                    case "event": p.SetEventDate(EventId, DateTime.Today.AddDays(-1)); p.Save(); break;
                    case "close": p.IsClosed = true; p.Save(); break;
                    case "reopen": p.IsClosed = false; p.Save(); break;
                    case "cutoff": Folder.GetFolderInfo(FolderId, session).Cutoff(); break;
                    case "uncutoff": Folder.GetFolderInfo(FolderId, session).UnCutoff(); break;
                    case "freeze": Freeze.Create(FolderId, "Litigation", session); break;
                    case "unfreeze": Freeze.Unfreeze(FolderId, Freeze.GetFreezes(FolderId, session).First().FreezeId, session); break;
                }
                return "ok";
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        /// <summary>The dates of the folder's life cycle that RecordManagementHelper shows: cutoff eligibility and final disposition eligibility.</summary>
        public string Dates()
        {
            RecordFolderProperties p = Props();
            return RecordManagementHelper.GetCutoffEligibilityDate(p).ToString("yyyy-MM-dd") + " " + RecordManagementHelper.GetFinalDispositionEligibilityDate(p).ToString("yyyy-MM-dd");
        }
    
        /// <summary>What the record properties and file plan read (RMHelper.GetRMInfo) of the series and the folder.</summary>
        public string Info()
        {
            WARepository repo = Repo;
            RMInfo series = RMHelper.GetRMInfo(Folder.GetFolderInfo(SeriesId, repo.Session), false, repo);
            RMInfo folder = RMHelper.GetRMInfo(Folder.GetFolderInfo(FolderId, repo.Session), true, repo);
            return string.Join(" | ", new[]
            {
                series.IsSeries + " " + series.Code + " " + series.SeriesName,
                folder.IsRecordFolder + " " + folder.CutoffName + " " + folder.CutoffDispositionType + " " + string.Join(",", folder.CutoffCriterionEvents),
                folder.RetentionName + " " + folder.RetentionHoldDuration + " " + folder.FinalDispositionAction + " " + folder.DeleteMetadata,
                string.Join(",", folder.RMTransfers.Select(t => t.RMLocation.Location + "/" + t.RMLocation.Address + "/" + t.Duration + "/" + t.RetentionInstruction)),
                folder.IsFrozen + " " + string.Join(",", folder.FreezeInfo.Select(f => f.Reason)),
            });
        }

        /// <summary>The transfers RecordManagementHelper lists for the folder: location, projected date, actual date; and the current one.</summary>
        public string Transfers()
        {
            WARepository repo = Repo;
            TransferLocation current;
            var transfers = RecordManagementHelper.GetTransferLocations(Props(), repo, repo.SessionAdapter.GetSessionLocale(), out current);
            return string.Join(",", transfers.Select(t => t.LocationName + " " + (t.ProjectedDate.HasValue ? t.ProjectedDate.Value.ToString("yyyy-MM-dd") : "-") + " " + t.Transferred))
                + " current " + (current == null ? "-" : current.LocationName);
        }
    }
}
