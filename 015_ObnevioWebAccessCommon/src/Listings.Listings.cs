using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Searching;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The listings of the newer repository API that 018's ListingsService and EntryPickerService
    /// ask for: folder, folder tree, recent, in use, starred, shared, records, recycle bin and
    /// search result pages as EntryListingDatum2/SearchListingDatum2, and the path to the root.
    /// </summary>
    public partial class Listings
    {
        private const int ROOT_FOLDER_ID = 1;

        /// <summary>
        /// The ids of the folders from folderId up to rootId (the repository root when rootId is
        /// not above 0), the folder first; the walk stops at the root.
        /// </summary>
        public static int[] GetPathToRoot(WARepository repo, int folderId, int rootId)
        {
            int stop = rootId > 0 ? rootId : ROOT_FOLDER_ID;
            List<int> path = new List<int>();
            EntryInfo entry = Entry.GetEntryInfo(folderId, repo.Session);
            while (true)
            {
                path.Add(entry.Id);
                if (entry.Id == stop || entry.Id == ROOT_FOLDER_ID)
                {
                    break;
                }
                entry = Entry.GetEntryInfo(entry.ParentId, repo.Session);
            }
            return path.ToArray();
        }

        /// <summary>
        /// The folders from the root down to folderId, the root named after the repository.
        /// The path stops below a folder the user may not read, and is then not Complete.
        /// </summary>
        public static BreadCrumb GetBreadcrumb(int folderId, WARepository repo)
        {
            List<CrumbItem> crumbs = new List<CrumbItem>();
            bool complete = true;
            int id = folderId;
            while (true)
            {
                EntryInfo entry;
                try
                {
                    entry = Entry.GetEntryInfo(id, repo.Session);
                }
                catch (Exception ex)
                {
                    if (id == folderId)
                    {
                        throw;
                    }
                    Logger.LogInformationalException(ex);
                    complete = false;
                    break;
                }
                crumbs.Insert(0, new CrumbItem { Id = entry.Id, Name = entry.Id == ROOT_FOLDER_ID ? repo.Name : entry.Name });
                if (entry.Id == ROOT_FOLDER_ID)
                {
                    break;
                }
                id = entry.ParentId;
            }
            return new BreadCrumb { Crumbs = crumbs.ToArray(), Complete = complete };
        }
    }
}
