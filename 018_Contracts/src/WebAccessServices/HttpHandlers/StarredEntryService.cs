/*
 * Adds entries to and removes them from the user's starred list for a repository, and reads the
 * starred ids back. Each change loads the StarredEntries store from the session's repository,
 * applies the edits, then calls Save once, so the batch methods persist a whole array with a
 * single save. The static id helper is also used by the security report service to expand a
 * starred-entries placeholder.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{

    public class StarredEntryService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, Contracts.WebAccess.IStarredEntryService
    {
        [WAWebMethod]
        public void StarEntry(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "StarEntry");
            try
            {
                UserAreaInfo starredEntries = ConnectionManager.GetRepositoryHelper(context.Session, repoName).StarredEntries;
                starredEntries.AddEntry(entryId);
                starredEntries.Save();
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public void UnstarEntry(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "UnstarEntry");
            try
            {
                UserAreaInfo starredEntries = ConnectionManager.GetRepositoryHelper(context.Session, repoName).StarredEntries;
                starredEntries.RemoveEntry(entryId);
                starredEntries.Save();
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public void UnstarAll(string repoName, int[] entryIds)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "UnstarAll");
            try
            {
                UserAreaInfo starredEntries = ConnectionManager.GetRepositoryHelper(context.Session, repoName).StarredEntries;
                // A null entryIds array throws before Save is called, and the error is
                // standardized by the catch.
                foreach(int id in entryIds)
                {
                    starredEntries.RemoveEntry(id);
                }
                starredEntries.Save();
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public void StarAll(string repoName, int[] entryIds)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "StarAll");
            try
            {
                UserAreaInfo starredEntries = ConnectionManager.GetRepositoryHelper(context.Session, repoName).StarredEntries;
                foreach(int id in entryIds)
                {
                    starredEntries.AddEntry(id);
                }
                starredEntries.Save();
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public int[] GetStarredEntryIds(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetStarredEntryIds");
            try
            {
                return GetStarredEntryIdsHelper(WASession, repoName);
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Because it is static and takes the session as an argument, it can be called from other
        /// handlers, as the entry rights audit report does.
        /// </summary>
        public static int[] GetStarredEntryIdsHelper(WebAccessSession WASession, string repositoryName)
        {
            UserAreaInfo starredEntries = ConnectionManager.GetRepositoryHelper(WASession, repositoryName).StarredEntries;

            // The listing is requested with only the Id system column, since only ids are
            // returned.
            EntryListingSettings settings = new EntryListingSettings();
            settings.AddColumn(SystemColumn.Id);

            using(UserAreaEntryListing listing = starredEntries.GetEntryListing(settings))
            {
                // Each row's id is converted to int with Convert.ChangeType. ToArray runs inside
                // the using block, so every row is read before the listing is disposed. An empty
                // starred list gives an empty array.
                return listing.Select(row => (int)Convert.ChangeType(row[SystemColumn.Id], typeof(int))).ToArray();
            }
        }
    }
}
