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
            AppDomain.CurrentDomain.SetData(".appPath", m_install);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = Context;
            try
            {
                return job();
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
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

        /// <summary>The columns a folder's listing shows when the user saved none for it, as the column code and sort of each.</summary>
        public string DefaultColumns(string folder)
        {
            return Run(() => string.Join(", ", Repo.NewColumnDisplayManager.GetColumns(Folder.GetFolderInfo(m_ids[folder], Repo.Session))
                .Select(c => c.m_strColCode + (c.m_nSortPriority > 0 ? "(sort " + c.m_nSortPriority + (c.m_bSortAscending ? " asc)" : " desc)") : ""))));
        }
    }
}
