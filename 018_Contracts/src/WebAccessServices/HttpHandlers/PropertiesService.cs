/*
 * Web methods for reading and editing entry properties in a repository, which each method looks up
 * by name through the session's connection manager. They return page information for a range of
 * pages, check whether a trustee name resolves to an account, and save a set of property changes
 * to one entry. Each method traces its call and rethrows any exception through
 * ErrorHandler.Standardize. SavePropertyChanges applies every recognised key to the opened entry
 * and calls Save once, then refreshes the entry whether or not the save succeeded.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.SessionState;

using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace WebAccessServices.HttpHandlers
{
    public class PropertiesService : BaseWAIHttpHandler, IReadOnlySessionState , IRequiresSessionState, IPropertiesService{

        /// <summary>
        /// Get the page info for a range of page numbers
        /// </summary>
        /// <param name="repoName">Name of the repository</param>
        /// <param name="documentId">The ID of the document to get the page information of</param>
        /// <param name="start">The first page to get page information for</param>
        /// <param name="end">The last page to get the page information for</param>
        /// <returns>The page information listing for the document</returns>
        [WAWebMethod]
        public PageInfoListingDatum GetPageInfo(string repoName, int documentId, int start, int end)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetPageInfo", @"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\PropertiesService.cs", 19);
            try
            {
                WARepository repository = ConnectionManager.GetConnectionManager(context.Session).GetRepositoryByName(repoName, false);
                EntryInfo entryInfo = Entry.GetEntryInfo(documentId, repository.Session);
                // A shortcut is followed one level to its target, so page info is returned for the
                // target document.
                if (entryInfo.EntryType == EntryType.Shortcut)
                {
                    entryInfo = Entry.GetEntryInfo(((ShortcutInfo)entryInfo).TargetId, repository.Session);
                }
                // Any entry that is not a document at this point fails the cast, and the exception
                // is standardized.
                DocumentInfo documentInfo = (DocumentInfo)entryInfo;
                return Listings.GetPageInfoListing(context.Session, repoName, documentInfo.Id, start, end);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public bool IsValidTrusteeName(string repoName, string trusteeName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "IsValidTrusteeName", @"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\PropertiesService.cs", 48);
            try
            {
                WARepository repo = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repoName, false);
                // True only when Account.GetInfo returns an account for the name in this
                // repository's session.
                return (Account.GetInfo(trusteeName, repo.Session) != null);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Recognised keys are owner, folDefVolume, folFilterInherit, autoVersion and classLevel,
        /// and any other key is ignored. folFilterInherit set to false also reads folFilterExp, and
        /// autoVersion also reads autoVersionSubfols, so those keys must be present. Returns
        /// warning text, which is empty when nothing was reported.
        /// </summary>
        [WAWebMethod]
        public string SavePropertyChanges(string repoName, int entryId, Dictionary<string, object> changes)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "SavePropertyChanges", @"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\PropertiesService.cs", 66);
            EntryInfo entry = null;
            StringBuilder auditOfFailedSave = new StringBuilder();

            try
            {
                WARepository repository = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repoName, false);
                entry = repository.OpenEntries.GetEntry(entryId, OpenOption.OpenEntryInfo, ShortcutOption.DoNotOpenShortcut);
                FolderInfo fol = null;

               
                foreach (KeyValuePair<string, object> kvp in changes)
                {
                    switch (kvp.Key)
                    {
                        case "owner":
                            // An empty owner name clears the owner instead of looking up an
                            // account.
                            if ((kvp.Value as string).Equals(""))
                            {
                                entry.OwnerSid = null;
                                continue;
                            }
                            AccountReference acct = GetUserByName(repository, kvp.Value as string);
                            // Only user accounts can own an entry; a group name aborts the whole
                            // save before Save is reached.
                            if (!acct.IsUser)
                            {
                                throw ErrorHandler.Standardize(new Exception(StringTable.GetString("OWNER_CANNOT_BE_GROUP")));
                            }
                            entry.OwnerSid = acct.ToSecurityIdentifier();
                            break;
                        case "folDefVolume":
                            // The folder-only keys cast the entry to FolderInfo, so sending them
                            // for a document throws.
                            fol = (FolderInfo)entry;
                            fol.MigrateTo(kvp.Value as string, EntryDepth.EntryOnly);
                            break;
                        case "folFilterInherit":
                            fol = (FolderInfo)entry;
                            if ((bool)kvp.Value)
                            {
                                fol.InheritFilter = true;

                            }
                            else
                            {
                                fol.InheritFilter = false;
                                // The filter expression is taken from the folFilterExp entry only
                                // when inheritance is turned off.
                                fol.FilterExpression = changes["folFilterExp"].ToString();
                            }
                            break;
                        case "autoVersion":
                            // The setting is applied to the folder object fetched by ID rather
                            // than through the entry. A non-empty result does not stop the save;
                            // it adds a message to the returned text instead.
                            int[] warning = VersioningManager.ApplyAutoVersionSetting((LFSO91Lib.ILFFolder)repository.Database.GetEntryByID(entry.Id), (bool)kvp.Value, (bool)changes["autoVersionSubfols"]);
                            if (warning.Length > 0)
                            {
                                auditOfFailedSave.Append(StringTable.GetString("ERROR_NO_METADATA_RIGHTS_FOR_SUBFOLDERS"));
                            }
                            break;
                        case "classLevel":
                            // Convert.ToInt32 accepts a number or a numeric string, so both 3 and
                            // "3" set the level to 3.
                            int sClassLevel = Convert.ToInt32(kvp.Value);
                            entry.ClassificationLevel = sClassLevel;
                            break;
                    }
                }
                // The entry is saved once, after all changes are applied, so an exception in any
                // earlier key leaves nothing saved.
                entry.Save();
                return auditOfFailedSave.ToString();
            }

            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }

            finally
            {
                // Runs on success and on failure, so the opened entry is always refreshed after an
                // attempted save.
                if (entry != null)
                {
                    try
                    {
                        entry.Refresh(false);
                    }
                    catch (Exception ex)
                    {
                        throw ErrorHandler.Standardize(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a reference from the name without checking the account type; the caller checks
        /// IsUser.
        /// </summary>
        private AccountReference GetUserByName(WARepository repo, string trusteeName)
        {
            return new AccountReference(trusteeName, repo.Session);
        }
    }
}
