/*
 * Serves repository metadata to web clients through web methods on one HTTP handler. It reads
 * entry metadata and properties, lists templates, fields, tags, links and classification levels,
 * saves metadata changes with check-in and unlock, and manages version groups. It also computes
 * dependent form-field value lists, assembles Outlook import settings and starts load and report
 * tasks. Most web methods resolve the repository for the caller's session by name and pass it to a
 * public static helper, so other code can reuse the logic with its own repository or session.
 * Every path wraps failures with ErrorHandler.Standardize. The only state shared between requests
 * is the static refresh-timestamp cache that GetMetadataHelper uses to limit forced metadata
 * refreshes.
 */
using Contracts.WebAccess;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Common;
using Obnevio.RepositoryAccess.Data;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Web.Util;
using Obnevio.WebAccess.Resources;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Implementing the IReadOnlySessionState marker gives the handler read-only access to the
    /// ASP.NET session, which ASP.NET does not hold exclusively for the length of a request. Each
    /// web method therefore gets its repository through the session-bound connection manager on
    /// every call and keeps nothing per request in instance fields.
    /// </summary>
    public class MetadataService : BaseWAIHttpHandler, IReadOnlySessionState, IMetadataService
    {
        /// <summary>
        /// Maps "sessionId_repoName_entryId" to the last time GetMetadataHelper forced a refresh of
        /// that entry. It is static, so every request in the process shares it, and it is
        /// concurrent because requests run in parallel. Nothing removes keys except the sweep
        /// inside GetMetadataHelper.
        /// </summary>
        private static ConcurrentDictionary<string, DateTime> s_docRefreshedCache = new ConcurrentDictionary<string, DateTime>();
        /// <summary>
        /// Finds the session's repository by name and returns the helper's summary unchanged.
        /// metadataFlags goes straight through to SummarizeMetadata and selects which parts of the
        /// metadata are filled in.
        /// </summary>
        [WAWebMethod()]
        public PartialMetadataInfo GetMetadata(string repoName, int[] entryIds, int metadataFlags)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetMetadata));

            return GetMetadataHelper(ConnectionManager.GetRepositoryHelper(context.Session, repoName), entryIds, metadataFlags);
        }
        /// <summary>
        /// Opens the requested entries read-write and refreshes each unlocked entry at most once
        /// per five seconds for the same session, repository and entry. It then summarizes all the
        /// entries, locked ones included, in the session's locale. Because it is static and takes a
        /// WARepository, callers outside an HTTP request can use it.
        /// </summary>
        public static PartialMetadataInfo GetMetadataHelper(WARepository repo, int[] entryIds, int metadataFlags)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetMetadataHelper));

            try
            {
                // The locale is read once before any refresh and used only when the summary
                // formats values.
                ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();

                // Force refresh of entries to ensure metadata changes are fetched
                List<EntryInfo> enties = EntryHelper.GetEntries(repo, entryIds, OpenOption.ReadWrite);

                // Entries are handled in the order GetEntries returns them, and every refresh
                // decision is made per entry, so one stale entry does not force a refresh of the
                // others.
                foreach (EntryInfo ei in enties)
                {
                    // A locked entry skips the whole timestamp check and is never refreshed here,
                    // so its current in-memory metadata goes into the summary as is.
                    if (!ei.IsLocked) {
                        // Example: session "abc", repository "Main" and entry 42 give the key
                        // "abc_Main_42". Because the key includes the session id, two sessions
                        // viewing the same entry each refresh it on their own schedule.
                        string key = repo.ASPSessionID + "_" + repo.Name + "_" + ei.Id;
                        // The initial value is only a placeholder for the out argument.
                        // TryGetValue overwrites it, and it matters only when the key is present.
                        DateTime refreshTime = DateTime.MinValue;
                        // 5 second cache to prevent an excessive overselection starving a worker for refreshing wayyy too much doc metadata
                        using (new LockWrapper(repo)) {
                            // Trace: no key gives a refresh. A key stamped 3 seconds ago is
                            // skipped. A key stamped 6 seconds ago gives another refresh. The test
                            // and the new stamp both run inside the same LockWrapper scope on this
                            // repository.
                            if (!s_docRefreshedCache.TryGetValue(key, out refreshTime) || DateTime.Now.Subtract(refreshTime).TotalSeconds > 5)
                            {
                                // Force refresh document metadata cache as it might have been dirtied by an external change a.k.a. modification outside of WA
                                ei.Refresh(true);
                                // The stamp is written only after Refresh returns. If Refresh
                                // throws, no stamp is stored, the next call tries again, and the
                                // exception leaves through the catch below.
                                s_docRefreshedCache[key] = DateTime.Now;
                                // self-cleanup old cache records that are > 10 seconds old
                                foreach (string k in s_docRefreshedCache.Keys.ToArray()) {
                                    // The keys are copied with ToArray first, so removing entries
                                    // while looping does not disturb the enumeration. TryGetValue
                                    // guards against a key that a parallel request has already
                                    // removed between the copy and the lookup.
                                    if (s_docRefreshedCache.TryGetValue(k, out refreshTime)) {
                                        // The purge age of 10 seconds is twice the refresh window.
                                        // Any stamp young enough to suppress a refresh (5 seconds
                                        // or less) is kept. The sweep runs only after a refresh,
                                        // so with no further calls old keys stay in memory.
                                        if (DateTime.Now.Subtract(refreshTime).TotalSeconds > 10) {
                                            s_docRefreshedCache.TryRemove(k, out refreshTime);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The wrapper gets every opened entry, not only the refreshed ones, so the summary
                // covers the full request.
                MetadataWrapper wrapper = new MetadataWrapper(repo, enties.ToArray());
                // This setting is fixed for every GetMetadata call, whatever metadataFlags asks
                // for, and it must be set before SummarizeMetadata runs.
                wrapper.IgnoreLastModifiedTimes = 575;
                return wrapper.SummarizeMetadata(metadataFlags, repo, locale);
            }
            catch (Exception ex)
            {
                // Any failure, from opening, refreshing or summarizing, reaches the caller as the
                // exception ErrorHandler.Standardize produces, never as the raw exception.
                throw ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Version-specific variant of GetMetadata: it resolves the session repository and hands
        /// the version number to the helper.
        /// </summary>
        [WAWebMethod()]
        public PartialMetadataInfo GetMetadataByVersion(string repoName, int[] entryIds, int metadataFlags, int versionNum)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetMetadataByVersion));

            return GetMetadataByVersionHelper(ConnectionManager.GetRepositoryHelper(context.Session, repoName), repoName, entryIds, metadataFlags, versionNum);
        }
        /// <summary>
        /// Summarizes one entry at a chosen version. Every id in entryIds is opened, but only the
        /// first entry is used. If GetEntries returns an empty list, indexing element zero throws
        /// and the error goes through Standardize. Unlike GetMetadataHelper, it forces no refresh
        /// and uses no timestamp cache.
        /// </summary>
        public static PartialMetadataInfo GetMetadataByVersionHelper(WARepository repo, string repoName, int[] entryIds, int metadataFlags, int versionNum)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetMetadataByVersionHelper));

            try
            {
                ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();

                // Here we are enforcing that it can only get 1 entry meta at a time
                List<EntryInfo> enties = EntryHelper.GetEntries(repo, entryIds, OpenOption.ReadWrite);
                // A VersionMetadataWrapper stored in its base type, so the same SummarizeMetadata
                // call as the current-metadata path produces the result for versionNum.
                SummarizedMetadataWrapper wrapper = new VersionMetadataWrapper(repo, enties[0], versionNum);

                return wrapper.SummarizeMetadata(metadataFlags, repo, locale);

            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Starts a metadata load through the repository's MetadataServiceManager and returns the
        /// handle string it gives back. If the parameters carry a handle from an earlier load, that
        /// task is cancelled first, so a client that reissues a load does not leave the previous
        /// one running. A malformed CancelHandle makes Token.Parse fail before the new load is
        /// started.
        /// </summary>
        [WAWebMethod()]
        public string StartLoad(MetadataLoadParameters parameters)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(StartLoad));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, parameters.Repository);

                if (!String.IsNullOrEmpty(parameters.CancelHandle))
                {
                    WATaskManager.CancelTask(repo, Token.Parse(parameters.CancelHandle));
                }

                return repo.MetadataServiceManager.StartLoad(parameters, repo);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Cancels the load task named by parameters.Handle. A null, empty or malformed handle
        /// fails in Token.Parse and is reported through Standardize.
        /// </summary>
        [WAWebMethod()]
        public void CancelStartLoad(MetadataCancelLoadParameters parameters)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(CancelStartLoad));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, parameters.Repository);
                WATaskManager.CancelTask(repo, Token.Parse(parameters.Handle));
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        
        /// <summary>
        /// Builds EntryProperties for a document, folder or record series, following a shortcut to
        /// its target. It then restores the shortcut's own id, parent and path, and takes two
        /// rights from the shortcut itself. A positive version reads that historical version.
        /// Otherwise the current document is used, and with queryExtendedProperties set it adds the
        /// field definitions whose ids appear in fieldIds, which must then be supplied.
        /// </summary>
        [WAWebMethod()]
        public EntryProperties GetEntryProperties(string repoName, int entryId, int version, bool queryExtendedProperties = false, string[] fieldIds = null)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetEntryProperties));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                repo.SessionAdapter.HasAllFeatureRights(FeatureRights.Browse);

                // The first open uses ReturnShortcut so that original keeps the shortcut object
                // itself. Its rights are needed further down after ei has been replaced by the
                // target.
                EntryInfo ei = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.ReturnShortcut);
                EntryInfo original = ei;
                if (ei.EntryType == EntryType.Shortcut)
                {
                    // Same entryId, but with FollowShortcut, so ei becomes the shortcut's target
                    // and the properties describe the real document or folder.
                    ei = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.FollowShortcut);
                }

                EntryProperties prop = null;

                // Only documents, folders and record series are handled. Any other entry type
                // throws ArgumentException, which the catch standardizes.
                if (ei.EntryType == EntryType.Document)
                {
                    Obnevio.RepositoryAccess.DocumentInfo di = (Obnevio.RepositoryAccess.DocumentInfo)ei;
                    if (version > 0)
                    {
                        // Example: version 3 builds the properties from the cached version-3
                        // record, and queryExtendedProperties and fieldIds are ignored on this
                        // path.
                        Obnevio.RepositoryAccess.DocumentVersion vi = repo.VersionHistoryCache.GetVersion(di, version);
                        prop = new EntryProperties(vi, repo);
                    }
                    else
                    {
                        //get extended properties
                        List<BasicFieldDefinition> desiredFields = null;
                        if (queryExtendedProperties)
                        {
                            // Calls this handler's own web method, so the list holds only readable
                            // fields with their display names resolved. Ids are compared as
                            // strings: fieldIds ["12"] selects the field whose id is 12.
                            List<BasicFieldDefinition> basicFieldDefs = GetAllBasicFieldDefinitions(repoName).ToList<BasicFieldDefinition>();
                            desiredFields = basicFieldDefs.Where(field => fieldIds.Contains(field.id.ToString())).ToList<BasicFieldDefinition>();
                        }

                        prop = new EntryProperties(di, repo, queryExtendedProperties, desiredFields);
                    }

                }
                else if (ei.EntryType == EntryType.Folder || ei.EntryType == EntryType.RecordSeries)
                {
                    // Folders and record series both go through the FolderInfo cast and the same
                    // EntryProperties constructor.
                    prop = new EntryProperties((FolderInfo)ei, repo);
                }
                else
                {
                    throw new ArgumentException();
                }
                // a GetEntry call over a shortcut returns the entry id of the shortcut's target


                if (prop.EntryId != entryId)
                {
                    // Example: shortcut 50 in folder 7 points to document 90 in folder 3. The
                    // properties arrive with EntryId 90, which is reset to 50, and the shortcut is
                    // reopened so that ParentId becomes 7 and Path comes from the shortcut's own
                    // location.
                    prop.EntryId = entryId;
                    EntryInfo eiCopy = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.ReturnShortcut);
                    prop.Path = MetadataUtility.GetParentFolderPath(eiCopy);
                    prop.ParentId = eiCopy.ParentId;
                }

                // Lets access retractions be removed from shortcuts
                if (original.EntryType == EntryType.Shortcut) {
                    // For ModifyMetadata and Delete only, the target's bit is cleared and then set
                    // again only if the shortcut itself grants it. Example: the target grants both
                    // and the shortcut grants only Delete, so the result keeps Delete and loses
                    // ModifyMetadata. All other rights bits stay as the target gave them.
                    EntryRights originalRights = original.GetEffectiveRights();
                    EntryRights[] rightsToMerge = new[] { EntryRights.ModifyMetadata, EntryRights.Delete };
                    foreach (EntryRights right in rightsToMerge) {
                        prop.EffectiveRights = prop.EffectiveRights & ~right;
                        if ((originalRights & right) != 0) {
                            prop.EffectiveRights = prop.EffectiveRights | right;
                        }
                    }
                }

                return prop;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns the discussions security values that AccessRightsHelpers computes for the
        /// current trustee's SID on the entry, following shortcuts. The helper is built from the
        /// repository name, not from the WARepository object.
        /// </summary>
        [WAWebMethod()]
        public List<int> GetEffectiveDiscussionsSecurity(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetEffectiveDiscussionsSecurity));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                ISocialBPMID strSocialBPMId = SocialBPMAPIHelper.GetSocialBpmId(repoName);
                SocialBPMAPIHelper socialAPIHelper = new SocialBPMAPIHelper(strSocialBPMId);

                EntryInfo ei = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);
                List<int> intArray = AccessRightsHelpers.GetDiscussionsEffectiveReadCreateEdit(repo, ei, repo.TrusteeInfo.Sid.ToString(), socialAPIHelper);
                // The result is accepted only as a non-null list of exactly three values. A null
                // list or any other count throws a localized error, which the catch standardizes.
                if (intArray != null && intArray.Count == 3)
                    return intArray;
                else
                    throw new System.Exception(StringTable.GetString("DISCUSSIONS_SECURITY_RETRIEVE_ERROR"));
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Applies metadata changes to all entries in one MetadataWrapper pass, then checks in the
        /// listed documents and unlocks and closes every locked entry. It returns the flags value
        /// that UpdateMetadata filled in by reference, or NotModified when nothing changed it.
        /// </summary>
        [WAWebMethod()]
        public int UpdateMetadata(string repoName, int[] entryIds, MetadataChanges changes, int[] checkinIds)
        {
            // Starts as NotModified. It changes only if metadata.UpdateMetadata writes to it, so a
            // call with changes == null always returns NotModified.
            int out_lastModifiedTimes = (int)MetadataSummary.MetadataInfoFlags.NotModified;

            CallTracer.GetCallTracer().TraceMethod(null, nameof(UpdateMetadata));

            try
            {
                // The repository comes from the session's connection manager with the second
                // argument false, the same lookup GetBadFieldValues uses below.
                WARepository repo = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetRepositoryByName(repoName, false);

                List<EntryInfo> entries = new List<EntryInfo>(entryIds.Length);
                // Every entry is opened read-write before any change is made, so an id that fails
                // to open aborts the call before metadata is written or anything is checked in.
                for (int i = 0; i < entryIds.Length; ++i)
                    entries.Add(repo.OpenEntries.OpenEntry(entryIds[i], OpenOption.ReadWrite));

                // Clears the bad field values the repository holds before the update runs.
                // GetBadFieldValues reads them back later from the same repository object.
                repo.ClearBadFieldValues();
                repo.RepositoryCacheManager.CheckCacheExpiration(repo, false);
                MetadataWrapper metadata = new MetadataWrapper(repo, entries.ToArray());
                // With no changes, the wrapper is still built but nothing is written. The check-in
                // and unlock loop below still runs.
                if (changes != null) 
                    metadata.UpdateMetadata(changes, ref out_lastModifiedTimes, repo.SessionAdapter.GetSessionLocale());

                // Checkin single/all checked out entries from the list only.
                // If no list is given, assume check in everything in one long list
                if (checkinIds == null) { checkinIds = new int[] { }; }
                // A failure in one entry's check-in, unlock or close is logged and does not stop
                // the loop, so the remaining entries are still processed.
                foreach (EntryInfo ei in entries)
                {
                    if (ei.EntryType == EntryType.Document
                        && Array.IndexOf(checkinIds, ei.Id) >= 0)
                    {
                        Obnevio.RepositoryAccess.DocumentInfo di = (Obnevio.RepositoryAccess.DocumentInfo)ei;
                        // A document is checked in if the session user is the one who checked it
                        // out, or if it is checked out without a persistent lock. A document
                        // checked out by someone else with a persistent lock is left alone.
                        if (repo.SessionAdapter.UserIdentity.Equals(di.CheckedOutBy) || (di.IsCheckedOut && !di.IsPersistentlyLocked))
                        {
                            try
                            {
                                di.CheckIn();
                            }
                            catch (Exception ex) {
                                Logger.LogInformationalException(ex);
                            }
                            finally
                            {
                                // Runs even when CheckIn throws, so the version history cache for
                                // this document is always rebuilt after a check-in attempt.
                                repo.VersionHistoryCache.ClearDocumentCache(ei.Id);
                            }

                        }
                    }

                    // Only locked entries are unlocked and closed. Unlocked entries stay in
                    // OpenEntries after the call.
                    if (ei.IsLocked)
                    {
                        try
                        {
                            ei.Unlock();
                        }
                        catch (Exception ex)
                        {
                            Logger.LogInformationalException(ex);
                        }

                        // Close sits in its own try block so it still runs when Unlock has failed.
                        try {
                            repo.OpenEntries.Close(ei.Id); 
                        }
                        catch(Exception ex)
                        {
                            Logger.LogInformationalException(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
            // Reached only when no exception escaped the try block. Failures inside the per-entry
            // try blocks were logged and do not stop this return.
            return out_lastModifiedTimes;
        }
        /// <summary>
        /// Returns the bad field values the repository currently holds, for example those recorded
        /// during the last UpdateMetadata call in this session.
        /// </summary>
        [WAWebMethod()]
        public BadFieldValueInfo[] GetBadFieldValues(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetBadFieldValues));

            try
            {
                WARepository repo = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetRepositoryByName(repoName, false);
                return repo.GetBadFieldValues();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Looks up one template by name through the session object. The helper returns null when
        /// templateName is null.
        /// </summary>
        [WAWebMethod()]
        public AllTemplateInfo GetTemplateDefinition(string repoName, string templateName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetTemplateDefinition));

            try
            {
                return GetTemplateDefinitionHelper(WebAccessSession.GetSessionObject(context.Session), repoName, templateName);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Builds a full definition for every template known to the field cache. The helper looks
        /// the repository up again for each template name.
        /// </summary>
        [WAWebMethod()]
        public AllTemplateInfo[] GetAllTemplateDefinitions(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllTemplateDefinitions));
            
            try
            {
                var WASession = WebAccessSession.GetSessionObject(context.Session);
                var repo = WASession.ConnectionManager.GetRepositoryByName(repoName, false);

                return repo.FieldCache.GetAllTemplates(repo).Select(templateInfo => GetTemplateDefinitionHelper(WASession, repoName, templateInfo.name)).ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Builds the template definition and one FieldDefinition for each of its fields, in the
        /// template's own field order. Display names come from the repository's field properties,
        /// and a blank display name falls back to the field name.
        /// </summary>
        public static AllTemplateInfo GetTemplateDefinitionHelper(WebAccessSession WASession, string repoName, string templateName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetTemplateDefinitionHelper));

            try
            {
                WARepository repo = WASession.ConnectionManager.GetRepositoryByName(repoName, false);
                //don't need to do anything if it is null, we want the auto-sessionTimeout-404 redirect
                if (templateName != null)
                {
                    Obnevio.RepositoryAccess.TemplateInfo templateInfo = repo.FieldCache.RetrieveTemplate(repo, templateName);

                    AllTemplateInfo info = new AllTemplateInfo();
                    info.template = new TemplateDefinition(templateInfo);
                    // info.fields runs parallel to info.template.fields: slot i holds the
                    // definition for the template's i-th field.
                    info.fields = new FieldDefinition[info.template.fields.Length];
                    for (int i = 0; i < info.template.fields.Length; ++i)
                    {
                        Obnevio.RepositoryAccess.FieldInfo field = repo.FieldCache.RetrieveTemplateField(repo, info.template.fields[i]);
                        // Template's fieldinfo lacks metadata flags, so retrieve the field from fieldcache instead
                        info.fields[i] = new FieldDefinition(repo, field, templateInfo);
                    }

                    // Field property collections are keyed by field name, so the display-name
                    // lookup and the attached collection both depend on that exact name.
                    Dictionary<string, PropertyCollection> propColls = repo.FieldProperties;

                    // Opening or creating a web session must not fail when an attribute's display name is blank in the settings file
                    foreach (FieldDefinition fld in info.fields)
                    {
                        // getDisplayName runs only when a property collection exists for the
                        // field. Otherwise the name the FieldDefinition constructor set is kept.
                        if (propColls.ContainsKey(fld.name))
                        {
                            fld.displayName = MetadataUtility.getDisplayName(fld.name, propColls, repo);
                            fld.propertyCollection = propColls[fld.name];
                        }

                        // Example: a field named "Invoice No" whose display name resolved to ""
                        // ends with displayName "Invoice No".
                        if (fld.displayName == null || fld.displayName.Length == 0)
                        {
                            fld.displayName = fld.name;
                        }
                    }

                    return info;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Maps each requested field name to its display name, or to the name itself when none
        /// resolves. getDisplayName is called for every name, even one without a property
        /// collection. A duplicate name makes Dictionary.Add throw, and the call fails through
        /// Standardize.
        /// </summary>
        [WAWebMethod()]
        public Dictionary<string, string> GetFieldDisplayNamesByNames(string repoName, string[] names)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetFieldDisplayNamesByNames));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                Dictionary<string, PropertyCollection> propColls = repo.FieldProperties;
                Dictionary<string, string> result = new Dictionary<string, string>();
                foreach (string name in names) {
                    string displayName = MetadataUtility.getDisplayName(name, propColls, repo);
                    if (displayName == null || displayName.Length == 0) { displayName = name; }
                    result.Add(name, displayName);
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns every field definition the field cache lists, with display names and property
        /// collections attached, sorted by display name. The fallback to the field name runs before
        /// the sort, so the comparison uses final names.
        /// </summary>
        [WAWebMethod()]
        public FieldDefinition[] GetAllFieldDefinitions(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllFieldDefinitions));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                List<FieldDefinition> fields = repo.FieldCache.GetFieldDefinitionList(repo);
                Dictionary<string, PropertyCollection> propColls = repo.FieldProperties;
                foreach (FieldDefinition fld in fields)
                {
                    if (propColls.ContainsKey(fld.name))
                    {
                        fld.displayName = MetadataUtility.getDisplayName(fld.name, propColls, repo);
                        fld.propertyCollection = propColls[fld.name];
                    }

                    if (fld.displayName == null || fld.displayName.Length == 0)
                    {
                        fld.displayName = fld.name;
                    }
                }
                // string.CompareTo compares with the current culture. Equal display names may
                // appear in any order, because List.Sort is not stable.
                fields.Sort(new Comparison<FieldDefinition>((t1, t2) => { return t1.displayName.CompareTo(t2.displayName); }));

                return fields.ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Same display-name resolution as GetAllFieldDefinitions, but unsorted and returned as the
        /// List the field cache produced, for callers that already hold a WARepository.
        /// </summary>
        public static List<FieldDefinition> GetAllFieldsHelper(WARepository repo)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllFieldsHelper));

            try
            {
                List<FieldDefinition> fields = repo.FieldCache.GetFieldDefinitionList(repo);
                Dictionary<string, PropertyCollection> propColls = repo.FieldProperties;
                foreach (FieldDefinition fld in fields)
                {
                    if (propColls.ContainsKey(fld.name))
                    {
                        fld.displayName = MetadataUtility.getDisplayName(fld.name, propColls, repo);
                        fld.propertyCollection = propColls[fld.name];
                    }

                    if (fld.displayName == null || fld.displayName.Length == 0)
                    {
                        fld.displayName = fld.name;
                    }
                }
                return fields;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns readable basic field definitions through the session-based helper, which
        /// GetEntryProperties also uses to pick extended properties.
        /// </summary>
        [WAWebMethod()]
        public BasicFieldDefinition[] GetAllBasicFieldDefinitions(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllBasicFieldDefinitions));

            try
            {
                return GetAllBasicFieldDefinitionsHelper(WebAccessSession.GetSessionObject(context.Session), repoName);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Resolves display names like the full definitions do, but attaches no property
        /// collection. Only fields whose canRead is set are kept, so unreadable fields never reach
        /// the caller.
        /// </summary>
        public static BasicFieldDefinition[] GetAllBasicFieldDefinitionsHelper(WebAccessSession WASession, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllBasicFieldDefinitionsHelper));

            try
            {
                WARepository repo = WASession.ConnectionManager.GetRepositoryByName(repoName, false);
                List<BasicFieldDefinition> fields = repo.FieldCache.GetAllBasicFieldDefinitions(repo);
                Dictionary<string, PropertyCollection> propColls = repo.FieldProperties;
                List<BasicFieldDefinition> readableFields = new List<BasicFieldDefinition>();
                foreach (BasicFieldDefinition fld in fields)
                {
                    if (propColls.ContainsKey(fld.name)) { fld.displayName = MetadataUtility.getDisplayName(fld.name, propColls, repo); }
                    if (fld.displayName == null || fld.displayName.Length == 0) { fld.displayName = fld.name; }
                    if (fld.canRead) readableFields.Add(fld);
                }
                return readableFields.ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns the tags the session is authorized for, through the session-based helper.
        /// </summary>
        [WAWebMethod()]
        public TagDefinition[] GetAllTagDefinitions(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllTagDefinitions));

            try
            {
                return GetAllTagDefinitionsHelper(WebAccessSession.GetSessionObject(context.Session), repoName);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Builds one TagDefinition for each authorized tag, in the repository's order. The display
        /// name and property collection come from the tag properties, with the tag name as
        /// fallback. The list is not sorted.
        /// </summary>
        public static TagDefinition[] GetAllTagDefinitionsHelper(WebAccessSession WASession, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllTagDefinitionsHelper));

            try
            {
                WARepository repo = WASession.ConnectionManager.GetRepositoryByName(repoName, false);

                Dictionary<string, PropertyCollection> props = repo.TagProperties;
                List<Obnevio.RepositoryAccess.TagInfo> tags = repo.AuthorizedTags;
                List<TagDefinition> tagDefs = new List<TagDefinition>();
                foreach (Obnevio.RepositoryAccess.TagInfo ti in tags)
                {
                    TagDefinition td = new TagDefinition(ti);
                    if (props.ContainsKey(ti.Name))
                    {
                        td.displayName = MetadataUtility.getDisplayName(ti.Name, props, repo);
                        td.propertyCollection = props[ti.Name];
                    }

                    if (td.displayName == null || td.displayName.Length == 0) { td.displayName = td.name; }
                    tagDefs.Add(td);
                }
                return tagDefs.ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns the repository's link definitions through the session-based helper.
        /// </summary>
        [WAWebMethod()]
        public LinkDefinition[] GetAllLinkDefinitions(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllLinkDefinitions));

            try
            {
                return GetAllLinkDefinitionsHelper(WebAccessSession.GetSessionObject(context.Session), repoName);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// CheckConnected runs before LinkDefinitions is read, so the list is not returned when
        /// that check fails.
        /// </summary>
        public static LinkDefinition[] GetAllLinkDefinitionsHelper(WebAccessSession WASession, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllLinkDefinitionsHelper));

            try
            {
                WARepository repo = WASession.ConnectionManager.GetRepositoryByName(repoName, false);
                repo.CheckConnected();

                return repo.LinkDefinitions.ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod()]
        public ClassificationLevelDefinition[] GetAllClassificationLevels(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllClassificationLevels));

            try
            {
                return GetAllClassificationLevelsHelper(WebAccessSession.GetSessionObject(context.Session), repoName);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Wraps each repository classification level in a ClassificationLevelDefinition, keeping
        /// the repository's order.
        /// </summary>
        public static ClassificationLevelDefinition[] GetAllClassificationLevelsHelper(WebAccessSession WASession, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetAllClassificationLevelsHelper));

            try
            {
                return WASession.ConnectionManager.GetRepositoryByName(repoName, false).ClassificationLevels.Select(cl => new ClassificationLevelDefinition(cl)).ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns the ids of the classification levels that apply to one entry, following a
        /// shortcut to its target.
        /// </summary>
        [WAWebMethod()]
        public int[] GetApplicableClassificationLevels(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetApplicableClassificationLevels));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                return GetApplicableClassificationLevelsHelper(repo, entryId);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// An entryId below 1 returns an empty array before any repository call and outside the try
        /// block. Otherwise levels are computed for the entry, or for a shortcut's target. Both
        /// EntryInfo objects are disposed by their using blocks, and only the ClassificationLevels
        /// object lives on to produce the result.
        /// </summary>
        public static int[] GetApplicableClassificationLevelsHelper(WARepository repo, int entryId)
        {
            if (entryId < 1) {
                List<int> ints = new List<int>();
                return ints.ToArray();
            }
            try
            {
                ClassificationLevels classificationLevels = null;
                using (EntryInfo entryInfo = Entry.GetEntryInfo(entryId, repo.Session)) {
                    if(entryInfo.EntryType == EntryType.Shortcut) {
                        using (EntryInfo targetEntryInfo = Entry.GetEntryInfo(((ShortcutInfo)entryInfo).TargetId, repo.Session)) {
                            classificationLevels = new ClassificationLevels(repo, targetEntryInfo);
                        }
                    } else {
                        classificationLevels = new ClassificationLevels(repo, entryInfo);
                    }
                }
                return classificationLevels.GetApplicableLevels().ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Adds newDocumentId as the next version in documentId's version group, creating the group
        /// if needed, and returns the version info for the new document. Both ids follow shortcuts,
        /// and a non-document fails the DocumentInfo cast.
        /// </summary>
        [WAWebMethod()]
        public Obnevio.WebAccess.Common.EntryLinkedGroupInfo AddVersion(string repoName, int documentId, int newDocumentId, string notes)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(AddVersion));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                DocumentInfo diA = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);
                DocumentInfo diB = (DocumentInfo)repo.OpenEntries.GetEntry(newDocumentId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);

                Obnevio.RepositoryAccess.VersionGroup vg = diA.TryGetVersionGroup();
                if (vg == null)
                {
                    // A new group starts with documentId as version 1, so the added document
                    // becomes version 2.
                    vg = new Obnevio.RepositoryAccess.VersionGroup(repo.Session);
                    vg.SetDocumentVersion(documentId, 1);
                }

                // Lock target document for checkout if it is not already
                try
                {
                    // A failed lock is only logged, so the version is added even when the new
                    // document could not be locked for checkout.
                    diB.LockWithCheck(LockType.CheckedOut, null, null, LockExtent.WithAllLinks);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
                // Add new version to version group and save
                try
                {
                    // Example: existing versions 1, 2 and 5 give the new document version 6.
                    // Numbering follows the highest version, not the count.
                    int maxVersion = vg.Versions.Select(e => e.Version).Max();
                    vg.SetDocumentVersion(newDocumentId, maxVersion + 1, notes);
                    vg.Save();

                    return LinkedGroupsWrapper.GetEntryVersionInfo(repo, diB, vg);
                }
                finally {
                    // diB is disposed in finally whether Save succeeded or not. The version info
                    // returned above has already been built from it by then.
                    diB.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Follows a shortcut through OpenEntries, then builds OtherEntryInfo from the database
        /// object of the resolved id, so a shortcut id yields its target's information.
        /// </summary>
        [WAWebMethod()]
        public OtherEntryInfo GetOtherEntryInfo(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetOtherEntryInfo));
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                EntryInfo ei = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);
                return new OtherEntryInfo(repo.Database.GetEntryByID(ei.Id), null, context.Session);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Removes docToRemoveId's version from docId's version group, deleting the group when no
        /// versions remain, and then saves it. A document without a group changes nothing, and the
        /// method still returns true. It never returns false; failures arrive as standardized
        /// exceptions.
        /// </summary>
        [WAWebMethod()]
        public bool RemoveVersion(string repoName, int docId, int docToRemoveId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(RemoveVersion));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                DocumentInfo di = (DocumentInfo)repo.OpenEntries.GetEntry(docId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);
                Obnevio.RepositoryAccess.VersionGroup vg = di.TryGetVersionGroup();
                if (vg != null)
                {
                    int v = vg.GetVersionFromEntryId(docToRemoveId, out string versionComment);
                    vg.RemoveVersion(v);
                    if (vg.VersionCount == 0)
                        vg.Delete();
                    vg.Save();
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Replaces the notes of documentId's own version while keeping its version number. The
        /// document must already belong to a version group.
        /// </summary>
        [WAWebMethod()]
        public bool ModifyVersionNote(string repoName, int documentId, string newNotes)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(ModifyVersionNote));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                DocumentInfo di = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);
                Obnevio.RepositoryAccess.VersionGroup vg = di.TryGetVersionGroup();
                vg.SetDocumentVersion(documentId, vg.GetVersionFromEntryId(documentId, out string versionComment), newNotes);
                vg.Save();

                return true;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Reports true when the document, after following shortcuts, belongs to a version group.
        /// </summary>
        [WAWebMethod()]
        public bool IsVersioned(string repoName, int documentId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(IsVersioned));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                DocumentInfo di = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);

                if (di.TryGetVersionGroup() == null)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns the cached list values of the named field, or null when the field is not a list
        /// field.
        /// </summary>
        [WAWebMethod()]
        public string[] GetFieldList(string repoName, string fieldname)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetFieldList));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                Obnevio.RepositoryAccess.FieldInfo field = repo.FieldCache.RetrieveTemplateField(repo, fieldname);
                if (field.FieldType != Obnevio.RepositoryAccess.FieldType.List)
                    return null;
                else
                    return repo.FieldCache.RetrieveListValues(field).ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Simplified java hashcode algo from, https://stackoverflow.com/a/1660613.
        /// Compatible with javascript DOMString hash in accessWApp: UpdateFormElementRemoteSelectClass.js
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private int HashString(int hash, string source)
        {
            // Each character multiplies the running hash by 31 ((h << 5) - h) and adds its code,
            // wrapping on int overflow in the default unchecked context. Example: HashString(0,
            // "ab") gives 97, then 97 * 31 + 98 = 3105.
            for (int i = 0; i < source.Length; ++i)
            {
                hash = (hash << 5) - hash + source[i];
            }
            return hash;
        }

        /// <summary>
        /// Returns true when the hash of the field's current item list differs from the client's
        /// listHash. A non-list field always returns false.
        /// </summary>
        [WAWebMethod()]
        public bool IsFieldListChanged(string repoName, int fieldId, int listHash)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(IsFieldListChanged));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                Obnevio.RepositoryAccess.FieldInfo field = repo.FieldCache.RetrieveTemplateField(repo, fieldId);
                if (field.FieldType != Obnevio.RepositoryAccess.FieldType.List)
                    return false;
                else
                {
                    // The hash starts at 0 and is chained: each index and then its item are folded
                    // into the same running value.
                    int hash = default;
                    string[] list = field.GetItemList().ToArray();
                    for (int i = 0; i < list.Length; i++)
                    {
                        // Hashing the index before each item means a reordered list hashes
                        // differently. Example: the list ["A"] gives HashString(0, "0") = 48, then
                        // 48 * 31 + 65 = 1553.
                        hash = HashString(hash, i.ToString());
                        hash = HashString(hash, list[i]);
                    }
                    return !(hash == listHash);
                }
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// There is no try block here. The helper standardizes its own failures.
        /// </summary>
        [WAWebMethod()]
        public WATemplateInfo[] GetTemplates(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetTemplates));

            return GetTemplatesHelper(WebAccessSession.GetSessionObject(context.Session), repoName);
        }

        /// <summary>
        /// Returns every template with display names and property collections from the template
        /// properties, falling back to the template name, sorted by display name with the current
        /// culture's comparison.
        /// </summary>
        public static WATemplateInfo[] GetTemplatesHelper(WebAccessSession WASession, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetTemplatesHelper));

            try
            {
                WARepository repo = WASession.ConnectionManager.GetRepositoryByName(repoName, false);
                List<WATemplateInfo> templateInfo = repo.FieldCache.GetAllTemplates(repo);

                Dictionary<string, PropertyCollection> propColls = repo.TemplateProperties;
                foreach (WATemplateInfo template in templateInfo)
                {
                    if (propColls.ContainsKey(template.name))
                    {
                        template.displayName = MetadataUtility.getDisplayName(template.name, propColls, repo);
                        template.propertyCollection = propColls[template.name];
                    }

                    if (template.displayName == null || template.displayName.Length == 0)
                    {
                        template.displayName = template.name;
                    }
                }

                templateInfo.Sort(new Comparison<WATemplateInfo>((t1, t2) => { return t1.displayName.CompareTo(t2.displayName); }));
                return templateInfo.ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Builds definitions for the template's fields the user can read or add to, or for all
        /// fields when the session has Administrator privileges. Each definition gets its display
        /// name and property collection. A field is built with the template as context only when
        /// excludeFields is non-null and does not list it. Listed fields, and every field when
        /// excludeFields is null, are built with null instead.
        /// </summary>
        protected static FieldDefinition[] GetTemplateFields(WARepository repo, int templateId, int[] excludeFields)
        {
            Obnevio.RepositoryAccess.TemplateInfo template = repo.FieldCache.RetrieveTemplate(repo, templateId);
            List<FieldDefinition> fields = new List<FieldDefinition>(template.FieldCount);
            Dictionary<string, PropertyCollection> propColls = repo.FieldProperties;
            bool superuser = repo.SessionAdapter.HasAnyPrivileges(Privileges.Administrator);
            foreach (Obnevio.RepositoryAccess.FieldInfo fieldInfo in template.Fields)
            {
                // Either the Read or the Add bit is enough. Example: rights holding only Add still
                // pass, while rights holding neither are skipped unless the session is an
                // administrator.
                if ((repo.FieldCache.GetFieldRights(fieldInfo) & (FieldRights.Read | FieldRights.Add)) != 0 || superuser)
                {
                    //We need to use RetrieveTemplateField instead of just fieldInfo because LFAN wasn't setting the BVC
                    Obnevio.RepositoryAccess.FieldInfo fieldData = repo.FieldCache.RetrieveTemplateField(repo, fieldInfo.Id);
                    // When the cache lookup finds nothing, the template's own FieldInfo is used,
                    // so a missing cache entry does not drop the field.
                    if(fieldData == null) { fieldData = fieldInfo; }
                    string displayName = null;
                    PropertyCollection propColl = null;
                    if (propColls.ContainsKey(fieldData.Name))
                    {
                        displayName = MetadataUtility.getDisplayName(fieldData.Name, propColls, repo);
                        propColl = propColls[fieldData.Name];
                    }

                    if (displayName == null || displayName.Length == 0)
                    {
                        displayName = fieldData.Name;
                    }

                    FieldDefinition fieldDef;
                    if (excludeFields != null && !excludeFields.Contains<int>(fieldData.Id))
                    {
                        fieldDef = new FieldDefinition(repo, fieldData, template);
                    }
                    else { fieldDef = new FieldDefinition(repo, fieldData, null); }
                    fieldDef.displayName = displayName;
                    if (propColl != null)
                    {
                        fieldDef.propertyCollection = propColl;
                    }
                    fields.Add(fieldDef);
                }
            }
        
            return fields.ToArray();
        }

        /// <summary>
        /// Returns template fields and/or individual fields for the given ids. fieldIds must be
        /// non-null, because the helper reads its Length. An empty array just leaves out the
        /// "fields" key.
        /// </summary>
        [WAWebMethod()]
        public Dictionary<string, FieldDefinition[]> GetFieldDefinitions(string repoName, int templateId, int[] fieldIds, int[] excludeFields)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetFieldDefinitions));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                return GetFieldDefinitionsHelper(repo, templateId, fieldIds, excludeFields);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// This method returns the list of fields and template fields found by their names.
        /// Use the templateName and fieldsName params because most of the time we don't know the Id.
        /// See: Contracts.WebAccess.MetadataGetFieldDefinitions
        /// </summary>
        /// <param name="repoName"></param>
        /// <param name="templateName"></param>
        /// <param name="fieldNames"></param>
        /// <returns></returns>
        [WAWebMethod()]
        public Dictionary<string, FieldDefinition[]> GetFieldDefinitionsByName(string repoName, string templateName, string[] fieldNames)
        {
            // A missing template name, or one the cache cannot find, leaves templateId at 0, so
            // the result has no "templateFields" key. Field names whose id comes back as zero or
            // less are dropped. excludeFields is an empty array, so every template field gets the
            // template context.
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetFieldDefinitionsByName));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                int templateId = 0;
                if (!string.IsNullOrEmpty(templateName))
                {
                    Obnevio.RepositoryAccess.TemplateInfo template = repo.FieldCache.RetrieveTemplate(repo, templateName);
                    if (template != null)
                    {
                        templateId = template.Id;
                    }
                }

                int[] fieldIds = fieldNames is null ? new int[0] : fieldNames.Select(n => repo.FieldCache.GetFieldId(repo, n)).Where(id => id > 0).ToArray();

                return GetFieldDefinitionsHelper(repo, templateId, fieldIds, new int[0]);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// The result can hold no key, "templateFields", "fields" or both. A templateId of 0 or
        /// less skips the template part, and an empty fieldIds skips the field part.
        /// </summary>
        public static Dictionary<string, FieldDefinition[]> GetFieldDefinitionsHelper(WARepository repo, int templateId, int[] fieldIds, int[] excludeFields)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetFieldDefinitionsHelper));

            try
            {
                Dictionary<string, FieldDefinition[]> result = new Dictionary<string, FieldDefinition[]>();
                if (templateId > 0)
                {
                    FieldDefinition[] fields = GetTemplateFields(repo, templateId, excludeFields);
                    result["templateFields"] = fields;
                }
                if (fieldIds.Length != 0)
                {
                    FieldDefinition[] fields = GetFieldDefinitionsByIdListLFQL(repo, fieldIds);
                    result["fields"] = fields;
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Keeps the input order and length. An id the cache does not know becomes a null slot, so
        /// positions line up with fieldIds. Example: ids [3, 99, 7] with 99 unknown give [def3,
        /// null, def7].
        /// </summary>
        private static FieldDefinition[] GetFieldDefinitionsByIdListLFQL(WARepository repo, int[] fieldIds)
        {
            Dictionary<int, FieldDefinition> cache_field_definitions = repo.FieldCache.GetFieldDefinitions(repo, fieldIds);
            List<FieldDefinition> fields = new List<FieldDefinition>();
            Dictionary<string, PropertyCollection> propColls = repo.FieldProperties;
            foreach (var field_id in fieldIds)
            {
                if (cache_field_definitions.ContainsKey(field_id))
                {
                    FieldDefinition fld = cache_field_definitions[field_id];
                    if (propColls.ContainsKey(fld.name))
                    {
                        fld.displayName = MetadataUtility.getDisplayName(fld.name, propColls, repo);
                        fld.propertyCollection = propColls[fld.name];
                    }

                    if (fld.displayName == null || fld.displayName.Length == 0)
                    {
                        fld.displayName = fld.name;
                    }
                    fields.Add(fld);
                }
                else
                {
                    fields.Add(null);
                }
            } return fields.ToArray();
        }

        /// <summary>
        /// Reads template id and name pairs straight from the database for the Outlook template
        /// map. Rows with id 0 or an empty name are skipped, and an id that appears twice makes
        /// Dictionary.Add throw.
        /// </summary>
        private static Dictionary<int,string> GetAllTemplatesIDName(WARepository repo)
        {
            using (LfConnection con = new LfConnection(repo.Session))
            using (LfCommand cmd = new LfCommand(string.Format("select pset_id,pset_name from lf.Pset"), con))
            {
                using (LfDataReader sqlReader = cmd.ExecuteReader())
                {
                    Dictionary<int,string> templates = new Dictionary<int,string>();
                    if (sqlReader.HasRows)
                    {
                        while (sqlReader.Read())
                        {
                            int key = sqlReader.GetInt32(0);
                            string value = sqlReader.GetString(1);

                            if (key != 0 && value != "") { templates.Add(key, value); }
                        }
                    }
                    return templates;
                }
            }
        }

        /// <summary>
        /// Reads template-to-field links from the database. A NULL template id drops the row, and a
        /// NULL field id still registers the template with no field. Example: rows (4,10), (4,11),
        /// (5,NULL) give {4: [10, 11], 5: []}.
        /// </summary>
        private static Dictionary<int, List<int>> GetTemplateFieldDict(WARepository repo)
        {
            using (LfConnection con = new LfConnection(repo.Session))
            using (LfCommand cmd = new LfCommand(string.Format("select pset_id,prop_id from lf.pset_props"), con))
            {
                using (LfDataReader sqlReader = cmd.ExecuteReader())
                {
                    Dictionary<int, List<int>> templateFields = new Dictionary<int, List<int>>();
                    if (sqlReader.HasRows)
                    {
                        while (sqlReader.Read())
                        {
                            int key = sqlReader.IsDBNull(0) ? -1 : sqlReader.GetInt32(0);
                            int value = sqlReader.IsDBNull(1) ? -1 : sqlReader.GetInt32(1);

                            if (key != -1)
                            {
                                if (!templateFields.ContainsKey(key)) { templateFields.Add(key, new List<int>()); }
                                if (value != -1) { templateFields[key].Add(value); }
                            }
                        }
                    }
                    return templateFields;
                }
            }
        }

        /// <summary>
        /// Turns each dependent field's value list into a string of HTML option elements. Each
        /// value is trimmed at the end and HTML-encoded, and the same text is used as both value
        /// and label. Example: ["", "A&amp;B"] gives an empty option followed by one whose value
        /// and text are "A&amp;amp;B".
        /// </summary>
        [WAWebMethod()]
        public string[] GetUpdatedFieldFormVals(GetUpdateFieldFormValsParams args)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetUpdatedFieldFormVals));

            try
            {
                string[][] updatedValues = GetUpdatedFieldFormVals(args, false).values;
                string[] table = new string[updatedValues.Length];
                for (int i = 0; i < updatedValues.Length; ++i)
                {
                    //Do not insert a null space option.  They are evil
                    StringBuilder subTable = new StringBuilder();
                    for (int j = 0; j < updatedValues[i].Length; ++j)
                    {
                        subTable.AppendFormat("<option value=\"{0}\">{0}</option>", HttpUtility.HtmlEncode(updatedValues[i][j].TrimEnd()));
                    }
                    table[i] = subTable.ToString();
                }

                return table;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }


        /// <summary>
        /// Returns the raw value lists together with the display map, which holds formatted labels
        /// for date, time and number values.
        /// </summary>
        [WAWebMethod()]
        public FieldFormValues GetUpdatedFieldFormVals2(GetUpdateFieldFormValsParams args)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetUpdatedFieldFormVals2));

            try
            {
                return GetUpdatedFieldFormVals(args, false);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Same HTML option output as GetUpdatedFieldFormVals, but built with isSearchQuery true.
        /// Values are in the invariant search formats, and an empty rule result falls back to every
        /// value in the bound table.
        /// </summary>
        [WAWebMethod()]
        public string[] GetUpdatedFieldFormValsSearch(GetUpdateFieldFormValsParams args)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetUpdatedFieldFormValsSearch));

            try
            {                
                string[][] updatedValues = GetUpdatedFieldFormVals(args, true).values;
                string[] table = new string[updatedValues.Length];
                for (int i = 0; i < updatedValues.Length; ++i)
                {
                    //Do not insert a null space, they are evil
                    StringBuilder subTable = new StringBuilder();
                    for (int j = 0; j < updatedValues[i].Length; ++j)
                    {
                        subTable.AppendFormat("<option value=\"{0}\">{0}</option>", HttpUtility.HtmlEncode(updatedValues[i][j].TrimEnd()));
                    }
                    table[i] = subTable.ToString();
                }

                return table;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Search-mode value lists without HTML wrapping or the display map.
        /// </summary>
        [WAWebMethod()]
        public string[][] GetUpdatedFieldFormValsSearch2(GetUpdateFieldFormValsParams args)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetUpdatedFieldFormValsSearch2));

            try
            {
                return GetUpdatedFieldFormVals(args, true).values;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Reads the named field's values straight from the entry's database object. The object
        /// must support ILFHasTemplate, or the cast fails through Standardize.
        /// </summary>
        [WAWebMethod()]
        public string[] GetMultiValuedFieldTooltipData(string repoName, int entryId, string fieldName, int templateId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetMultiValuedFieldTooltipData));
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                return Listings.GetFieldDataArrayFromEntryObject((LFSO91Lib.ILFHasTemplate)repo.Database.GetEntryByID(entryId), fieldName);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Reads every distinct non-null value of the rule's bound column from its external table
        /// in the LFE schema. The query is ordered by the sort column when one is set.
        /// </summary>
        private List<string> GetAllDynamicValuesByRule(FormLogicRuleInfo rule, WARepository repo)
        {
            string tableName = LfExternalTable.GetInfo(rule.BoundTable, repo.Session).ObnevioName;
            string columnName = rule.BoundColumn;
            string sortColumn = rule.SortColumn;
            SortDirection sortDirection = rule.SortDirection;

            List<string> retVal = new List<string>();
            // Each double quote inside a name is doubled, so the name stays inside its quoted
            // identifier. Example: a column named My"Col is written as "My""Col".
            tableName = tableName?.Replace(@"""", @"""""");
            columnName = columnName?.Replace(@"""", @"""""");
            string sqlSelect = string.Format("SELECT DISTINCT \"{0}\" from LFE.\"{1}\"", columnName, tableName);
            sortColumn = sortColumn?.Replace(@"""", @"""""");
            if (!string.IsNullOrEmpty(sortColumn))
            {
                sqlSelect += string.Format(" ORDER BY \"{0}\"", sortColumn);
            }
            if (sortDirection == Obnevio.RepositoryAccess.SortDirection.Descending)
                sqlSelect += " DESC";
            using (LfConnection connection = new LfConnection(repo.Session))
            {
                using (LfCommand command = new LfCommand(sqlSelect, connection))
                {
                    using (LfDataReader reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                // NULL rows are skipped instead of becoming empty strings, so the
                                // caller never receives a null value.
                                if (!reader.IsDBNull(0))
                                {
                                    retVal.Add(reader.GetString(0));
                                }
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds the current field values from the entry, or starts empty, and applies the
        /// client's edits. It then computes the available values for each field in DependentFields.
        /// When a field's current value is not among its available values, that value is cleared
        /// and the whole computation repeats, because other fields' lists may depend on it. The
        /// result has one array per dependent field, in the same order.
        /// </summary>
        private FieldFormValues GetUpdatedFieldFormVals(GetUpdateFieldFormValsParams args, bool isSearchQuery)
        {
            WebAccessSession WASessionObj = WebAccessSession.GetSessionObject(this.context.Session);
            WARepository repo = WASessionObj.ConnectionManager.GetRepositoryByName(args.Repository, false);

            //create the FieldValueCollection to update against
            Obnevio.RepositoryAccess.FieldValueCollection fieldData = null;
            if (args.EntryId > 0)
            {
                Obnevio.RepositoryAccess.EntryInfo ei = repo.OpenEntries.GetEntry(args.EntryId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);
                // With an EntryId, the saved values seed the collection. A new entry (EntryId 0 or
                // less) starts empty.
                fieldData = new Obnevio.RepositoryAccess.FieldValueCollection(ei.GetFieldValues());
            }
            else
            {
                fieldData = new Obnevio.RepositoryAccess.FieldValueCollection();
            }
            Obnevio.RepositoryAccess.TemplateInfo template = repo.FieldCache.RetrieveTemplate(repo, args.TemplateId);


            foreach (Obnevio.RepositoryAccess.FieldInfo fi in template.Fields)
            {
                if (!fieldData.ContainsField(fi.Name))
                {
                    // Every template field gets at least an empty string, so rule evaluation and
                    // the fieldData[fieldName] reads below find a value for every field.
                    fieldData[fi.Name] = "";
                }

            }

            if (args.NewFieldValues != null)
            {
                //we are keeping the last "available" (not something silly like readonly-type field) value to set
                Dictionary<string, _MetadataFieldChange> changes = new Dictionary<string, _MetadataFieldChange>();
                foreach (Dictionary<string, object> pair in args.NewFieldValues)
                {
                    // fieldID and fieldIndex are required and are parsed from their string form. A
                    // missing key or non-numeric text throws, and nothing in this method catches
                    // it.
                    int fieldId = int.Parse(pair["fieldID"].ToString());
                    int index = int.Parse(pair["fieldIndex"].ToString());

                    string val = "";
                    object newValue;

                    // An array value contributes only its first element, and an empty array leaves
                    // val as "". A missing or null fieldNewValue also gives "".
                    if (pair.TryGetValue("fieldNewValue", out newValue) && newValue != null)
                    {
                        if (newValue is System.Collections.ArrayList)
                        {
                            System.Collections.ArrayList valList = (System.Collections.ArrayList)newValue;

                            if (valList != null && valList.Count > 0)
                            {
                                val = (string)valList[0];
                            }
                        }
                        else
                        {
                            val = newValue.ToString();
                        }
                    }

                    // Per field id, the change with the lowest index wins, and on a tie the later
                    // one wins. Example: (id 5, index 2, "b"), then (5, 0, "a"), then (5, 0, "c")
                    // leaves "c" at index 0.
                    if (!changes.ContainsKey(pair["fieldID"].ToString()))
                    {
                        if (string.IsNullOrEmpty(val))
                            val = "";
                        changes[pair["fieldID"].ToString()] = new _MetadataFieldChange(fieldId, val, index);
                    }
                    else if (changes[fieldId.ToString()].LowestIndex >= index)
                    {
                        changes[pair["fieldID"].ToString()] = new _MetadataFieldChange(fieldId, val, index);
                    }
                }

                foreach (_MetadataFieldChange change in changes.Values)
                {
                    // Only changes at index 0 or below are written to fieldData. A field whose
                    // lowest edited index is 1 or more keeps its existing value.
                    if (change.LowestIndex <= 0)

                    {
                        Obnevio.RepositoryAccess.FieldInfo fieldInfo = repo.FieldCache.RetrieveTemplateField(repo, change.FieldID);
                        // Date, date-time and time values are parsed from text before storing. An
                        // empty value for these types falls through to the else branch and is
                        // stored as "".
                        if (!string.IsNullOrEmpty(change.NewValue) && (fieldInfo.FieldType == FieldType.Date || fieldInfo.FieldType == FieldType.DateTime || fieldInfo.FieldType == FieldType.Time))
                        {
                            if (fieldInfo.FieldType == FieldType.Time)
                            {
                                fieldData[fieldInfo.Name] = TimeOfDay.Parse(change.NewValue);
                            }
                            else
                            {
                                fieldData[fieldInfo.Name] = Obnevio.WebAccess.Common.Util.DateTimeUtil.NiceStringToDateTime(change.NewValue, repo.SessionAdapter.GetSessionLocale());
                            }
                        }
                        else
                        {
                            fieldData[fieldInfo.Name] = change.NewValue;
                        }
                    }
                }
            }

            List<string[]> results = new List<string[]>();
            Dictionary<string, string> display = new Dictionary<string, string>();

            bool redo = false;

            // Rules are grouped by the template position of the field they fill. The keys of
            // ruleDict are those positions, so the entries of DependentFields are looked up as
            // positions.
            var ruleGroup = repo.FieldCache.RetreiveTemplateDynamicFieldRules(repo, template.Id, template.Name).Select(r => (FormLogicRuleInfo)r).ToLookup(r => template.PositionOfField(repo.FieldCache.RetrieveTemplateField(repo, r.FieldId).Name));
            var ruleDict = ruleGroup.ToDictionary(group => group.Key, group => group.ToArray());
            // The field-name cache lives outside the do loop, so later passes reuse names looked
            // up in the first pass.
            Dictionary<int, string> fieldIdToNameCache = new Dictionary<int, string>() { };

            do
            {
                redo = false;
                // Each pass rebuilds results from scratch, so only the last pass's lists are
                // returned. The display map is kept across passes.
                results.Clear();
                foreach (int fieldId in args.DependentFields)
                {
                    List<string> vals = new List<string>();
                    // Every list starts with an empty string, so after deduplication the first
                    // option is always blank.
                    vals.Add("");

                    // Catch any exceptions that attempt to display custom stacktrace in message body
                    try
                    { 
                        // Fields without rules still add their one-element array before skipping,
                        // so the results line up index-for-index with DependentFields.
                        if (!ruleDict.TryGetValue(fieldId, out FormLogicRuleInfo[] rules))
                        {
                            // A field without rules still gets its one-element list, which keeps
                            // results aligned index-for-index with DependentFields.
                            results.Add(vals.ToArray());
                            continue;
                        }

                        // Each rule is evaluated against the current fieldData, including values
                        // cleared in earlier passes, and the lists from all rules are joined in
                        // rule order, limited per rule by MaxResults.
                        string[] strARVals = rules.SelectMany(rule => EntryFieldWrapper.GetFieldFormAvailList(rule, fieldData, args.MaxResults)).ToArray();

                        if (strARVals.Length == 0 && isSearchQuery)
                        {
                            // Only search queries fall back to the whole bound column, so a search
                            // form offers every stored value when the rule filter yields nothing.
                            strARVals = rules.SelectMany(rule => GetAllDynamicValuesByRule(rule, repo)).ToArray();
                        }

                        // All rules in a group fill the same field, so the first rule's field
                        // decides the type and format used for every value.
                        FieldInfo fieldInfo = repo.FieldCache.RetrieveTemplateField(repo, rules[0].FieldId);
                        FieldType fieldType = fieldInfo.FieldType;

                        foreach (string fldVal in strARVals)
                        {
                            // Trailing spaces are trimmed, and values that are empty after
                            // trimming are skipped, so they never repeat the leading blank entry.
                            string availValue = fldVal.TrimEnd();

                            if (!string.IsNullOrEmpty(availValue))
                            {

                                if (isSearchQuery)
                                {
                                    availValue = GetSearchableValue(availValue, fieldType);
                                }
                                else
                                {
                                    if (fieldType == FieldType.Date || fieldType == FieldType.DateTime || fieldType == FieldType.Time)
                                    {
                                        string dateTimeInvFormat = "";
                                        try
                                        {
                                            // Dates are parsed in the invariant culture and
                                            // converted to UTC. A time-only field is then placed
                                            // on a fixed day, so the server format carries only
                                            // the time of day. If parsing fails, the error is
                                            // logged and the raw value is still added without a
                                            // display label.
                                            DateTime intId = DateTime.Parse(availValue, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal);
                                            if (fieldType == FieldType.Time)
                                            {
                                                intId = TimeOfDay.FromDateTime(intId).ToDateTime(1970, 1, 1);
                                            }

                                            availValue = Obnevio.WebAccess.Common.Util.DateTimeUtil.ToDateTimeServerFormat(intId);
                                            string dateTimeFormat = intId.ToString();
                                            if (fieldInfo.Format == FieldFormat.General && (fieldInfo.FieldType == FieldType.DateTime || fieldInfo.FieldType == FieldType.Date))
                                            {
                                                dateTimeFormat = Obnevio.WebAccess.Common.Util.DateTimeUtil.GetFieldString(fieldInfo.Format, fieldInfo.FormatPattern, intId, repo.SessionAdapter.GetSessionLocale());
                                            }
                                            else if (fieldInfo.FieldType == FieldType.Time)
                                            {
                                                dateTimeFormat = Obnevio.WebAccess.Common.Util.DateTimeUtil.GetFieldString(fieldInfo.Format, fieldInfo.FormatPattern, intId, repo.SessionAdapter.GetSessionLocale());
                                            }
                                            else
                                            {
                                                dateTimeFormat = Obnevio.WebAccess.Common.Util.DateTimeUtil.GetFieldString(fieldInfo.Format, fieldInfo.FormatPattern, intId, repo.SessionAdapter.GetSessionLocale());
                                            }
                                            // The display map is keyed by the server-format value.
                                            // When the same value appears for another field or in
                                            // a later pass, its label is overwritten.
                                            display[availValue] = dateTimeFormat;
                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.LogImportantException(ex);
                                        }
                                    }
                                    // Number requires formatting
                                    else if (fieldType == FieldType.Number)
                                    {
                                        try
                                        {
                                            // Number labels are formatted with the field's format
                                            // and currency, and the pattern is passed only when
                                            // the format is Pattern. A value that cannot convert
                                            // to decimal is logged and gets no label.
                                            display[availValue] = FieldDefinition.FormatAndLocalizeNumber(
                                                repo, Convert.ToDecimal(availValue), fieldInfo.Format,
                                                (fieldInfo.Format == FieldFormat.Pattern ? fieldInfo.FormatPattern : null), fieldInfo.Currency);
                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.LogImportantException(ex);
                                        }
                                    }
                                }

                                vals.Add(availValue);
                            }
                        }

                        // Ensure uniqueness in result order https://stackoverflow.com/questions/3098039/get-distinct-values-from-an-ienumerable-preserving-the-order
                        var seen = new HashSet<string>();
                        // Removes duplicates while keeping first-seen order, so the leading blank
                        // stays first. Example: ["", "B", "A", "B"] becomes ["", "B", "A"].
                        var all = new List<string>();
                        foreach (var i in vals)
                        {
                            if (!seen.Contains(i))
                            {
                                seen.Add(i);
                                all.Add(i);
                            }
                        }
                        vals = all;

                        if (!fieldIdToNameCache.TryGetValue(fieldId, out string fieldName))
                            fieldIdToNameCache[fieldId] = fieldName = repo.FieldCache.RetrieveTemplateField(repo, rules[0].FieldId).Name;
                        // The current value is put in the same server format the non-search list
                        // values use before it is compared with them.
                        object preVal = fieldData[fieldName];
                        string value = "";

                        if (preVal != null)
                        {
                            if ((fieldType == FieldType.DateTime || fieldType == FieldType.Date) && preVal is DateTime)
                            {
                                value = Obnevio.WebAccess.Common.Util.DateTimeUtil.ToDateTimeServerFormat((DateTime)preVal);
                            }
                            else if (fieldType == FieldType.Time && preVal is TimeOfDay)
                            {
                                value = Obnevio.WebAccess.Common.Util.DateTimeUtil.ToDateTimeServerFormat(((TimeOfDay)preVal).ToDateTime(1970, 1, 1));
                            }
                            else
                            {
                                value = preVal.ToString();
                            }
                        }
                        // An empty current value never triggers a repeat. A non-empty value
                        // missing from the list is cleared and sets redo, so fields that depend on
                        // it are computed again.
                        if (!string.IsNullOrEmpty(value))
                        {
                            if (!vals.Contains(value))
                            {
                                // Date-like fields are cleared to null and all others to an empty
                                // string, so the next pass's comparison sees an empty value.
                                fieldData[fieldName] = fieldType == FieldType.DateTime || fieldType == FieldType.Date || fieldType == FieldType.Time ? null : string.Empty;
                                redo = true;
                            }
                        }
                    }
                    catch (ObnevioRepositoryException ste)
                    {
                        // Only this error code stops the request, with a localized message. Any
                        // other repository error is ignored, and the field keeps whatever values
                        // were gathered before it.
                        if(ste.ErrorCode == 9016) {
                            throw new Exception(StringTable.GetString("CANNOT_LOAD_PARENT_FIELD"));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }

                    // Reached after a swallowed error too, so each dependent field contributes
                    // exactly one array unless an exception escaped.
                    results.Add(vals.ToArray());
                }
            } while (redo);

            return new FieldFormValues() { values = results.ToArray(), display = display };
        }

        /// <summary>
        /// Converts a value to searchable format for DATE, DATETIME, and TIME fields
        /// </summary>
        /// <param name="val">Field value</param>
        /// <param name="fieldType">Field Type</param>
        /// <returns></returns>
        private static string GetSearchableValue(string val, FieldType fieldType)
        {
            // Converts a value to the invariant search format: "yyyy-MM-dd" for dates, 12-hour
            // "hh:mm:ss tt" for times, and both joined for date-times. The value is first parsed
            // in the invariant culture and converted to UTC. Other field types return the value
            // unchanged, and a value that cannot be parsed throws.
            string returnStr;
            switch (fieldType)
            {
                case FieldType.Date:
                    returnStr = DateTime.Parse(val, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case FieldType.Time:
                    returnStr = DateTime.Parse(val, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal).ToString("hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case FieldType.DateTime:
                    returnStr = DateTime.Parse(val, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal).ToString("yyyy-MM-dd hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                default:
                    returnStr = val;
                    break;
            }
            return returnStr;
        }

        /// <summary>
        /// Collects the Outlook message-import settings: the template map, the field map, the
        /// initial values and the user's "use parent folder template" flag. Each part looks up the
        /// repository again for the same session.
        /// </summary>
        [WAWebMethod()]
        public OutlookSettingsMetadata GetOutlookSettingsMetadata(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(GetOutlookSettingsMetadata));

            try
            {
                OutlookSettingsMetadata outlooksettingsmetadata = new OutlookSettingsMetadata();

                outlooksettingsmetadata.TemplateMap = GetOutlookSettingsTemplateMap(repoName);
                outlooksettingsmetadata.FieldMap = GetOutlookSettingsFieldMap(repoName);
                outlooksettingsmetadata.InitialValues = GetOutlookSettingsInitialValues(repoName);

                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // The same user settings supply the import template and field mapping in
                // GetOutlookSettingsInitialValues.
                WAUserSettings uSettings = repo.SettingsCache.GetUserSettings(repo, true);
                outlooksettingsmetadata.UseParentFolderTemplate = uSettings.MessageImportUseParentFolderTemplate;

                return outlooksettingsmetadata;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Maps each template id, as a string, to its name, display name and field ids. A template
        /// with no field rows gets an empty field array, never null.
        /// </summary>
        private Dictionary<string, OutlookSettingsTemplateMap> GetOutlookSettingsTemplateMap(string repoName)
        {
            WARepository repo = ConnectionManager.GetConnectionManager(this.context.Session).GetRepositoryByName(repoName, false);

            Dictionary<string, OutlookSettingsTemplateMap> outlookSTM = new Dictionary<string, OutlookSettingsTemplateMap>();
            Dictionary<int, string> templates = GetAllTemplatesIDName(repo);

            Dictionary<int, List<int>> templateFields = GetTemplateFieldDict(repo);

            Dictionary<string, PropertyCollection> props = repo.TemplateProperties;
            foreach (KeyValuePair<int, string> kvp in templates)
            {
                OutlookSettingsTemplateMap templateInfo = new OutlookSettingsTemplateMap();
                templateInfo.name = kvp.Value;

                string displayName = null;
                if (props.ContainsKey(kvp.Value))
                {
                    displayName = MetadataUtility.getDisplayName(kvp.Value, props, repo);
                }

                if (displayName == null || displayName.Length == 0)
                {
                    displayName = kvp.Value;
                }

                templateInfo.displayName = displayName;

                if (templateFields.ContainsKey(kvp.Key))
                {
                    templateInfo.fields = templateFields[kvp.Key].ToArray();
                }
                else
                {
                    templateInfo.fields = new int[0];
                }

                outlookSTM[kvp.Key.ToString()] = templateInfo;
            }

            return outlookSTM;
        }
        /// <summary>
        /// Maps every field in the repository, keyed by id as a string, to its name, display name
        /// (falling back to the name), numeric type value and length. No field-rights filter is
        /// applied.
        /// </summary>
        private Dictionary<string, OutlookSettingsField> GetOutlookSettingsFieldMap(string repoName)
        {
            WARepository repo = ConnectionManager.GetConnectionManager(this.context.Session).GetRepositoryByName(repoName, false);

            Dictionary<string, OutlookSettingsField> outlookSF = new Dictionary<string, OutlookSettingsField>();
            Dictionary<string, PropertyCollection> props = repo.FieldProperties;

            IEnumerable<Obnevio.RepositoryAccess.FieldInfo> fReader = Field.EnumAll(repo.Session);
            {
                foreach (Obnevio.RepositoryAccess.FieldInfo fi in fReader)
                {
                    OutlookSettingsField of = new OutlookSettingsField();
                    of.name = fi.Name;


                    string displayName = null;
                    if (props.ContainsKey(fi.Name))
                    {
                        displayName = MetadataUtility.getDisplayName(fi.Name, props, repo);
                    }

                    if (displayName == null || displayName.Length == 0)
                    {
                        displayName = fi.Name;
                    }

                    of.displayName = displayName;

                    of.type = (int)fi.FieldType;
                    of.length = fi.Length;

                    outlookSF[fi.Id.ToString()] = of;
                }
                return outlookSF;
            }
        }
        /// <summary>
        /// Reads the user's Outlook import template and field mappings. A template that cannot be
        /// found is logged and templateID keeps its default. Only fields with a non-empty Outlook
        /// name appear in the mapping.
        /// </summary>
        private OutlookInitialValue GetOutlookSettingsInitialValues(string repoName)
        {
            OutlookInitialValue oInitialValue = new OutlookInitialValue();

            WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
            WAUserSettings uSettings = repo.SettingsCache.GetUserSettings(repo, true);

            // get initial values
            string templateName = uSettings.MessageImportTemplate;
            if (!string.IsNullOrEmpty(templateName))
            {
                try
                {
                    Obnevio.RepositoryAccess.TemplateInfo ti = repo.FieldCache.RetrieveTemplate(repo, templateName);
                    oInitialValue.templateID = ti.Id;
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }

            Dictionary<string, string> mapping = new Dictionary<string, string>();
            foreach (BasicFieldDefinition basicFieldInfo in repo.FieldCache.GetAllBasicFieldDefinitions(repo))
            {
                string outlookName = uSettings.GetMessageImportField(basicFieldInfo.name);
                if (!String.IsNullOrEmpty(outlookName))
                {
                    mapping[basicFieldInfo.name] = outlookName;
                }
            }
            oInitialValue.mapping = mapping;

            return oInitialValue;
        }

        /// <summary>
        /// Creates a tag by name and applies the description only when one is given. After saving
        /// it clears the authorized-tag list, so the next tag listing reads it again and includes
        /// the new tag.
        /// </summary>
        [WAWebMethod()]
        public TagDefinition CreateNewTag(string repoName, string name, string description)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(CreateNewTag));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                Obnevio.RepositoryAccess.TagInfo ti = new Obnevio.RepositoryAccess.TagInfo();
                ti.Name = name;
                ti = Obnevio.RepositoryAccess.Tag.Create(ti, false, repo.Session);
                if (!string.IsNullOrEmpty(description))
                {
                    ti.Description = description;
                }
                ti.Save(repo.Session);
                repo.ClearAuthorizedTags();
                TagDefinition td = new TagDefinition(ti);
                // The new tag's display name is its plain name. Tag properties are not consulted
                // here, unlike in GetAllTagDefinitionsHelper.
                td.displayName = td.name;
                return td;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Resets the field cache and/or the tag cache, depending on which flag bits are set. With
        /// both bits set, both are reset, and with neither set nothing happens.
        /// </summary>
        [WAWebMethod()]
        public void ClearCachedMetadata(string repoName, int metadataFlags)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(ClearCachedMetadata));

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                if ((metadataFlags & (int)MetadataSummary.MetadataInfoFlags.FieldInfo) != 0)
                    repo.FieldCache.Reset();
                if ((metadataFlags & (int)MetadataSummary.MetadataInfoFlags.TagInfo) != 0)
                    repo.TagCache.Reset();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Builds the export options and starts an asynchronous report, returning the export handle
        /// as a string. The ids choose the listing mode, the user's delimiter setting chooses the
        /// separator, and includeSubFolders of 1 means true. Any value other than -1 is also stored
        /// back into the user setting.
        /// </summary>
        [WAWebMethod()]
        public string StartMetadataReport(string repoName, GenerateReportListingType reportType, int parentId, int[] ids, string searchHandle, string subview, string listingFilter, int includeSubFolders, ReportCol[] columns)
        {
            CallTracer.GetCallTracer().TraceMethod(null, nameof(StartMetadataReport));

            try
            {
                ExportReportOptions reportOptions = new ExportReportOptions() { m_listingType = reportType, m_parentFolderId = parentId, m_ids = ids, m_searchHandle = searchHandle, m_includeSubfolders = includeSubFolders == 1, m_listingFilter = listingFilter };

                // A records subview string is parsed only when the parent is the reserved records
                // subview folder. Otherwise m_subview keeps its default.
                if (parentId == (int)Reserved_Entry.RECORDS_SUBVIEW_FOLDER)
                    reportOptions.m_subview = Listings.ParseRecordsSubview(subview);

                reportOptions.m_listingRowFormatter = "<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n";
                reportOptions.m_tableCellFormatter = "<td {1}>{0}</td>";

                //use this one to keep everything consistent with the other methods.
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
                // Several ids always use a single listing. No ids makes the report cover the
                // parent folder. A single id above 1 uses a single listing only when it is a
                // document or shortcut.
                if (reportOptions.m_ids.Length > 1)
                {
                    reportOptions.m_useSingleListing = true;
                }
                else if (reportOptions.m_ids.Length == 0)
                {
                    reportOptions.m_ids = new int[] { reportOptions.m_parentFolderId };
                }
                else if (reportOptions.m_ids[0] > 1)
                {
                    EntryInfo entry = repo.OpenEntries.GetEntry(reportOptions.m_ids[0], OpenOption.ReadWrite, ShortcutOption.ReturnShortcut);
                    reportOptions.m_useSingleListing = entry.EntryType == EntryType.Document || entry.EntryType == EntryType.Shortcut;
                }

                // these don't need to be in the brackets anymore
                reportOptions.m_sepChar = userSettings["[Settings]ListExportDelimiter"] != "9" ? "," : "\t";

                //we aren't going to mess with it if it is -1.
                if (includeSubFolders != -1)
                {
                    userSettings["[Options]ListExportIncludeSubfolders"] = includeSubFolders.ToString();
                }
                List<Aggregate[]> aggregates = new List<Aggregate[]>();
                List<NewXmlColumnInstance> formattedColumns = columns.Select(col =>
                {
                    try
                    {
                        // The last argument is true when the first id is -1. Columns that fail to
                        // parse are logged and dropped.
                        NewXmlColumnInstance newCol = NewColumnDisplayManager.ParseColumn(repo, col.Code, 0, reportOptions.m_ids[0] == -1);
                        // An aggregate array is added only after the column parses and its
                        // aggregates build. A column that throws adds neither, so Aggregates stays
                        // parallel to m_columns.
                        if (col.aggregate == null)
                        {
                            aggregates.Add(new Aggregate[] { });
                        }
                        else
                        {
                            // Only aggregate names whose flag is true are built. An unknown name
                            // throws in MakeAggregate, and that whole column is dropped.
                            aggregates.Add(col.aggregate.Where(kvp => kvp.Value == true).Select(kvp => MakeAggregate(kvp.Key)).ToArray());
                        }
                        return newCol;
                    }
                    catch (Exception ex) { Logger.LogInformationalException(ex); }
                    return null;
                }).Where(col => col != null).ToList();
                reportOptions.m_columns = formattedColumns;
                reportOptions.Aggregates = aggregates;

                return ExportServiceManager.Instance.StartExportReport(repoName, reportOptions).ToString();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Maps the lowercase names "max", "min", "sum" and "avg" to new aggregate instances.
        /// Matching is exact and case-sensitive, and any other name throws ArgumentException.
        /// </summary>
        private static Aggregate MakeAggregate(string name)
        {
            switch (name)
            {
                case "max":
                    return new Obnevio.WebAccess.Common.Util.Max();
                case "min":
                    return new Obnevio.WebAccess.Common.Util.Min();
                case "sum":
                    return new Obnevio.WebAccess.Common.Util.Sum();
                case "avg":
                    return new Obnevio.WebAccess.Common.Util.Average();
                default:
                    throw new ArgumentException("unknown aggregate type: " + name);
            }
        }
    }
}
