/*
 * Serves session-enabled web methods that a client plugin calls to read tag and mail-field names,
 * lock and unlock entries, manage persistent locks, create tags, and run check-out, check-in and
 * version operations on repository entries. Every web method follows one shape: it traces the
 * call, opens an OPDebug scope with some arguments, does its work inside a try, and stores either
 * a success result or the caught exception in opdbg.Result, which it then returns. As a result,
 * errors raised inside the try reach the caller as result objects. Most methods resolve the
 * repository by name from the session's ConnectionManager. Entry methods load a DocumentInfo
 * through a per-repository OfficeIntegrationDocumentManager, and several call ClearDocument to
 * drop the manager's held copy around lock changes. Persistent lock and unlock also post
 * CheckedOut or CheckedIn events to the repository's long-poll queue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using System.Xml;
using Obnevio.DocumentServices;
using Obnevio.Workflow.BusinessProcess;
using static Obnevio.WebAccess.App_Services.OfficeIntegrationService;
using System.Threading;
using System.Data;
using PropertyCollection = Obnevio.WebAccess.Common.PropertyCollection;

namespace Obnevio.WebAccess.App_Services
{
    public partial class OfficeIntegrationService : WebService
    {
        /// <summary>
        /// Returns each tag property of the repository as its primary name plus all of its
        /// language-to-name pairs. A repository whose TagProperties is null yields an empty array,
        /// not an error.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPMetadataLocalizedName[]> GetAllTagLocalizedNames(string repositoryName)
        {
            // Records the call by method name before any work is done; every web method below
            // opens with the same trace call.
            CallTracer.GetCallTracer().TraceMethod(null, "GetAllTagLocalizedNames", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 1955);
            // The OPDebug scope receives the arguments and holds the outcome. The result is read
            // from it inside the using block, so the read happens before the scope is disposed.
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            {
                try
                {
                    // Any exception from the lookup or from the conversion is caught below and
                    // returned as an error result.
                    WARepository oRepo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    opdbg.Result = new OPDataResult<OPMetadataLocalizedName[]>(ConvertModel(oRepo.TagProperties));
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPDataResult<OPMetadataLocalizedName[]>(e);
                }
                // Both branches store this same generic type, so the as cast here always yields
                // the object set above.
                return opdbg.Result as OPDataResult<OPMetadataLocalizedName[]>;
            }
        }

        /// <summary>
        /// Flattens the tag dictionary: each key becomes PrimaryName, and its PropertyCollection
        /// becomes mappings through the overload below. For example, a key Status whose languages
        /// hold (en, Status) and (de, Zustand) yields one entry with two mappings. A null
        /// dictionary gives an empty array.
        /// </summary>
        private OPMetadataLocalizedName[] ConvertModel(Dictionary<string, PropertyCollection> originModel)
        {
            List<OPMetadataLocalizedName> retVal = new List<OPMetadataLocalizedName>();
            if (originModel != null)
            {
                foreach (var item in originModel)
                {
                    retVal.Add(new OPMetadataLocalizedName() { PrimaryName = item.Key, LocalizedMapping = ConvertModel(item.Value) });
                }
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Copies each key/value pair of languages into a Language/Value mapping in enumeration
        /// order. A null collection or null languages list gives an empty array, so a tag without
        /// translations does not fail the whole response.
        /// </summary>
        private OPLocalizedNameMapping[] ConvertModel(PropertyCollection originProperties)
        {
            List<OPLocalizedNameMapping> retVal = new List<OPLocalizedNameMapping>();
            if (originProperties != null && originProperties.languages != null)
            {
                foreach (var item in originProperties.languages)
                {
                    retVal.Add(new OPLocalizedNameMapping() { Language = item.key, Value = item.value });
                }
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Builds the field map for the requested names from the current user's settings. Only
        /// repositoryName is handed to OPDebug; fieldsNames is not.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPOutlookFieldMap[]> GetEmailFieldMap(string repositoryName, string[] fieldsNames)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetEmailFieldMap", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2013);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    // The user settings come from the repository's settings cache, which receives
                    // both the repository and true.
                    Common.UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                    opdbg.Result = new OPDataResult<OPOutlookFieldMap[]>(OPOutlookFieldMap.GetEmailFieldMap(settings, fieldsNames));
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPDataResult<OPOutlookFieldMap[]>(e);
                }
                return opdbg.Result as OPDataResult<OPOutlookFieldMap[]>;
            }
        }

        /// <summary>
        /// Takes an exclusive lock on an entry. ClearDocument is called before GetDocument, so the
        /// lock is attempted on the document loaded after the manager's held copy is dropped.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult Lock(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "Lock", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2040);
            using (OPDebug opdbg = new OPDebug(new object[2] { repositoryName, entryId }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    docMgr.ClearDocument(repositoryName, entryId);
                    DocumentInfo doc = docMgr.GetDocument(repo, entryId, true);
                    try
                    {
                        // If LockWithCheck throws, the inner catch calls Refresh on the document
                        // and rethrows. The outer catch then turns the exception into an error
                        // OPResult.
                        doc.LockWithCheck(LockType.Exclusive);
                    }
                    catch
                    {
                        // The null check covers the case where GetDocument returned null; the lock
                        // call itself then threw, and Refresh is skipped.
                        if (doc != null)
                            doc.Refresh();
                        throw;
                    }
                    // Success carries no data; true means the exclusive lock call returned without
                    // throwing.
                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// Calls no unlock method: it only drops the manager's held document through ClearDocument.
        /// Only the repository name is handed to OPDebug.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult Unlock(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "Unlock", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2074);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    // The looked-up repository is discarded. The call only lets a failed lookup
                    // end the method with an error result before ClearDocument runs.
                    ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    docMgr.ClearDocument(repositoryName, entryId);
                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// Like Unlock, but without the session repository lookup: it only calls ClearDocument on
        /// the manager for that repository name and entry.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult DisposeEntry(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "DisposeEntry", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2097);
            using (OPDebug opdbg = new OPDebug(new object[2] { repositoryName, entryId }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    docMgr.ClearDocument(repositoryName, entryId);
                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// Creates and saves a persistent lock carrying the given comment, returns the lock's
        /// creation timestamp, and then announces a CheckedOut event. A null comment is stored as
        /// an empty string.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPPLockDataResult PersistentLock(string repositoryName, int entryId, string comment)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "PersistentLock", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2118);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    // As in Lock, the held copy is dropped before the document is loaded, so the
                    // lock is created on a freshly obtained DocumentInfo.
                    docMgr.ClearDocument(repositoryName, entryId);
                    DocumentInfo doc = docMgr.GetDocument(repo, entryId, true);
                    try
                    {
                        PersistentLock obtainedLock = doc.LockPersistently(comment ?? string.Empty);
                        // Save runs before the result is built and the event is sent, so listeners
                        // are only told after the lock has been saved.
                        obtainedLock.Save();
                        opdbg.Result = new OPPLockDataResult()
                        {
                            LockDateTime = obtainedLock.CreationTimestamp
                        };

                        // The event names the entry, the repository and CheckedOut under the key
                        // OfficePluginMessage. PersistentUnlock sends the same shape with
                        // CheckedIn.
                        Web.Util.LongPollMessage msg = new Web.Util.LongPollMessage()
                        {
                            Key = "OfficePluginMessage",
                            Message = new OfficePluginEvent()
                            {
                                docIds = new int[] { entryId },
                                eventName = "CheckedOut",
                                repository = repositoryName
                            },
                        };
                        repo.GetLongPollMessageQueue().SendMessage(msg);

                        // The message always goes to the repository's own long-poll queue. Only in
                        // cloud operation mode is it also sent through RwsLongPoll, keyed by the
                        // repository's web storage session id.
                        if (Common.Util.OperationMode.Mode == Common.Util.Mode.Cloud)
                        {
                            RwsLongPoll.SendMessage(repo.WebStorageSessionId, msg);
                        }
                    }
                    catch
                    {
                        // A failure in locking, saving or sending refreshes the document and
                        // rethrows, and the outer catch returns an OPPLockDataResult built from
                        // the exception.
                        doc.Refresh();
                        throw;
                    }
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPPLockDataResult(e);
                }
                return opdbg.Result as OPPLockDataResult;
            }
        }

        /// <summary>
        /// Creates a tag from the given name and description through the repository session and
        /// returns it converted to an OPTag.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPTag> CreateNewTag(string repositoryName, string tagName, string tagDescription)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "CreateNewTag", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2171);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);

                    var settings = new TagInfo()
                    {
                        Name = tagName,
                        Description = tagDescription,
                    };

                    var tag = Tag.Create(settings, false, repo.Session);
                    // Runs only after Tag.Create returns, so a failed creation leaves the
                    // repository's authorized tags as they were.
                    repo.ClearAuthorizedTags();
                    opdbg.Result = new OPDataResult<OPTag>(OPTag.Create(tag));
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPDataResult<OPTag>(e);
                }
                return opdbg.Result as OPDataResult<OPTag>;
            }
        }

        /// <summary>
        /// Releases a persistent lock, if the entry has one. When the XML metadata cache is in use,
        /// the cached metadata is read first. With checkin true it is written into the document; in
        /// either case the cache is then deleted. The lock is then deleted and saved, and a
        /// CheckedIn event is sent. An entry without a persistent lock skips all of this and only
        /// has its held document cleared.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult PersistentUnlock(string repositoryName, int entryId, bool checkin)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "PersistentUnlock", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2199);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    // No ClearDocument runs before loading here, unlike PersistentLock; the held
                    // document is cleared only at the end.
                    DocumentInfo doc = docMgr.GetDocument(repo, entryId, true);
                    PersistentLock plock = doc.PersistentLock;
                    if (plock != null)
                    {
                        if (EntryFieldWrapper.isUsingXMLCache(doc, plock, repo))
                        {
                            XmlDocument cachedMetadataDoc = null;
                            try
                            {
                                // Reading the cache is best effort: an exception is logged as
                                // informational and leaves cachedMetadataDoc null. A null value
                                // skips both applying and deleting the cache.
                                cachedMetadataDoc = MetadataSerializer.GetDocumentMetadataCache(doc, repo);
                            }
                            catch (Exception e)
                            {
                                Logger.LogInformationalException(e);
                            }
                            if (cachedMetadataDoc != null)
                            {
                                // With checkin false, the cached metadata is not deserialized into
                                // the document; the cache is only deleted.
                                if (checkin)
                                {
                                    // Unlike reading and deleting, a failure here is not
                                    // swallowed. It reaches the outer catch before plock.Delete,
                                    // so the lock stays and the document is removed from the
                                    // manager.
                                    MetadataSerializer.Deserialize(cachedMetadataDoc, doc, repo);
                                }
                                try
                                {
                                    MetadataSerializer.DeleteDocumentMetadataCache(doc, repo);
                                }
                                catch (Exception e)
                                {
                                    Logger.LogInformationalException(e);
                                }
                            }
                        }

                        // Delete is followed by Save. The CheckedIn message below is only built
                        // and sent after both have returned.
                        plock.Delete();
                        plock.Save();

                        Web.Util.LongPollMessage msg = new Web.Util.LongPollMessage()
                        {
                            Key = "OfficePluginMessage",
                            Message = new OfficePluginEvent()
                            {
                                docIds = new int[] { entryId },
                                eventName = "CheckedIn",
                                repository = repositoryName
                            },
                        };
                        repo.GetLongPollMessageQueue().SendMessage(msg);

                        if (Common.Util.OperationMode.Mode == Common.Util.Mode.Cloud)
                        {
                            RwsLongPoll.SendMessage(repo.WebStorageSessionId, msg);
                        }
                    }
                    // Runs whether or not the entry had a persistent lock.
                    docMgr.ClearDocument(repositoryName, entryId);
                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    // On any failure, the manager's RemoveDocument is called instead of
                    // ClearDocument before the error result is stored.
                    docMgr.RemoveDocument(repositoryName, entryId);
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// Loads the entry through the manager and returns the links that OPEntryLink.GetEntryLinks
        /// yields for it, materialised into an array.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPEntryLink[]> GetEntryLinks(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetEntryLinks", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2332);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    DocumentInfo eDoc = docMgr.GetDocument(repo, entryId, true);

                    opdbg.Result = new OPDataResult<OPEntryLink[]>(OPEntryLink.GetEntryLinks(repo, eDoc).ToArray());
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPDataResult<OPEntryLink[]>(e);
                }
                return opdbg.Result as OPDataResult<OPEntryLink[]>;
            }
        }

        /// <summary>
        /// Works from the entry id alone and does not go through the document manager.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPVersionGroup[]> GetGroupedVersions(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetGroupedVersions", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2423);
            using (OPDebug opdbg = new OPDebug(new object[2] { repositoryName, entryId }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    opdbg.Result = new OPDataResult<OPVersionGroup[]>(OPVersionGroup.GetVersionList(repo, entryId).ToArray());
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPDataResult<OPVersionGroup[]>(e);
                }
                return opdbg.Result as OPDataResult<OPVersionGroup[]>;
            }
        }

        /// <summary>
        /// Creates a new version group in the repository session and registers the entry as version
        /// 1 with the option's comment; Save then persists the group. A null options object throws
        /// inside the try and is returned as an error result.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult PutUnderVersionGroup(string repositoryName, int entryId, OPNewVersionGroupOptions options)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "PutUnderVersionGroup", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2445);
            using (OPDebug opdbg = new OPDebug(new object[2] { repositoryName, entryId }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    VersionGroup vg = new VersionGroup(repo.Session);
                    vg.SetDocumentVersion(entryId, 1, options.Comment);
                    vg.Save();

                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// An entry that is already checked out is left as is and still reports success. A fresh
        /// check-out resets the comment to empty and saves, so the checked-out document starts with
        /// an empty comment.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult CheckOut(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "CheckOut", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2706);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    DocumentInfo eDoc = docMgr.GetDocument(repo, entryId, true);
                    if (!eDoc.IsCheckedOut)
                    {
                        eDoc.CheckOut();
                        eDoc.Comment = string.Empty;
                        eDoc.Save();
                    }

                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// Calls UndoCheckOut on the loaded document without checking its state first. Any
        /// exception it raises becomes an error result.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult UndoCheckout(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "UndoCheckout", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2736);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    DocumentInfo eDoc = docMgr.GetDocument(repo, entryId, true);
                    eDoc.UndoCheckOut();

                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// Reverts the entry to the given version number, then clears the version history cache for
        /// that entry. The cached history from before the revert is therefore not reused. If Revert
        /// throws, the cache is left untouched.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult RevertToVersion(string repositoryName, int entryId, int version)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "RevertToVersion", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2761);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    DocumentInfo eDoc = docMgr.GetDocument(repo, entryId, true);
                    eDoc.Revert(version);
                    repo.VersionHistoryCache.ClearDocumentCache(entryId);

                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// Stores an optional comment, puts the entry under version control, and optionally labels
        /// the newest version. The comment is only overwritten when a non-empty one is given. Save
        /// still runs, and it runs before PutUnderVersionControl.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult PutUnderVersionControl(string repositoryName, int entryId, OPNewVersionOptions options)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "PutUnderVersionControl", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2789);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    DocumentInfo eDoc = docMgr.GetDocument(repo, entryId, true);
                    if (!string.IsNullOrEmpty(options.Comment))
                    {
                        eDoc.Comment = options.Comment;
                    }
                    eDoc.Save();
                    eDoc.PutUnderVersionControl();

                    if (!string.IsNullOrEmpty(options.Label))
                    {
                        // Last throws on an empty history, and the cast throws if the last item is
                        // not a DocumentVersion. Either way, the error result comes after the
                        // version change has already happened.
                        DocumentVersion ver = (DocumentVersion)eDoc.GetVersionHistory().Last(); // This should be the new version
                        // Labels are separated by semicolons and trimmed, and empty pieces are
                        // skipped. For example, " draft; ;final" adds draft and final. The version
                        // is saved once, after all labels are added.
                        foreach (var label in options.Label.Split(';'))
                        {
                            string labelTrimmed = label.Trim();
                            if (!string.IsNullOrEmpty(labelTrimmed))
                            {
                                ver.AddLabel(labelTrimmed);
                            }
                        }
                        ver.Save();
                    }

                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// Follows the same steps as PutUnderVersionControl, but calls CheckIn. Afterwards it
        /// clears the entry's version history cache and deletes its metadata cache if one exists.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult CheckIn(string repositoryName, int entryId, OPNewVersionOptions options)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "CheckIn", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2830);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    DocumentInfo eDoc = docMgr.GetDocument(repo, entryId, true);
                    if (!string.IsNullOrEmpty(options.Comment))
                    {
                        eDoc.Comment = options.Comment;
                    }
                    eDoc.Save();
                    // Save comes before CheckIn, so a supplied comment is stored on the document
                    // before the check-in is made.
                    eDoc.CheckIn();

                    if (!string.IsNullOrEmpty(options.Label))
                    {
                        DocumentVersion ver = (DocumentVersion)eDoc.GetVersionHistory().Last(); // This should be the new version
                        foreach (var label in options.Label.Split(';'))
                        {
                            string labelTrimmed = label.Trim();
                            if (!string.IsNullOrEmpty(labelTrimmed))
                            {
                                ver.AddLabel(labelTrimmed);
                            }
                        }
                        ver.Save();
                    }

                    // Cache cleanup follows labelling; an exception while labelling skips both
                    // cleanup steps.
                    repo.VersionHistoryCache.ClearDocumentCache(entryId);
                    // Deletion runs only when MetadataCacheExists reports a cache. Unlike in
                    // PersistentUnlock, a failure here is not logged and swallowed but returned as
                    // an error result.
                    if (MetadataSerializer.MetadataCacheExists(eDoc, repo))
                    {
                        MetadataSerializer.DeleteDocumentMetadataCache(eDoc, repo);
                    }

                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }

        /// <summary>
        /// Sets the entry's comment and saves. A null or empty comment leaves the existing comment
        /// unchanged, but Save still runs, so this call cannot clear a comment.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult SetVersionComment(string repositoryName, int entryId, string comment)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "SetVersionComment", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2880);
            using (OPDebug opdbg = new OPDebug(new object[1] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    DocumentInfo eDoc = docMgr.GetDocument(repo, entryId, true);
                    if (!string.IsNullOrEmpty(comment))
                    {
                        eDoc.Comment = comment;
                    }
                    eDoc.Save();

                    opdbg.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPResult(e);
                }
                return opdbg.Result;
            }
        }
    }
}
