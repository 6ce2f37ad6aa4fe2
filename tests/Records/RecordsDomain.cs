using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BindingFlags = System.Reflection.BindingFlags;
using FieldInfo = System.Reflection.FieldInfo;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using WebAccessServices.HttpHandlers;

namespace Obnevio.Tests.Records
{
    /// <summary>
    /// The web app's session signed in behind the licence check, with a record series "100 Contracts"
    /// holding the record folder "Case A" (event-based cutoff "On case close"; schedule "One year":
    /// 12 months at home after cutoff, 24 months at "Archive", then destroyed). Results come back as text.
    /// </summary>
    public sealed class RecordsDomain : WebAccessDomain
    {
        public int SeriesId, FolderId, EventId, RecordId, CutoffId, ScheduleId, ArchiveId;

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
            CutoffId = cutoff.Id;
            LocationInfo archive = new LocationInfo(session) { Name = "Archive", Address = "1 Vault Rd" };
            archive.Save();
            DispositionScheduleInfo schedule = new DispositionScheduleInfo(session) { Name = "One year", RetentionMonths = 12 };
            schedule.InsertTransfer(1, archive.Id, 24, RetentionInstructions.RetainAllData, "to the archive");
            schedule.SetFinalDisposition(DispositionType.Destroy, RetentionInstructions.Destroy);
            schedule.Save();
            ScheduleId = schedule.Id;
            ArchiveId = archive.Id;
            SeriesId = Folder.CreateRecordSeries(Folder.GetRootFolder(session), "100 Contracts", "100", EntryNameOption.None, session);
            FolderInfo folder = new FolderInfo(session);
            folder.Create(Folder.GetRecordSeriesInfo(SeriesId, session), "Case A", EntryNameOption.None);
            folder.SetRecordFolder();
            FolderId = folder.Id;
            // filed after the folder became a record folder
            DocumentInfo contract = new DocumentInfo(session);
            contract.Create(folder, "Contract", "DEFAULT", EntryNameOption.None);
            RecordId = contract.Id;
            RecordFolderProperties rfp = folder.GetRFProperties();
            rfp.CutoffCriterionId = cutoff.Id;
            rfp.DispositionScheduleId = schedule.Id;
            rfp.Save();
        }

        /// <summary>
        /// A document "Late entry" made in the root folder, then moved into the record folder as the clipboard dialogs
        /// move it (cut, then paste onto the folder); then the Record view, and what the record properties dialog
        /// reads (GetRecordPropertiesData) of the record made in the folder and of it: under a record folder, filing day.
        /// </summary>
        public string MoveADocumentIntoTheFolder()
        {
            return Try(() =>
            {
                string repo = WebAccessSite<RecordsDomain>.Repository;
                DocumentInfo late = new DocumentInfo(Repo.Session);
                late.Create(Folder.GetRootFolder(Repo.Session), "Late entry", "DEFAULT", EntryNameOption.None);
                EnterRequest();
                MoveWithClipboard(repo, late.Id, FolderId);
                return RecordsViews("Record") + string.Concat(new[] { RecordId, late.Id }.Select(id => Call(service => service.GetRecordPropertiesData(repo, id)))
                    .Select(p => " | " + p.UnderRecordFolder + " " + p.FilingDate.Split(' ')[0]));
            });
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

        /// <summary>Runs an action on the folder (checkout: on its record): "ok", or the refusal's type and message.</summary>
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
                    case "checkout": ((DocumentInfo)Entry.GetEntryInfo(RecordId, session)).CheckOut(); break;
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
    
        /// <summary>Gives the record a schedule of its own: destroyed at once after cutoff.</summary>
        public void ScheduleRecordOnItsOwn()
        {
            ISession session = Repo.Session;
            DispositionScheduleInfo schedule = new DispositionScheduleInfo(session) { Name = "At once" };
            schedule.SetFinalDisposition(DispositionType.Destroy, RetentionInstructions.Destroy);
            schedule.Save();
            RecordProperties rp = ((DocumentInfo)Entry.GetEntryInfo(RecordId, session)).GetRecordProperties();
            rp.DispositionScheduleId = schedule.Id;
            rp.Save();
        }

        /// <summary>The record's status, event dates and allowed actions by RecordManagementHelper, then the folder's status text and destroy action.</summary>
        public string RecordState()
        {
            WARepository repo = Repo;
            RecordProperties rp = ((DocumentInfo)Entry.GetEntryInfo(RecordId, repo.Session)).GetRecordProperties();
            var events = RecordManagementHelper.GetEventDates(rp, repo).Select(e => e.Name + "=" + (e.Date.HasValue ? e.Date.Value.ToString("yyyy-MM-dd") : "-"));
            return string.Join(" ", new[]
            {
                RecordManagementHelper.GetStatus(rp).ToString(),
                events.Any() ? string.Join(",", events) : null,
                RecordManagementHelper.AllowUncutoff(rp, repo) ? "uncutoff" : null,
                RecordManagementHelper.AllowModifyEventDates(rp, repo) ? "events" : null,
                RecordManagementHelper.AllowDestroy(rp) ? "destroy" : null,
                "| folder:",
                RecordManagementHelper.GetStatusString(Props()),
                RecordManagementHelper.AllowDestroy(Props()) ? "destroy" : null,
            }.Where(x => x != null));
        }
    
        /// <summary>Calls the service in a request of the browser session, as a request to a JSON service is made.</summary>
        private T Call<T>(Func<RecordsManagementService, T> call)
        {
            FieldInfo field = typeof(HttpSessionState).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(f => typeof(IHttpSessionState).IsAssignableFrom(f.FieldType));
            // the web app's folder, as the web server gives it: System.Web reads its settings from there once a request is current
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", Configuration.GetInstallPath());
            var context = new HttpContext(new HttpRequest("", "http://localhost/svc/RecordsManagementService.ashx/Method", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(context, (IHttpSessionState)field.GetValue(Session));
            HttpContext.Current = context;
            try
            {
                return call(new RecordsManagementService());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        private void Call(Action<RecordsManagementService> call)
        {
            Call<object>(service => { call(service); return null; });
        }

        private static string Text(object value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }

        private string ShortDate(DateTime date)
        {
            return Repo.SessionAdapter.GetSessionLocale().FormatCustom(date.Date, Repo.SessionAdapter.GetSessionLocale().ShortDatePattern);
        }

        /// <summary>
        /// A schedule "Five years" made as the management page makes it (MetadataManagementHelper's
        /// IRetSchedule: 24 months at home, 36 at the archive, then accessioned there); the record
        /// properties dialog's saves (SaveRecordProperties): a series "200 Leases" made under the
        /// root with the cutoff and that schedule, then a folder made in it turned into a record
        /// folder with them; what the dialog then reads of the series and the folder (GetRecordPropertiesData).
        /// </summary>
        public string CreateSeriesAndRecordFolder()
        {
            return Try(() =>
            {
                int scheduleId = Obnevio.WebAccess.Common.Management.MetadataManagementHelper.GetRetSchedule(Repo).CreateRetSchedule(new Obnevio.WebAccess.Common.Management.WebRetSchedule
                {
                    Name = "Five years", RetentionMonths = 24, FinalDisposition = Obnevio.WebAccess.Common.Management.WebDispositionType.Accession, FinalLocationId = ArchiveId, RetainMetadata = true,
                    Transfers = new[] { new Obnevio.WebAccess.Common.Management.WebTransfer { Index = 1, LocationId = ArchiveId, RetentionMonths = 36, Instruction = Obnevio.WebAccess.Common.Management.WebRetentionInstructions.RetainAll } },
                });
                Call(service => service.SaveRecordProperties(WebAccessSite<RecordsDomain>.Repository, new[] { 1 }, new Dictionary<string, object>
                {
                    { "create", true }, { "code", "200" }, { "name", "Leases" }, { "dispositionAuthority", "GRS 1.1" }, { "retentionId", scheduleId }, { "cutoffId", CutoffId },
                }));
                FolderInfo series = Folder.GetFolderInfo(@"\200 Leases", Repo.Session);
                FolderInfo folder = new FolderInfo(Repo.Session);
                folder.Create(series, "Lease B", EntryNameOption.None);
                Call(service => service.SaveRecordProperties(WebAccessSite<RecordsDomain>.Repository, new[] { folder.Id }, new Dictionary<string, object>
                {
                    { "retentionId", scheduleId }, { "cutoffId", CutoffId },
                }));
                RecordPropertiesData data = Call(service => service.GetRecordPropertiesData(WebAccessSite<RecordsDomain>.Repository, folder.Id));
                RecordPropertiesData seriesData = Call(service => service.GetRecordPropertiesData(WebAccessSite<RecordsDomain>.Repository, series.Id));
                return string.Join(" | ", new[]
                {
                    seriesData.IsSeries + " " + seriesData.Code + " " + seriesData.DispositionAuthorityInfo.Authority,
                    data.IsRecordFolder + " " + data.ParentIsSeries,
                    data.CutoffInstructionInfo.Name + " " + data.CutoffInstructionInfo.Type,
                    data.RetentionScheduleInfo.Name + " " + data.RetentionScheduleInfo.Type + " " + data.RetentionScheduleInfo.Location + " " + data.RetentionScheduleInfo.Metadata,
                });
            });
        }

        /// <summary>
        /// The alternates the management page's schedule form offers when it opens "One year"
        /// (IRetSchedule.GetRetScheduleById), with "Two years" made beside it.
        /// </summary>
        public string AlternatesOfferedForTheSchedule()
        {
            return Try(() =>
            {
                var schedules = Obnevio.WebAccess.Common.Management.MetadataManagementHelper.GetRetSchedule(Repo);
                schedules.CreateRetSchedule(new Obnevio.WebAccess.Common.Management.WebRetSchedule { Name = "Two years", RetentionMonths = 24, FinalDisposition = Obnevio.WebAccess.Common.Management.WebDispositionType.Destroy });
                return string.Join(", ", schedules.GetRetScheduleById(ScheduleId).Schedules.Select(s => s.Name));
            });
        }

        /// <summary>Sets the folder's event date as the set event date dialog does (UpdateEventDates), as the client sends it: a short date.</summary>
        public string SetEventDateThroughService(DateTime date)
        {
            return Try(() =>
            {
                Call(service => service.UpdateEventDates(WebAccessSite<RecordsDomain>.Repository, new[] { FolderId }, new[] { new EventDateInfo { Id = EventId, Date = ShortDate(date) } }));
                return "ok";
            });
        }

        /// <summary>Runs a folder action of the records management pane through the service: its answer as JSON.</summary>
        public string FolderAction(string action)
        {
            return Try(() =>
            {
                string repo = WebAccessSite<RecordsDomain>.Repository;
                return Text(Call(service =>
                {
                    switch (action)
                    {
                        case "close": return service.CloseFolders(repo, new[] { FolderId });
                        case "reopen": return service.ReopenFolders(repo, new[] { FolderId });
                        case "cutoff": return service.PerformCutoffMultiple(repo, new[] { FolderId });
                        case "confirm": return service.ConfirmMultipleFinalDispositions(repo, new[] { FolderId.ToString() });
                        default: return service.PerformUncutoffMultiple(repo, new[] { FolderId });
                    }
                }));
            });
        }

        /// <summary>
        /// The freeze dialogs: a new freeze of the folder (NewFreeze), the freezes listed
        /// (GetAllFreezes: their reasons), and the freeze removed from the folder (RemoveFreezesFromEntries).
        /// </summary>
        public string FreezeThroughService(bool remove)
        {
            return Try(() =>
            {
                string repo = WebAccessSite<RecordsDomain>.Repository;
                if (!remove)
                {
                    Call(service => service.NewFreeze(repo, new[] { FolderId }, "Audit 2026", null));
                }
                else
                {
                    Call(service => service.RemoveFreezesFromEntries(repo, new[] { Freeze.GetFreezes(FolderId, Repo.Session).First().FreezeId }, new[] { FolderId }));
                }
                return string.Join(",", Call(service => service.GetAllFreezes(repo).Select(f => f.Reason)));
            });
        }

        /// <summary>The projected eligibility dialog: cutoff on the given date (CutoffProjection), the dates and transfers it projects.</summary>
        public string ProjectCutoff(DateTime cutoffDate)
        {
            return Try(() =>
            {
                var result = (Dictionary<string, object>)Call(service => service.CutoffProjection(WebAccessSite<RecordsDomain>.Repository, new[] { FolderId.ToString() }, cutoffDate));
                object transfers;
                result.TryGetValue("Transfers", out transfers);
                return string.Join(" ", result.Where(kv => kv.Key != "Transfers").Select(kv => kv.Key + "=" + kv.Value))
                    + " | " + (transfers == null ? "-" : string.Join(",", ((IEnumerable<TransferLocation>)transfers).Select(t => t.LocationName + " " + (t.ProjectedDate.HasValue ? t.ProjectedDate.Value.ToString("yyyy-MM-dd") : "-"))));
            });
        }

        /// <summary>
        /// The vital records review: the folder reviewed every 6 months (SaveRecordProperties), the
        /// next review the dialog offers after a review on the date (GetNextVitalRecordDate), the
        /// review of the record saved (ReviewVitalRecords), and the record's review dates as the
        /// record properties dialog reads them (GetRecordPropertiesData).
        /// </summary>
        public string ReviewVitalRecord(DateTime reviewDate)
        {
            return Try(() =>
            {
                string repo = WebAccessSite<RecordsDomain>.Repository;
                Call(service => service.SaveRecordProperties(repo, new[] { FolderId }, new Dictionary<string, object> { { "reviewInterval", "6" }, { "reviewIntervalUnit", (int)ReviewIntervalUnit.Months } }));
                string next = string.Join(",", Call(service => service.GetNextVitalRecordDate(ShortDate(reviewDate), repo, new[] { RecordId.ToString() })));
                string saved = Text(Call(service => service.ReviewVitalRecords(repo, new[] { RecordId.ToString() }, ShortDate(reviewDate))));
                VitalRecordsInfo vital = Call(service => service.GetRecordPropertiesData(repo, RecordId)).VitalRecordsInfo;
                return next + " | " + saved + " | " + vital.LastReviewDate + " " + vital.NextReviewDate + " " + vital.NeedReview;
            });
        }

        /// <summary>Gives the folder a schedule that transfers it to the archive at once after cutoff, for 12 months, then destroys it.</summary>
        public void ScheduleFolderToTransferAtOnce()
        {
            DispositionScheduleInfo schedule = new DispositionScheduleInfo(Repo.Session) { Name = "Archive at once" };
            schedule.InsertTransfer(1, ArchiveId, 12, RetentionInstructions.RetainAllData, "to the archive");
            schedule.SetFinalDisposition(DispositionType.Destroy, RetentionInstructions.Destroy);
            schedule.Save();
            RecordFolderProperties rfp = Props();
            rfp.DispositionScheduleId = schedule.Id;
            rfp.Save();
        }

        /// <summary>The transfer dialog's action (TransferConfirm) for the schedule's transfer at the given index: "ok", or the error.</summary>
        public string ConfirmTransfer(int index)
        {
            return Try(() =>
            {
                Call(service => service.TransferConfirm(WebAccessSite<RecordsDomain>.Repository, new[] { FolderId }, index));
                return "ok";
            });
        }

        /// <summary>Gives the folder a schedule ending at once after cutoff, in the given final disposition ("Destroy", or accession to the archive).</summary>
        public void ScheduleFolderToEndAtOnce(bool accession)
        {
            DispositionScheduleInfo schedule = new DispositionScheduleInfo(Repo.Session) { Name = accession ? "Accession" : "At once" };
            if (accession)
            {
                schedule.SetFinalDisposition(DispositionType.Accession, RetentionInstructions.RetainAllData, ArchiveId);
            }
            else
            {
                schedule.SetFinalDisposition(DispositionType.Destroy, RetentionInstructions.Destroy);
            }
            schedule.Save();
            RecordFolderProperties rfp = Props();
            rfp.DispositionScheduleId = schedule.Id;
            rfp.Save();
        }

        /// <summary>The destroy/accession confirm dialogs' action (ConfirmFinalDisposition): its answer, then what the records management pane shows of the folder (GetRecordManagementData).</summary>
        public string ConfirmFinalDisposition()
        {
            return Try(() =>
            {
                var result = Call(service => service.ConfirmFinalDisposition(WebAccessSite<RecordsDomain>.Repository, FolderId));
                return Text(result) + " | " + Pane();
            });
        }

        /// <summary>
        /// Adds the user "clerk" (no records management privilege) as the management page does, gives
        /// it every entry right on the repository, and signs the session in as that user behind the
        /// licence check.
        /// </summary>
        public void SignInAsClerk()
        {
            string sid = Obnevio.WebAccess.Common.Management.MetadataManagementHelper.GetUser(Repo).AddAccount(new Obnevio.WebAccess.Common.Management.WebLfUser { Name = "clerk", Password = "Clerk-Pw1" });
            EntryInfo root = Entry.GetEntryInfo(1, Repo.Session);
            EntrySecurity security = root.GetAccessControl();
            new AccessControlEntry(security, new AccountReference(new System.Security.Principal.SecurityIdentifier(sid), Repo.Session), EntryAccessScope.ThisEntryAndSubEntries).SetAllowedRights(EntryRights.AllAccessRights);
            root.SetAccessControl(security);
            root.Save();
            SignOut();
            SignInBehindLicence(WebAccessSite<RecordsDomain>.Repository, "clerk", "Clerk-Pw1");
        }

        /// <summary>What the records management pane shows of the folder (GetRecordManagementData): status, location and the final disposition it offers (shown and allowed).</summary>
        public string Pane()
        {
            return Try(() =>
            {
                RecordManagementData pane = Call(service => service.GetRecordManagementData(WebAccessSite<RecordsDomain>.Repository, new[] { FolderId })).Single();
                return pane.CurrentStatus + " at " + pane.CurrentLocation + (pane.ShowRetentionAccession && pane.AllowConfirmAccession ? " accession" : "") + (pane.ShowRetentionDestroy && pane.AllowDestroy ? " destroy" : "");
            });
        }

        /// <summary>The records views named, as the records pane lists them (ListingsService.GetRecordsViewListing): "view: names" each.</summary>
        public string RecordsViews(params string[] views)
        {
            return Try(() => string.Join(" | ", views.Select(view => view + ": " + string.Join(",", RecordsView(view).result.Select(r => r["name"])))));
        }

        /// <summary>A records view's rows in its layout (the user's default): each "name column=value ..." with the columns after the first (the modification date).</summary>
        public string RecordsViewColumns(string view)
        {
            return Try(() =>
            {
                EntryListingDatum2 listing = RecordsView(view);
                return string.Join(" | ", listing.result.Select(r => r["name"] + string.Concat(listing.columns.Skip(1).Select(c => " " + c.name + "=" + r[c.name]))));
            });
        }

        private EntryListingDatum2 RecordsView(string view)
        {
            EnterRequest();
            return new ListingsService().GetRecordsViewListing(WebAccessSite<RecordsDomain>.Repository, 1, 50, null, view, false, "", null);
        }

        /// <summary>A plain folder made in the series, and a record folder made in it.</summary>
        public void AddRecordFolderInAPlainFolder(string folderName, string recordFolderName)
        {
            FolderInfo plain = new FolderInfo(Repo.Session);
            plain.Create(Folder.GetRecordSeriesInfo(SeriesId, Repo.Session), folderName, EntryNameOption.None);
            FolderInfo folder = new FolderInfo(Repo.Session);
            folder.Create(plain, recordFolderName, EntryNameOption.None);
            folder.SetRecordFolder();
        }

        /// <summary>The print file plan page's plan of the whole repository (PrintFilePlan, as for ids=1): each section in short.</summary>
        public string PrintFilePlan()
        {
            return Try(() =>
            {
                var page = new Obnevio.WebAccess.Dialogs.PrintFilePlan { RepositoryName = WebAccessSite<RecordsDomain>.Repository };
                Type type = page.GetType();
                FieldInfo data = type.GetField("data", BindingFlags.Instance | BindingFlags.NonPublic);
                data.SetValue(page, Activator.CreateInstance(data.FieldType, true));
                type.GetField("m_repo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, Repo);
                type.GetField("m_permanentLabel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, "Permanent");
                type.GetMethod("RenderResults", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { Folder.GetRootFolder(Repo.Session), Repo });
                // the page's data as the browser gets it (JSON), in short: "record (attributes) cutoff [events] schedule transfers final"
                var json = new JavaScriptSerializer();
                var plan = (Dictionary<string, object>)json.DeserializeObject(json.Serialize(data.GetValue(page)));
                Func<object, string, object> get = (o, key) => ((Dictionary<string, object>)o)[key];
                return string.Join(" | ", ((object[])plan["recordFolderInfo"]).Select(section =>
                    get(get(section, "record"), "Value") + " (" + string.Join(", ", ((object[])get(section, "basicAttributes")).Select(a => get(a, "Name") + "=" + get(a, "Value"))) + ")"
                    + " cutoff " + get(get(section, "cutoffCriterion"), "Value") + " [" + string.Join(",", (object[])get(section, "cutoffEvents")) + "]"
                    + " schedule " + get(get(section, "retentionSchedule"), "Value")
                    + " transfers " + string.Join(",", ((object[])get(section, "transfer")).Select(t => get(((object[])get(t, "location"))[0], "Value")))
                    + " final " + get(get(get(section, "disposition"), "method"), "Value")));
            });
        }

        /// <summary>The record properties dialog's life cycle of the folder (GetRecordPropertiesData): each timeline entry "name: description date".</summary>
        public string Timeline()
        {
            return Try(() => string.Join(" | ", Call(service => service.GetRecordPropertiesData(WebAccessSite<RecordsDomain>.Repository, FolderId)).LifeCycleInfo.Timeline
                .Select(t => t.Name + ": " + t.Description + " " + t.DateString)));
        }
    }
}
