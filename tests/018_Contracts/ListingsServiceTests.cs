using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using WebAccessServices.HttpHandlers;
using Xunit;

namespace Obnevio.Tests.SiteListings
{
    [Collection("Web app session")]
    public class ListingsServiceTests
    {
        private static WebAccessSite<ListingsDomain> Site()
        {
            var site = new WebAccessSite<ListingsDomain>();
            site.Site.SignInBehindLicence(WebAccessSite<ListingsDomain>.Repository, "admin", WebAccessSite<ListingsDomain>.Password);
            site.Site.UseSite(site.Install);
            site.Site.Seed();
            return site;
        }

        [Fact]
        public void EntryPickerShowsTheBreadcrumbAndTheFolderContents()
        {
            using (var site = Site())
            {
                Assert.Equal("Repo > Projects > Old (complete)", site.Site.BreadCrumb("Old"));
                Assert.Equal("Projects in Repo > Projects: Old[folder-16], a memo[document-16], b report[document-16]", site.Site.PickerListing("Projects"));
            }
        }

        [Fact]
        public void FolderWithoutSavedLayoutGetsTheDefaultColumns()
        {
            using (var site = Site())
            {
                Assert.Equal("L(sort 1 asc), T, E, P, E", site.Site.DefaultColumns("Projects"));
                Assert.Equal("3: Old, b report, a memo | columns LastModificationTime, EntryType, CreatorName, FullPath | sorted by LastModificationTime asc",
                    site.Site.FolderListing("Projects", 1, 10, null, true));
            }
        }

        [Fact]
        public void FolderListingIsSortedAndPaged()
        {
            using (var site = Site())
            {
                Assert.Equal("3: Old, b report | columns LastModificationTime, EntryType, CreatorName, FullPath | sorted by Name desc",
                    site.Site.FolderListing("Projects", 1, 2, "Name", false));
                Assert.Equal("3: a memo | columns LastModificationTime, EntryType, CreatorName, FullPath | sorted by Name desc",
                    site.Site.FolderListing("Projects", 3, 2, "Name", false));
            }
        }

        [Fact]
        public void PropertiesShowPagesAndSaveTheFolderFilter()
        {
            using (var site = Site())
            {
                Assert.Equal("pages 1-1: 1 text 17", site.Site.PageInfo("b report"));
                Assert.Equal("[] inherits False, filter {LF:Name=\"a*\"}", site.Site.SaveFolderFilter("Old", "{LF:Name=\"a*\"}"));
            }
        }

        [Fact]
        public void FolderTreeListsTheKindsAskedFor()
        {
            using (var site = Site())
            {
                Assert.Equal("Old(BOOLEAN_FALSE)", site.Site.FolderTree("Projects", false));
                Assert.Equal("Old(BOOLEAN_FALSE), a memo(BOOLEAN_FALSE), b report(BOOLEAN_FALSE)", site.Site.FolderTree("Projects", true));
            }
        }
    }

    /// <summary>
    /// The web app's session for the listing services: a small repository made through the
    /// repository's own API, then 018's handlers called as a request of that session calls them.
    /// </summary>
    public sealed class ListingsDomain : WebAccessDomain
    {
        private readonly Dictionary<string, int> m_ids = new Dictionary<string, int>();

        private WARepository Repo
        {
            get { return Repository(WebAccessSite<ListingsDomain>.Repository); }
        }

        /// <summary>\Projects with the documents "b report" (one page) and "a memo", and the empty folder \Projects\Old.</summary>
        public void Seed()
        {
            Session session = (Session)Repo.Session;
            FolderInfo projects = new FolderInfo(session);
            projects.Create(Folder.GetFolderInfo(1, session), "Projects", EntryNameOption.None);
            m_ids["Projects"] = projects.Id;
            FolderInfo old = new FolderInfo(session);
            old.Create(projects, "Old", EntryNameOption.None);
            m_ids["Old"] = old.Id;
            DocumentInfo report = new DocumentInfo(session);
            report.Create(projects, "b report", "", EntryNameOption.None);
            report.AppendPage().WriteTextData("Quarterly figures");
            m_ids["b report"] = report.Id;
            DocumentInfo memo = new DocumentInfo(session);
            memo.Create(projects, "a memo", "", EntryNameOption.None);
            m_ids["a memo"] = memo.Id;
        }

        private string m_install;

        public void UseSite(string installPath)
        {
            m_install = installPath;
        }

        /// <summary>A request of this browser session, in an application whose folder is the site's, as the web server sets it up.</summary>
        private string Run(Func<string> job)
        {
            BeginRequest(m_install);
            return Try(job);
        }

        private static string Crumbs(BreadcrumbResult result)
        {
            return string.Join(" > ", result.Crumbs.Select(c => c.Name)) + (result.IsComplete ? " (complete)" : " (partial)");
        }

        public string BreadCrumb(string folder)
        {
            return Run(() => Crumbs(new EntryPickerService().GetBreadCrumb(WebAccessSite<ListingsDomain>.Repository, m_ids[folder])));
        }

        public string PickerListing(string folder)
        {
            return Run(() =>
            {
                ListingResponse listing = new EntryPickerService().GetEntryListing(WebAccessSite<ListingsDomain>.Repository, m_ids[folder], "");
                return listing.CurrentFolder.Name + " in " + string.Join(" > ", listing.BreadCrumb.Crumbs.Select(c => c.Name)) + ": "
                    + string.Join(", ", listing.Contents.Select(e => e.Name + "[" + e.IconClass + "]"));
            });
        }

        /// <summary>A page of a folder's listing through ListingsService.GetFolderListing: its rows' names, total, columns and sort.</summary>
        public string FolderListing(string folder, int start, int count, string sortColumn, bool ascending)
        {
            return Run(() =>
            {
                EntryListingDatum2 listing = new ListingsService().GetFolderListing(WebAccessSite<ListingsDomain>.Repository, m_ids[folder], start, count, 0,
                    sortColumn == null ? null : new[] { new Contracts.WebAccess.SortColumn { colName = sortColumn, sortAscending = ascending } }, null, null);
                return listing.total + ": " + string.Join(", ", listing.result.Select(r => r["name"])) + " | columns " + string.Join(", ", listing.columns.Select(c => c.name))
                    + " | sorted by " + string.Join(", ", listing.sortColumns.Select(c => c.colName + (c.sortAscending ? " asc" : " desc")));
            });
        }

        /// <summary>The folder tree's entries of a folder (ListingsService.GetSimpleListing), folders and, if asked, documents.</summary>
        public string FolderTree(string folder, bool documents)
        {
            return Run(() =>
            {
                EntryListingDatum2 listing = new ListingsService().GetSimpleListing(WebAccessSite<ListingsDomain>.Repository, m_ids[folder], documents, false, true);
                return string.Join(", ", listing.result.Select(r => r["name"] + ("(" + r["HasChildFolders"] + ")")));
            });
        }

        /// <summary>A document's pages as the properties dialog reads them (PropertiesService.GetPageInfo).</summary>
        public string PageInfo(string document)
        {
            return Run(() =>
            {
                PageInfoListingDatum pages = new PropertiesService().GetPageInfo(WebAccessSite<ListingsDomain>.Repository, m_ids[document], 1, 1);
                return "pages " + pages.StartPage + "-" + pages.EndPage + ": " + string.Join(", ", pages.Results.Select(p => p.pageID + " text " + p.textSize));
            });
        }

        /// <summary>Turns off a folder's inherited filter and gives it its own (PropertiesService.SavePropertyChanges), then reads the folder again.</summary>
        public string SaveFolderFilter(string folder, string filter)
        {
            return Run(() =>
            {
                string warnings = new PropertiesService().SavePropertyChanges(WebAccessSite<ListingsDomain>.Repository, m_ids[folder],
                    new Dictionary<string, object> { { "folFilterInherit", false }, { "folFilterExp", filter } });
                FolderInfo saved = Folder.GetFolderInfo(m_ids[folder], Repo.Session);
                return "[" + warnings + "] inherits " + saved.InheritFilter + ", filter " + saved.FilterExpression;
            });
        }

        /// <summary>The columns a folder's listing shows when the user saved none for it, as the column code and sort of each.</summary>
        public string DefaultColumns(string folder)
        {
            return Run(() => string.Join(", ", Repo.NewColumnDisplayManager.GetColumns(Folder.GetFolderInfo(m_ids[folder], Repo.Session))
                .Select(c => c.m_strColCode + (c.m_nSortPriority > 0 ? "(sort " + c.m_nSortPriority + (c.m_bSortAscending ? " asc)" : " desc)") : ""))));
        }
    }
}
