using System;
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
    }
}
