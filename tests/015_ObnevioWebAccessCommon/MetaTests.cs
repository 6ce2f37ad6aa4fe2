using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Meta
{
    [Collection("Web app session")]
    public class MetaTests
    {
        private static WebAccessSite<MetaDomain> Site()
        {
            var site = new WebAccessSite<MetaDomain>();
            site.Site.SignInBehindLicence(WebAccessSite<MetaDomain>.Repository, "admin", WebAccessSite<MetaDomain>.Password);
            site.Site.UseSite(site.Install);
            site.Site.Seed();
            return site;
        }

        [Fact]
        public void SearchFindsPageTextAndShowsTheHitInItsLine()
        {
            using (var site = Site())
            {
                Assert.Equal("1 [b report] 1:<span class=\"ContextHit\">Quarterly</span> figures for the board", site.Site.Search("{LF:Basic~=\"quarterly\"}"));
                // a page of hits that starts past the last one is empty
                Assert.Equal("1 [b report] ", site.Site.Search("{LF:Basic~=\"quarterly\"}", 3));
            }
        }

        [Fact]
        public void FolderListingShowsTheUserColumnsSortedEitherWay()
        {
            using (var site = Site())
            {
                Assert.Equal("2 columns: a memo, b report, Invoice 7, Old", site.Site.FolderListing("Projects", "Name", true));
                Assert.Equal("2 columns: Old, Invoice 7, b report, a memo", site.Site.FolderListing("Projects", "Name", false));
            }
        }

        [Fact]
        public void TemplateFieldsAreReadAndSet()
        {
            using (var site = Site())
            {
                Assert.Equal("Invoice: Amount=125.5; Customer=Acme", site.Site.TemplateFields("Invoice 7"));
                Assert.Equal("Amount=125.5, Customer=Globex tags: Paid", site.Site.SetField("Invoice 7", "Customer", "Globex", "Paid"));
                Assert.Equal("Invoice: Amount=125.5; Customer=Globex", site.Site.TemplateFields("Invoice 7"));
            }
        }

        [Fact]
        public void EntriesAreRenamedAndMoved()
        {
            using (var site = Site())
            {
                Assert.Equal("c memo at \\Projects\\c memo", site.Site.Rename("a memo", "c memo"));
                Assert.Equal("FINISHED at \\Projects\\Old\\c memo", site.Site.Move("a memo", "Old"));
            }
        }

        [Fact]
        public void ChangedUserSettingIsSeenByBothSettingsAndShortensContextHits()
        {
            using (var site = Site())
            {
                Assert.Equal("saved", site.Site.SaveUserSetting("LengthOfContextHitLine", "12"));
                Assert.Equal("12", site.Site.OldApiSetting("[SETTINGS]LengthOfContextHitLine"));
                Assert.Equal("1 [b report] 1:<span class=\"ContextHit\">Quarterly</span> fi", site.Site.Search("{LF:Basic~=\"quarterly\"}"));
                // the folder list's view, switched from its toolbar
                Assert.Equal("True", site.Site.SetFolderListStyle("4"));
                Assert.Equal("4", site.Site.OldApiSetting("[SETTINGS]FolderListStyle"));
            }
        }

        [Fact]
        public void CheckOutThenCheckInKeepsANewVersion()
        {
            using (var site = Site())
            {
                site.Site.PutUnderVersionControl("a memo");
                Assert.Equal("True locked(editing) by me", site.Site.CheckOut("a memo", "editing"));
                Assert.Equal("True unlocked", site.Site.CheckIn("a memo"));
                Assert.Equal("1:, 2:", site.Site.VersionHistory("a memo"));
            }
        }

        [Fact]
        public void TheVersioningServiceChecksADocumentOutAndInWithAComment()
        {
            using (var site = Site())
            {
                site.Site.PutUnderVersionControl("a memo");
                string id = site.Site.Id("a memo").ToString();
                Assert.Equal("[" + id + "] [" + id + "] out False", site.Site.VersioningCheckOutAndIn("a memo", "second draft"));
                Assert.Equal("1:, 2:second draft", site.Site.VersionHistory("a memo"));
            }
        }

        [Fact]
        public void RestoreFromTheRecycleBinPutsTheEntryBackAndRemembersIt()
        {
            using (var site = Site())
            {
                site.Site.Recycle("b report");
                Assert.Equal("b report", site.Site.RecycleBinNames());
                Assert.Equal("FINISHED 100% at \\Projects\\Old\\b report", site.Site.Restore("b report", "\\Projects\\Old"));
                Assert.Equal("", site.Site.RecycleBinNames());
                Assert.Equal("\\Projects\\Old\\b report", site.Site.RecentRestores());
            }
        }

        [Fact]
        public void RestoreIntoAFolderThatIsGoneFailsAndTheEntryStaysInTheBin()
        {
            using (var site = Site())
            {
                site.Site.Recycle("a memo");
                site.Site.Recycle("Old");
                string result = site.Site.Restore("a memo", "\\Projects\\Old");
                Assert.StartsWith("FAILED 100% a memo: ", result);
                Assert.Equal("a memo, Old", site.Site.RecycleBinNames());
            }
        }

        [Fact]
        public void PurgedEntryIsGoneForGood()
        {
            using (var site = Site())
            {
                site.Site.Recycle("a memo");
                Assert.Equal("FINISHED 100%", site.Site.Purge("a memo"));
                Assert.Equal("", site.Site.RecycleBinNames());
                Assert.StartsWith("FAILED 100% a memo: Recycle bin item", site.Site.Restore("a memo", ""));
            }
        }

        [Fact]
        public void UndoneCheckOutKeepsNoNewVersionAndCheckInWithoutCheckOutIsRefused()
        {
            using (var site = Site())
            {
                site.Site.PutUnderVersionControl("a memo");
                Assert.Equal("False unlocked", site.Site.CheckIn("a memo"));
                Assert.Equal("True locked(draft) by me", site.Site.CheckOut("a memo", "draft"));
                Assert.Equal("True unlocked", site.Site.UndoCheckOut("a memo"));
                Assert.Equal("1:", site.Site.VersionHistory("a memo"));
            }
        }

        [Fact]
        public void FolderCannotBeMovedIntoItsOwnSubfolder()
        {
            using (var site = Site())
            {
                Assert.StartsWith("FINISHED CUT_ERROR_FORMATTER_SINGLE", site.Site.Move("Projects", "Old"));
                Assert.Equal("\\Projects", site.Site.Path("Projects"));
            }
        }

        [Fact]
        public void UndoPutsAMovedEntryBack()
        {
            using (var site = Site())
            {
                Assert.Equal("FINISHED at \\Projects\\Old\\a memo", site.Site.Move("a memo", "Old"));
                Assert.Equal("True [MOVE_ENTRY a memo Old Projects] Projects nothing left", site.Site.Undo());
                Assert.Equal("\\Projects\\a memo", site.Site.Path("a memo"));
            }
        }

        [Fact]
        public void TheUsersCustomQuickSearchIsSavedRenamedAndRemoved()
        {
            using (var site = Site())
            {
                // The edit dialog sends no groups for a search of the user's own.
                Assert.Equal("Invoices | Bills | ", site.Site.SaveRenameAndRemoveQuickSearch("Invoices", "Bills"));
            }
        }

        [Fact]
        public void SavedSearchIsListedAndRunsAgainAndItsNameIsNotTakenTwice()
        {
            using (var site = Site())
            {
                Assert.Equal("True", site.Site.SaveSearch("Board", "{LF:Basic~=\"quarterly\"}", false));
                Assert.Equal("Exception: SEARCH_NAME_ALREADY_EXISTS board", site.Site.SaveSearch("board", "{LF:Name=\"a memo\"}", false));
                Assert.Equal("Board | {LF:Basic~=\"quarterly\"} -> 1 [b report] 1:<span class=\"ContextHit\">Quarterly</span> figures for the board", site.Site.SavedSearchesAndFirstRun());
                Assert.Equal("True", site.Site.SaveSearch("board", "{LF:Name=\"a memo\"}", true));
                Assert.Equal("board | {LF:Name=\"a memo\"} -> 1 [a memo] ", site.Site.SavedSearchesAndFirstRun());
            }
        }

        [Fact]
        public void ColumnProfileAppliedToAFolderGivesItsColumns()
        {
            using (var site = Site())
            {
                Assert.Equal("Invoices | System:N, Field:Customer, Field:Amount", site.Site.ApplyColumnProfile("Invoices", "Projects", "N", "F\"Customer\"", "FIELDID_" + site.Site.FieldId("Amount")));
                Assert.StartsWith("Exception: Column profile not found.", site.Site.ApplyColumnProfileByName("Other", "Projects"));
                // The profile list's order as the user drags it, sent by name and type alone.
                Assert.StartsWith("Drafts, Invoices | ", site.Site.ApplyColumnProfile("Drafts", "Projects", "N"));
                Assert.Equal("True: Invoices, Drafts", site.Site.SaveColumnOrder("Invoices", "Drafts"));
            }
        }

        [Fact]
        public void DeletedEntriesGoToTheRecycleBinAndUndoBringsThemBack()
        {
            using (var site = Site())
            {
                Assert.Equal("FINISHED 100% ", site.Site.Delete(false, "a memo", "Old"));
                Assert.Equal("a memo, Old", site.Site.RecycleBinNames());
                Assert.Equal("True [RESTORED_ALL_DELETED_ITEM] Projects nothing left", site.Site.Undo());
                Assert.Equal("", site.Site.RecycleBinNames());
                Assert.Equal("\\Projects\\Old", site.Site.Path("Old"));
            }
        }

        [Fact]
        public void UnknownUserSettingIsRefusedByName()
        {
            using (var site = Site())
            {
                Assert.Equal("Exception: Attempt to set nonexistent user settings properties: 'NoSuchSetting'", site.Site.SaveUserSetting("NoSuchSetting", "1"));
            }
        }

        [Fact]
        public void DocumentIsRevertedToAnEarlierVersion()
        {
            using (var site = Site())
            {
                Assert.Equal("True", site.Site.VersionControl("b report", "first", "draft"));
                Assert.Equal("True locked(edit) by me, True unlocked", site.Site.AddPageAndCheckIn("b report", "appendix"));
                Assert.Equal("True", site.Site.Revert("b report", 1, false));
                Assert.Equal("1:first[draft] 1, 2:[] 2, 3:REVERTED_TO_VERSION_X_FORMATTER 1[] 1 | now 1 pages", site.Site.Versions("b report", 1, 2, 3));
            }
        }

        [Fact]
        public void PropertiesNameWhoChecksADocumentOut()
        {
            using (var site = Site())
            {
                Assert.Equal("out: locked: pages:1 version:0 edoc:False geo:False", site.Site.Properties("b report"));
                site.Site.CheckOut("b report", "edit");
                Assert.Equal("out:admin locked:admin pages:1 version:0 edoc:False geo:False", site.Site.Properties("b report"));
            }
        }

        [Fact]
        public void ColumnProfileEqualsItsCopyButNotOneWithOtherWidths()
        {
            var profiles = new Obnevio.WebAccess.Common.Util.XmlAllColumnProfiles();
            profiles.SetProfile(new Obnevio.WebAccess.Common.Util.XmlProfileDefinition("Invoices", "N,120;F\"Customer\",80"));

            Assert.True(profiles.GetProfileByName("Invoices").Equals(profiles.Profiles[0]));
            Assert.False(profiles.GetProfileByName("Invoices").Equals(new Obnevio.WebAccess.Common.Util.XmlProfileDefinition("Invoices", "N,120;F\"Customer\",90")));
        }

        [Fact]
        public void SavedSystemColumnsAndSortColumnsComeBackAsTheSameColumns()
        {
            foreach (LFSO91Lib.Column_Type type in System.Enum.GetValues(typeof(LFSO91Lib.Column_Type)))
            {
                var column = new Obnevio.WebAccess.Common.UserSettings.Column(type, 80);
                Obnevio.WebAccess.Common.UserSettings.SortColumn sort;
                try
                {
                    // as the column settings are saved (XmlAllFoldersLayout) and read back (ColumnListing)
                    Assert.Equal(type, new Obnevio.WebAccess.Common.UserSettings.Column(new Obnevio.WebAccess.Common.Util.XmlSingleColumnInfo(column)).SystemType);
                    Assert.True(Obnevio.WebAccess.Common.UserSettings.SortColumn.TryParseNameString(new Obnevio.WebAccess.Common.UserSettings.SortColumn(type, true).GetColEncoding(), true, false, out sort));
                    Assert.Equal(type, sort.SystemType);
                }
                catch (System.ArgumentException)
                {
                    // a column without a code is not saved
                }
            }
        }
    }
}
