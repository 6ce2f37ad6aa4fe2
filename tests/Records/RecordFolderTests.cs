using System;
using System.Globalization;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Records
{
    [Collection("Web app session")]
    public class RecordFolderTests
    {
        [Fact]
        public void EventDateMakesTheFolderEligibleAndCutoffClosesItForGood()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                Assert.Equal("Active close events freeze", d.State());
                Assert.Equal("0001-01-01 0001-01-01", d.Dates());

                Assert.Equal("ok", d.Do("event"));
                Assert.Equal("EligibleForCutoff close cutoff events freeze", d.State());
                Assert.Equal(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + " 0001-01-01", d.Dates());

                Assert.Equal("ok", d.Do("cutoff"));
                Assert.Equal("Cutoff uncutoff freeze", d.State());
                Assert.Equal(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + " " + DateTime.Today.AddMonths(36).ToString("yyyy-MM-dd"), d.Dates());
                Assert.Equal("Archive " + DateTime.Today.AddMonths(12).ToString("yyyy-MM-dd") + " False current -", d.Transfers());
                Assert.Equal("ObnevioRepositoryException: A record folder that has been cut off cannot be reopened.", d.Do("reopen"));
                Assert.Equal("ObnevioRepositoryException: Entry " + d.FolderId + " has already been cut off.", d.Do("cutoff"));

                Assert.Equal("ok", d.Do("uncutoff"));
                // Still closed; an event-based folder whose event has happened cannot be reopened.
                Assert.Equal("EligibleForCutoff cutoff events freeze", d.State());
            }
        }

        [Fact]
        public void FrozenFolderCannotBeClosedUntilUnfrozen()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                Assert.Equal("ok", d.Do("freeze"));
                Assert.Equal("Active unfreeze", d.State());
                Assert.Equal("ObnevioRepositoryException: Entry " + d.FolderId + " is frozen.", d.Do("close"));
                Assert.Equal("ObnevioRepositoryException: Entry " + d.FolderId + " is frozen.", d.Do("event"));

                Assert.Equal("ok", d.Do("unfreeze"));
                Assert.Equal("ok", d.Do("close"));
                Assert.Equal("Closed reopen events freeze", d.State());
            }
        }
    
        [Fact]
        public void RecordInfoReadsTheSeriesCodeAndTheFolderCutoffScheduleAndFreezes()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                Assert.Equal("True 100 Contracts | True On case close Event Case closed | One year 12 Destroy True | Archive/1 Vault Rd/24/RetainAllData | False ", d.Info());
                Assert.Equal("ok", d.Do("freeze"));
                Assert.EndsWith("| True Litigation", d.Info());
            }
        }
    
        [Fact]
        public void RecordFollowsItsFolderCutoffAndWithItsOwnScheduleMakesTheFolderOfferDestruction()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                // A record without a criterion of its own lists no event dates: they are its folder's.
                Assert.Equal("Active | folder: ACTIVE", d.RecordState());
                Assert.Equal("ok", d.Do("event"));
                Assert.Equal("ok", d.Do("cutoff"));
                // The record is cut off with its folder and cannot be un-cut off on its own.
                Assert.Equal("Cutoff | folder: CUTOFF", d.RecordState());

                d.ScheduleRecordOnItsOwn();
                Assert.Equal("EligibleForFinalDisposition destroy | folder: CUTOFF - SOME_RECORDS_ELIGIBLE_FOR_DESTRUCTION destroy", d.RecordState());
                // Confirmed from the pane (the call for several entries), the folder answers once, for itself, not destroyed.
                Assert.Equal("{\"hasError\":false,\"successes\":[{\"parentID\":" + d.FolderId + ",\"rfDestroyed\":false}]}", d.FolderAction("confirm"));
            }
        }

        [Fact]
        public void ServiceCreatesASeriesAndARecordFolderWithItsCutoffAndSchedule()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                // The string table's texts are absent (017 has keys only), so the types show their keys
                // and the event type's formatter its values.
                Assert.Equal("True 200 GRS 1.1 | True True | On case close RM_EVENT_TYPE_FORMATTER EVENT ALL | Five years ACCESSION Archive YES", d.CreateSeriesAndRecordFolder());
            }
        }

        [Fact]
        public void AScheduleOpenedForEditingIsNotOfferedAsItsOwnAlternate()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                Assert.Equal("Two years", d.AlternatesOfferedForTheSchedule());
            }
        }

        [Fact]
        public void ServiceClosesReopensSetsTheEventDateAndCutsOff()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                Assert.Equal("{\"hasError\":false,\"successes\":[" + d.FolderId + "]} Closed reopen events freeze", d.FolderAction("close") + " " + d.State());
                Assert.Equal("{\"hasError\":false,\"successes\":[" + d.FolderId + "]} Active close events freeze", d.FolderAction("reopen") + " " + d.State());
                Assert.Equal("{\"hasError\":true,\"successes\":[],\"errors\":{\"" + d.FolderId + "\":\"Entry " + d.FolderId + " is not eligible for cutoff.\"}}", d.FolderAction("cutoff"));

                Assert.Equal("ok", d.SetEventDateThroughService(DateTime.Today.AddDays(-2)));
                Assert.Equal("EligibleForCutoff close cutoff events freeze", d.State());
                Assert.Equal(DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd") + " 0001-01-01", d.Dates());

                Assert.Equal("{\"hasError\":false,\"successes\":[" + d.FolderId + "],\"performedCutoff\":true}", d.FolderAction("cutoff"));
                Assert.Equal("Cutoff uncutoff freeze", d.State());
                Assert.Equal("{\"hasError\":true,\"successes\":[],\"errors\":{\"" + d.FolderId + "\":\"A record folder that has been cut off cannot be reopened.\"}}", d.FolderAction("reopen"));
            }
        }

        [Fact]
        public void ServiceFreezesAndUnfreezesTheFolder()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                Assert.Equal("Audit 2026", d.FreezeThroughService(false));
                Assert.Equal("Active unfreeze", d.State());
                Assert.Equal("{\"hasError\":true,\"successes\":[],\"errors\":{\"" + d.FolderId + "\":\"Entry " + d.FolderId + " is frozen.\"}}", d.FolderAction("close"));

                Assert.Equal("", d.FreezeThroughService(true));
                Assert.Equal("Active close events freeze", d.State());
            }
        }

        [Fact]
        public void ServiceProjectsTransferAndFinalDispositionFromACutoffDate()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                // 12 months at home, then 24 at the archive
                Assert.Equal("FinalDispEligibilityDate=1/31/2033 | Archive 2031-01-31", d.ProjectCutoff(new DateTime(2030, 1, 31)));
            }
        }

        [Fact]
        public void ConfirmingFinalDispositionDestroysOrAccessionsTheCutOffFolderWhosePropertiesShowItsTimeline()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                d.ScheduleFolderToEndAtOnce(false);
                Assert.Equal("Exception: Entry " + d.FolderId + " is not eligible for final disposition.", d.ConfirmFinalDisposition());
                Assert.Equal("ok", d.Do("event"));
                Assert.Equal("ok", d.Do("cutoff"));
                Assert.Equal("Eligible for Destruction at Unassigned destroy", d.Pane());
                Assert.Equal("{\"parentID\":" + d.SeriesId + ",\"entryId\":" + d.FolderId + ",\"entryDestroyed\":true} | Exception: Entry " + d.FolderId + " not found.", d.ConfirmFinalDisposition());
            }
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                d.ScheduleFolderToEndAtOnce(true);
                Assert.Equal("ok", d.Do("event"));
                Assert.Equal("ok", d.Do("cutoff"));
                Assert.Equal("Eligible for Accession: at Unassigned accession", d.Pane());
                Assert.Equal("{\"parentID\":" + d.SeriesId + ",\"entryId\":" + d.FolderId + ",\"entryDestroyed\":false} | ACCESSIONED at Archive", d.ConfirmFinalDisposition());
                string yesterday = DateTime.Today.AddDays(-1).ToString("M/d/yyyy", CultureInfo.InvariantCulture), today = DateTime.Today.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
                Assert.Equal("Case closed:  " + yesterday + " | Filing Date:  " + today + " | CUTOFF: Eligible for Cutoff " + yesterday + " " + today
                    + " | ACCESSIONED_TO_FORMATTER Archive: Eligible for Accession " + today + " " + today, d.Timeline());
            }
        }

        [Fact]
        public void PrintFilePlanListsTheSeriesAndItsRecordFolder()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
// the series first, then its record folder with its cutoff, schedule, transfer and final disposition
                Assert.Equal(@"100 Contracts (PATH=Repo\100 Contracts, CODE=100, DESCRIPTION=, Permanent=NO, DISPOSITION_AUTHORITY=, Vital Record=NO, FROZEN=NO) cutoff  [] schedule  transfers  final  | "
                    + @"Case A (PATH=Repo\100 Contracts\Case A, Filing Date=" + DateTime.Today.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture)
                    + ", Permanent=NO, DISPOSITION_AUTHORITY=, Vital Record=NO, FROZEN=NO) cutoff On case close [Case closed] schedule One year transfers Archive final Destroy", d.PrintFilePlan());
            }
        }

        [Fact]
        public void PrintFilePlanListsARecordFolderFiledInAPlainFolderOfTheSeries()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                d.AddRecordFolderInAPlainFolder("Boxes", "Case B");

                Assert.Contains(@" | Case B (PATH=Repo\100 Contracts\Boxes\Case B, Filing Date=", d.PrintFilePlan());
            }
        }

        [Fact]
        public void WithoutTheRecordsManagementPrivilegeTheServiceChangesNothing()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                Assert.Equal("ok", d.Do("event"));
                d.SignInAsClerk();
                // every entry right, but not the records management privilege
                Assert.Equal("{\"hasError\":true,\"successes\":[],\"errors\":{\"" + d.FolderId + "\":\"The records management privilege is needed.\"}}", d.FolderAction("cutoff"));
                Assert.Equal("Exception: The records management privilege is needed.", d.FreezeThroughService(false));
                Assert.Equal("AccessDeniedException: The records management privilege is needed.", d.CreateSeriesAndRecordFolder());
                Assert.Equal("EligibleForCutoff close events freeze", d.State());
            }
        }

        [Fact]
        public void TransferConfirmedMovesTheCutOffFolderToTheArchive()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                d.ScheduleFolderToTransferAtOnce();
                // not yet cut off: nothing is due, and the confirmation changes nothing
                Assert.Equal("ok", d.ConfirmTransfer(1));
                Assert.Equal("ACTIVE at Unassigned", d.Pane());
                Assert.Equal("ok", d.Do("event"));
                Assert.Equal("ok", d.Do("cutoff"));
                Assert.Equal("ok", d.ConfirmTransfer(1));
                Assert.Equal("TRANSFERRED at Archive", d.Pane());
                Assert.Equal("Archive " + DateTime.Today.ToString("yyyy-MM-dd") + " True current Archive", d.Transfers());
                Assert.StartsWith("Exception: Transfer ", d.ConfirmTransfer(1));
            }
        }

        [Fact]
        public void EachRecordsViewListsTheRecordsInItsState()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                Assert.Equal("Record: Contract | Frozen:  | Reviewable:  | RecordsInUse:  | Cutoff:  | Disposition: ", d.RecordsViews("Record", "Frozen", "Reviewable", "RecordsInUse", "Cutoff", "Disposition"));
                // the event makes the folder eligible for cutoff; cut off under a schedule that ends at once, it is due for destruction
                Assert.Equal("ok", d.Do("event"));
                Assert.Equal("Case A RsIsEligibleForCutoff=True RsCutoffAfter=" + DateTime.Today.AddDays(-1).ToString("M/d/yyyy h:mm tt", CultureInfo.InvariantCulture), d.RecordsViewColumns("Cutoff"));
                d.ScheduleFolderToEndAtOnce(false);
                Assert.Equal("ok", d.Do("cutoff"));
                Assert.Equal("Case A StBlDispositionCategoryName=At once StDispositionDue=" + DateTime.Today.ToString("M/d/yyyy h:mm tt", CultureInfo.InvariantCulture), d.RecordsViewColumns("Disposition"));
                Assert.Equal("Cutoff:  | Disposition: Case A", d.RecordsViews("Cutoff", "Disposition"));
                // last reviewed more than the folder's six months ago
                d.ReviewVitalRecord(new DateTime(2020, 1, 31));
                Assert.Equal("ok", d.Do("checkout"));
                Assert.Equal("ok", d.Do("freeze"));
                Assert.Equal("Record: Contract | Frozen: Case A | Reviewable: Contract | RecordsInUse: Contract", d.RecordsViews("Record", "Frozen", "Reviewable", "RecordsInUse"));
            }
        }

        [Fact]
        public void DocumentsFiledIntoTheRecordFolderAfterItBecameOneAreRecords()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                // Setup made "Contract" in the folder once it was a record folder; "Late entry" is moved in
                string today = DateTime.Today.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                Assert.Equal("Record: Contract,Late entry | True " + today + " | True " + today, d.MoveADocumentIntoTheFolder());
            }
        }

        [Fact]
        public void VitalRecordReviewSetsTheNextReviewByTheFolderInterval()
        {
            using (var site = new WebAccessSite<RecordsDomain>())
            {
                RecordsDomain d = site.Site;
                d.Setup();
                // six months after the last day of August is the last day of February
                Assert.Equal("2/28/2037 | {\"hasError\":false,\"successes\":[\"" + d.RecordId + "\"]} | 8/31/2036 2/28/2037 False", d.ReviewVitalRecord(new DateTime(2036, 8, 31)));
            }
        }
    }
}
