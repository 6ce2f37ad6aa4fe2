using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Web.SessionState;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.RepositoryAccess.Spatial;
using CheckInOptions = Obnevio.RepositoryAccess.CheckInOptions;
using GeoPoint = Obnevio.RepositoryAccess.Spatial.GeoPoint;
using System.Globalization;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Provides services for http requests from the Ajax client.
    /// </summary>
    public class ActionsWebService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IActionsWebService
    {
        /// <summary>
        /// This service creates a new folder in a given parent folder.
        /// </summary>
        /// <param name="parentId">The id of the parent where the new folder is to be created.</param>
        /// <param name="newFolderName">The name of the folder to be created.</param>
        /// <param name="templateName">The name of the template to be applied to the folder that is created.</param>
        /// <returns>
        /// The resulting new folder as a string representing the JSON data. It also indicates whether
        /// the folder was successfully created.
        /// </returns>
        [WAWebMethod]
        public NewFolderInfo CreateNewFolder(string repoName, string parentId, string newFolderName, string templateName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                NewFolderInfo info = new NewFolderInfo();
                info.NewFolderName = newFolderName;
                info.Created = false;
                info.Id = -1;
                FolderInfo parentFolder = (FolderInfo)EntryHelper.GetEntryHandle(parentId, LFDocHandleType.BY_ID, repo);

                FolderInfo newFolder = null;
                try
                {

                    // Tokens in the name are expanded before the create call, so the collision
                    // check and the suggestion both use the expanded name.
                    TokenReplacer tRep = new TokenReplacer(repo);
                    newFolderName = tRep.ReplaceTokens(newFolderName);

                    tRep.UpdateCount();
                    newFolder = new FolderInfo(repo.Session);
                    // UniqueRename asks the server to rename on collision. If an existing name is
                    // still reported, the catch below returns a suggested name with Created left
                    // false.
                    newFolder.Create(parentFolder, newFolderName, EntryNameOption.UniqueRename);
                    info.Id = newFolder.Id;

                    if (repo.RepositoryOptions.UseRecycleBin)
                    {
                        UndoEntry[] undoEntries = new UndoEntry[1];
                        undoEntries[0] = new UndoEntry(newFolder.Id, newFolder.Path, newFolder.Name);
                        // Pushing a DELETE lets undo remove the folder just created. It is only
                        // recorded when the recycle bin is enabled.
                        UndoManager.PushUndoEvent(repo, new UndoContents(UndoCommand.DELETE, undoEntries, UndoItemType.ENTRIES));
                    }

                    newFolder.Dispose();

                    FolderInfo addedFolder = (FolderInfo)repo.OpenEntries.GetEntry(info.Id, OpenOption.ReadWrite);
                    // The new folder takes the parent's classification level.
                    if (addedFolder.ClassificationLevel != parentFolder.ClassificationLevel)
                    {
                        addedFolder.ClassificationLevel = parentFolder.ClassificationLevel;    
                    }
                    // The template is applied only when a name is given; an empty name keeps the
                    // folder untemplated.
                    if(addedFolder != null && !string.IsNullOrEmpty(templateName)) 
                    {
                        addedFolder.SetTemplate(templateName);            
                    }
                    addedFolder.Save();
                    parentFolder.Dispose();
                    info.Created = true;
                }
                catch (Exception exc)
                {
                    if (exc is ObnevioRepositoryException)
                    {
                        LfErrorEnum error = (LfErrorEnum)(exc as ObnevioRepositoryException).ErrorCode;
                        // Only the "object exists" error becomes a normal reply carrying
                        // SuggestedFolderName. Every other error propagates.
                        if (error == LfErrorEnum.LFCR_E_ALREADY_EXISTS)
                        {
                            string suggestedName = parentFolder.GetNameSuggestionForChild(newFolderName);
                            info.SuggestedFolderName = suggestedName;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }

                return info;
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Creates a new document, without electronic contents, in a given parent folder.
        /// </summary>
        /// <param name="folderPath">The path of the parent where the new document is to be created.</param>
        /// <param name="documentName">The name of the document to be added.</param>
        /// <param name="volumeId">The id of the database volume in which to store the new document, or -1 if the parent folder's volume should be used</param>
        /// <param name="metadata">A new title to assign to the new document, and any links or labels to assign.  Note: label and template changes are only
        /// applied when the view is set.</param>
        /// <param name="bCreateFol">True to create any missing folders</param>
        /// <param name="classificationLevel">A new classification security level for this document.</param>
        /// <param name="settingsObj">A list of key/value pairs indicating additional user settings to update.</param>
        /// <param name="extension">File extension to use for the new document.</param>
        /// <param name="geoLocationOptions">[Optional] Location data to create new document with</param>
        /// <returns>A string representing a JSON object that collects the parent folder of the new document,
        /// and the ID and name of the new document.</returns>
        [WAWebMethod]
        public NewDocumentResult

            CreateNewDocument(
            string
            repoName, string
            folderPath, string
            documentName, int
                volumeId, MetadataChanges
                metadata, bool
                bCreateFol, int
                classificationLevel, Dictionary<string, object> settingsObj, string
            extension, Dictionary<string, object> geoLocationOptions)
        {
            DocumentInfo newDocument = null;
            CallTracer.GetCallTracer().TraceMethod(null);
    
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                repo.ClearBadFieldValues();
                NewDocumentResult info = new Obnevio.WebAccess.Common.NewDocumentResult();
                // 1 is the default grandparent id, kept if resolving the parent below fails. That
                // failure is only logged.
                info.GrandParentID = 1;

                try
                {
                    if (!bCreateFol)
                    {      
                        var test = Entry.GetEntryInfo(folderPath, repo.Session);
                    }
                }
                catch (ObnevioRepositoryException lrException)
                {
                    int error = lrException.ErrorCode;
                    // Connection failures are rethrown rather than reported as a missing folder.
                    // Any other repository error on this lookup counts as "folder missing".
                    if (lrException is NoConnectionException || error == (int)LfErrorEnum.LFCR_E_INVALID_SESSION)
                    {
                        throw;
                    }
                    // -101 is the reply for "folder does not exist and creating it was not
                    // requested". The client checks this number, and no entry is created.
                    info.Id = -101;
                    info.Name = "Undefined";
                    return info;        
                }

                Logger.LogMessage(Logger.LogLevel.Informational, "Creating New Document: {0}", documentName);
                
                FolderInfo parentFolder = EntryHelper.GetFolderInfo(repo, folderPath);

                VolumeInfo volume = null;
                // The volume is chosen in this order: an explicit id greater than 0, then the
                // parent folder's volume, then the only writable volume. With zero writable
                // volumes, or with two or more, the request fails.
                if (volumeId > 0)
                {
                    volume = Volume.GetInfo(volumeId, repo.Session);
                }
                else if (!string.IsNullOrEmpty(parentFolder.VolumeName))
                {
                    volume = Volume.GetInfo(parentFolder.VolumeName, repo.Session);
                }

                if (volume == null)
                {
                    List<VolumeInfo> writableVolumes = repo.VolumeCache.GetWritableVolumes(repo);

                    if (writableVolumes.Count == 1)
                    {
                        volume = writableVolumes[0];
                    }
                    else
                    {
                         throw new NullReferenceException(StringTable.GetString("NO_DEFAULT_VOLUME_ERROR"));   
                    }
                }

                TokenReplacer tRep = new TokenReplacer(repo);
                documentName = tRep.ReplaceTokens(documentName);

                try
                {  
                    tRep.UpdateCount();
                    newDocument = new DocumentInfo(repo.Session);
                    newDocument.Create(parentFolder, documentName, volume.Name, EntryNameOption.UniqueRename);
                }
                catch (ObnevioRepositoryException exc)
                {
                    Logger.LogDebugException(exc);
                    LfErrorEnum error = (LfErrorEnum)exc.ErrorCode;
                    if (error == LfErrorEnum.LFCR_E_ALREADY_EXISTS)
                    {
                        // -9002 means the name already exists. Name then carries a non-colliding
                        // suggestion instead of a created document.
                        info.Id = -9002;
                        info.Name = parentFolder.GetNameSuggestionForChild(documentName);
                        return info;
                    }
                    else if (error == LfErrorEnum.LFCR_E_SERIES_CHILD && parentFolder.EntryType == EntryType.RecordSeries)
                    {
                        // Creating a child inside a series document is reported with its own
                        // message instead of the raw error code.
                        throw new System.Exception(StringTable.GetErrorString("LFCR_E_SERIES_CHILD"));
                    }
                    throw;
                }
                            
                UpdateMetadataAfterCreate(repo, new List<EntryInfo>() { newDocument }, metadata);

                info.Id = newDocument.Id;
                info.Name = newDocument.Name;

                try
                {
                    info.GrandParentID =
                    newDocument.GetParentFolder().ParentId;
                }
                catch (Exception exc)
                {
                     Logger.LogInformationalException(exc);   
                }

                // The classification is changed only for callers with the security administration
                // privilege. For anyone else the requested level is ignored without an error.
                if (newDocument.ClassificationLevel != classificationLevel &&
                    repo.SessionAdapter.HasAnyPrivileges(Privileges.SecurityAdministration))
                {
                    newDocument.ClassificationLevel = classificationLevel;
                }

                if (!string.IsNullOrEmpty(extension))                                       
                {                      
                    // An empty or null extension leaves the document with no electronic file.
                    EmptyElectronicFile.CreateDocumentFromTemplate(context, repo, newDocument, extension);
                }


                newDocument.Save();
                // Saved and unlocked before the undo entry and the location are added.
                newDocument.Unlock();

                if (repo.RepositoryOptions.UseRecycleBin)
                {
                    UndoEntry[] undoEntries = new UndoEntry[1];
                    undoEntries[0] = new UndoEntry(newDocument.Id, newDocument.Path);
                    // The undo event is a DELETE, so undoing the creation removes the new
                    // document. It is only recorded when the recycle bin is enabled.
                    UndoManager.PushUndoEvent(repo, new UndoContents(UndoCommand.DELETE, undoEntries, UndoItemType.ENTRIES));
                }

                if(geoLocationOptions != null)
                {
                    SetGeoLocationDataOnNewDoc(newDocument, geoLocationOptions);
                }

                newDocument.Dispose();
                parentFolder.Dispose();

                if(settingsObj != null)
                {
                    WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                    foreach(KeyValuePair<string, object> keyVal in settingsObj)
                    {
                        // Every setting value must be a string, otherwise the cast throws.
                        settings[keyVal.Key] = (string)keyVal.Value;
                    }
                    settings.Update();
                }
                return info;
            }
            catch (Exception exc)
            {
                // Any failure after the document exists removes it again. Errors during this
                // cleanup are only logged, so the original exception is the one reported.
                if (newDocument != null)
                {
                    try
                    {
                        // Document from template has been created already. Unlock and delete the new document
                        // to prevent it from occupying a file slot in the users license.
                        newDocument.Unlock();
                        newDocument.Delete();
                        newDocument.Save();
                    }
                    catch(Exception eexc)
                    {
                        Logger.LogInformationalException(eexc);
                    }
                }

                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// This service creates a new document in the specific folder. The document will contain
        /// the pages associated to it after the service completes. After the service completes, the 
        /// resulting new document is returned as a string representing the JSON data.
        /// </summary>
        /// <param name="folderPath">The folder where the new document will be added.</param>
        /// <param name="documentName">The name of the new document to be created.</param>
        /// <param name="volumeId">The id of the database volume in which to store the new document, or -1 if the parent folder's volume should be used</param>
        /// <param name="metadata">A new title to assign to the new document, and any links or labels to assign.  Note: label and template changes are only
        /// applied when the view is set.</param>
        /// <param name="bCreateFol">True to create any missing folders</param>
        /// <param name="srcDocumentId">The id of the document where the pages are to be copied and the new document created.</param>
        /// <param name="pageNums">A semicolon (;) separated set of page numbers to be added to the new document, or string.Empty for all pages..</param>
        /// <param name="command">"CUT" or "COPY" the specified pages</param>
        /// <param name="classificationLevel">A new classification security level for this document.</param>
        /// <param name="settingsObj">A list of key/value pairs indicating additional user settings to update.</param>
        /// <param name="geoLocationOptions">[Optional] Location data to create new document with</param>
        /// <returns>A string representing a JSON object that collects the parent folder of the new document,
        /// and the ID and name of the new document.</returns>
        [WAWebMethod]
        public Dictionary<string, object> CreateNewDocumentByPages(
            string repoName, string folderPath, string documentName, int volumeId, MetadataChanges metadata, bool bCreateFol, int srcDocumentId, string pageNums, 
            string command, int classificationLevel, Dictionary<string, object> settingsObj, Dictionary<string, object> geoLocationOptions)
        {
            DocumentInfo newDocument = null;
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                DocumentInfo srcDocument = (DocumentInfo)repo.OpenEntries.OpenEntry(srcDocumentId, OpenOption.ReadWrite);
                Dictionary<string, object> info = new Dictionary<string, object>();

                info["GrandParentID"] = 1;
                
                try
                {
                    if (!bCreateFol)
                    {
                        var test = Entry.GetEntryInfo(folderPath, repo.Session);
                    }
                }
                catch (ObnevioRepositoryException)
                {
                    info["Id"] = -101;
                    info["Name"] = "Undefined";
                    return info;
                }

                Logger.LogMessage(Logger.LogLevel.Informational, "Creating New Document: {0}", documentName);

                FolderInfo parentFolder = EntryHelper.GetFolderInfo(repo, folderPath);

                VolumeInfo volume = null;
                if (volumeId > 0)
                {
                    volume = Volume.GetInfo(volumeId, repo.Session);
                }
                else if (!String.IsNullOrEmpty(parentFolder.VolumeName))
                {
                    volume = Volume.GetInfo(parentFolder.VolumeName, repo.Session);
                }

                if (volume == null)
                {
                    List<VolumeInfo> writableVolumes = repo.VolumeCache.GetWritableVolumes(repo);

                    if (writableVolumes.Count == 1)
                    {
                        volume = writableVolumes[0];
                    }
                    else
                    {
                        throw new NullReferenceException(StringTable.GetString("NO_DEFAULT_VOLUME_ERROR"));   
                    }
                }

                TokenReplacer tRep = new TokenReplacer(repo);
                documentName = tRep.ReplaceTokens(documentName);

                try
                {  
                    tRep.UpdateCount();
                    newDocument = new DocumentInfo(repo.Session);
                    newDocument.Create(parentFolder, documentName, volume.Name, EntryNameOption.UniqueRename);
                }
                catch (ObnevioRepositoryException exc)
                {
                    LfErrorEnum error = (LfErrorEnum)exc.ErrorCode;
                    if (error == LfErrorEnum.LFCR_E_ALREADY_EXISTS)
                    {
                        info["Id"] = -9002;
                        info["Name"] = parentFolder.GetNameSuggestionForChild(documentName);
                        return info;
                    }
                    throw;
                }
                           

                // Any link changes sent by the client are replaced here, so the new document gets
                // exactly the source document's links.
                metadata.linkChanges = GetLinkChangesFromSrcDoc(repo, srcDocument);
                UpdateMetadataAfterCreate(repo, new List<EntryInfo>() { newDocument }, metadata);

                info["Id"] = newDocument.Id;
                info["Name"] = newDocument.Name;
                
                try
                {
                    info["GrandParentID"] =
                    newDocument.GetParentFolder().ParentId;
                }
                catch(Exception exc)
                {
                    Logger.LogInformationalException(exc);
                }

               

                // An empty page list stands for all the pages of the source document.
                if (String.IsNullOrEmpty(pageNums))
                {
                    pageNums = string.Join(";", Enumerable.Range(1, srcDocument.PageCount));
                }
                if (!String.IsNullOrEmpty(pageNums))
                {
                    // Each semicolon-separated part must parse as an integer, e.g. "1;3;5" gives
                    // pages 1, 3 and 5. An empty part, as in "1;;3" or a trailing ';', makes
                    // int.Parse throw, and the catch block then deletes the new document.
                    PageSet pages = new PageSet(pageNums.Split(';').Select<string, int>(strId => int.Parse(strId)));

                    bool removedAllPages = (0 == srcDocument.PageCount);
                    // Commands are compared case-insensitively. Any value other than CUT or COPY
                    // leaves the new document without pages, and no error is raised.
                    if (command.Equals("CUT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        srcDocument.MovePagesTo(pages, newDocument);
                        removedAllPages = (0 == srcDocument.PageCount);
                        info["SourceIsEmpty"] = removedAllPages;
                        // The repository's whole page cache (every document's pages, not only the
                        // source's) is cleared before saving, so later page views are not served
                        // from what was cached before the cut.
                        repo.PageCache.ClosePages();
                        srcDocument.Save();
                    }
                    else if (command.Equals("COPY", StringComparison.InvariantCultureIgnoreCase))
                    {
                        srcDocument.CopyPagesTo(pages, newDocument);
                    }
                }

                if (newDocument.ClassificationLevel != classificationLevel &&
                    repo.SessionAdapter.HasAnyPrivileges(Privileges.SecurityAdministration))
                {
                    newDocument.ClassificationLevel = classificationLevel;
                }

                newDocument.Save();
                newDocument.Unlock();

                if (repo.RepositoryOptions.UseRecycleBin)
                {
                    UndoEntry[] undoEntries = new UndoEntry[1];
                    undoEntries[0] = new UndoEntry(newDocument.Id, newDocument.Path);
                    UndoManager.PushUndoEvent(repo, new UndoContents(UndoCommand.DELETE, undoEntries, UndoItemType.ENTRIES));
                }

                if (geoLocationOptions != null)
                {
                    SetGeoLocationDataOnNewDoc(newDocument, geoLocationOptions);
                }

                newDocument.Dispose();
                parentFolder.Dispose();

                if (settingsObj != null)
                {
                    WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                    foreach (KeyValuePair<string, object> keyVal in settingsObj)
                    {
                        settings[keyVal.Key] = (string)keyVal.Value;
                    }
                    settings.Update();
                }

                return info;
            }
            catch (Exception exc)
            {
                if (newDocument != null)
                {
                    try
                    {
                        // Document from template has been created already. Unlock and delete the new document
                        // to prevent it from occupying a file slot in the users license.
                        newDocument.Unlock();
                        newDocument.Delete();
                        newDocument.Save();
                    }
                    catch (Exception eexc)
                    {
                        Logger.LogInformationalException(eexc);
                    }
                }

                throw ErrorHandler.Standardize(exc);
            }
        }
    
        private void UpdateMetadataAfterCreate(WARepository repo, List<EntryInfo> entryList, MetadataChanges metadata)
        {
            MetadataWrapper metadataWrapper = new MetadataWrapper(repo, entryList.ToArray(), null);
            metadataWrapper.UpdateMetadata(metadata, repo.SessionAdapter.GetSessionLocale());
        }

        /// <summary>
        /// Set Geolocation data on a new Document
        /// </summary>
        /// <param name="newDocument">Newly created Document</param>
        /// <param name="geoLocationOptions">Geolocation data to set on newly created Document</param>
        private void SetGeoLocationDataOnNewDoc(DocumentInfo newDocument, Dictionary<string, object> geoLocationOptions)
        {
            try
            {
                double longitude = 0;
                double latitude = 0;
                bool geoLocDataFound = false;

                if (geoLocationOptions != null && geoLocationOptions.ContainsKey("longitude"))
                {
                    if (geoLocationOptions["longitude"] is String)
                    {
                        // Strings are parsed with the invariant culture, so "12.5" parses the same
                        // whatever the server's locale.
                        longitude = double.Parse((string)geoLocationOptions["longitude"], CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // A value that is not a string must be a boxed decimal, otherwise the cast
                        // throws. Any failure in this method is logged and swallowed, so the
                        // document is still created without a location.
                        longitude = (double)((decimal)geoLocationOptions["longitude"]);
                    }
                    geoLocDataFound = true;
                }
                if (geoLocationOptions != null && geoLocationOptions.ContainsKey("latitude"))
                {
                    if (geoLocationOptions["latitude"] is String)
                    {
                        latitude = double.Parse((string)geoLocationOptions["latitude"], CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        latitude = (double)((decimal)geoLocationOptions["latitude"]);
                    }
                    geoLocDataFound = true;
                }
                if (geoLocDataFound)
                {
                    byte[] serializedGeoProperties = null;
                    // A location of exactly (0, 0) is treated as "no location" and nothing is
                    // stored, even when a description was sent.
                    if (!(longitude == 0 && latitude == 0))
                    {
                        Geometry geoObject = null;
                        // z and m are always null here, so only the Point2D branch below is ever
                        // taken.
                        double? z = null;
                        double? m = null;
                        GeoPoint vertex = new GeoPoint(longitude, latitude, z, m);
                        if (m == null && z == null)
                            geoObject = new Point2D(vertex);
                        else if (m != null && z == null)
                            geoObject = new PointM(vertex);
                        else if (m == null)
                            geoObject = new PointZ(vertex);
                        else
                            geoObject = new PointZM(vertex);

                        // The point is converted from WKT to EWKB with SRID 4326, i.e. longitude
                        // and latitude in WGS 84.
                        serializedGeoProperties = GeoConverter.WktToEwkb(geoObject.ToString(), 4326);
                        string locationDesc = "";
                        if (geoLocationOptions != null && geoLocationOptions.ContainsKey("locationDescription"))
                        {
                            locationDesc = (string)geoLocationOptions["locationDescription"];
                        }
                        // A description key that holds null is stored as an empty string.
                        locationDesc = locationDesc == null ? "" : locationDesc;

                        newDocument.SetGeographyData(new EntryGeography()
                        {
                            GeoObject = serializedGeoProperties,
                            Text = locationDesc
                        });
                        newDocument.Save();
                    }
                }
            }
            catch(Exception e)
            {
                Logger.LogImportantException(e);
            }
        }

        /// <summary>
        /// Gets the list of links given the link-enabled metadata object. We do not consider descriptions (notes).
        /// This is used when a document is primary/secondary split. The newly created document and source document
        /// will have the same links.
        /// </summary>
        /// <param name="srcDoc">Source Document from which to retrieve Links</param>
        /// <returns>The link changes that recreate the source document's links.</returns>
        private static LinkChangeInfo[] GetLinkChangesFromSrcDoc(WARepository repo, DocumentInfo srcDoc)
        {
            List<LinkChangeInfo> linkList = new List<LinkChangeInfo>();

            // Wrapper to retrieve Links and Labels from Source Document
            LinkWrapper documentWrapper = new LinkWrapper(null);
            documentWrapper.Process(repo.Database.GetEntryByID(srcDoc.Id));

            // When the source has no links, an empty array is returned, never null, so the
            // metadata update receives no link changes.
            if (documentWrapper.Links == null || documentWrapper.Links.Length == 0)
                return linkList.ToArray(); // Return empty array if no links found at source doc

            foreach (Obnevio.WebAccess.Common.EntryLinkInfo existingLink in documentWrapper.Links)
            {
                LinkChangeInfo change = new LinkChangeInfo();
                change.isSource = existingLink.isSource;
                change.linkTypeId = existingLink.linkTypeId;
                change.notes = existingLink.notes;
                change.otherEntryId = existingLink.otherEntryId;
                // Every copied link is an addition. Link notes are carried over as they are.
                change.remove = false;
                linkList.Add(change);
            }
            return linkList.ToArray();
        }

        /// <summary>
        /// This service gets the delete progress messages.
        /// </summary>
        /// <param name="token">The token string of the caller.</param>
        /// <returns>A string representing a ObnevioProgressInfo object.</returns>
        [WAWebMethod]
        public DeleteStatus GetDeleteProgress(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                repo.CheckConnected();
                return new DeleteServiceManager(repo).GetDeleteProgress(Token.Parse(token));
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// This service gets an array of Errors logged
        /// </summary>
        /// <param name="token">The token string of the caller.</param>
        /// <returns>An array of errors.</returns>
        [WAWebMethod]
        public string[] GetDeleteErrors(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                repo.CheckConnected();
                return new DeleteServiceManager(repo).GetDeleteErrors(Token.Parse(token)).ToArray();
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// This service cancels delete.
        /// </summary>
        /// <param name="token">The token string of the caller.</param>
        /// <returns>A string representing a ObnevioProgressInfo object.</returns>
        [WAWebMethod]
        public DeleteStatus CancelDelete(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                repo.CheckConnected();
                return new DeleteServiceManager(repo).CancelDelete(Token.Parse(token));
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        [WAWebMethod]
        public string DeleteEntries(string repoName, int[] entryIds, bool purge)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                repo.CheckConnected();
                DeleteServiceManager manager = new DeleteServiceManager(repo);
                Token token = manager.StartDelete(repoName, entryIds, -1, "", purge);
                DateTime startTime = DateTime.Now;
                // Waits up to 500 ms, polling every 50 ms, so a small delete can finish before the
                // reply. The token is returned whether or not it finished, and the client keeps
                // polling GetDeleteProgress and GetDeleteErrors with it.
                while (DateTime.Now.Subtract(startTime).TotalMilliseconds < 500)
                {
                    DeleteStatus progress = manager.GetDeleteProgress(token);

                    if (progress.State == DeleteState.COMPLETE || progress.State == DeleteState.CANCELED)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }
                return token.ToString();
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// This service replaces electronic content of an entry with the uploaded file.
        /// </summary>
        /// <param name="strEntryId">The id of the entry whose electronic content is to be replaced.</param>
        /// <param name="uploadManToken">The token of the upload manager containing the file to be copied.</param>
        /// <param name="comment">The check in comment to be entered into the version history of the electronic document edoc.</param>
        /// <param name="labels">The version labels to be assigned to the new version of the edoc.</param>
        /// <param name="auditReasonID">The audit reason ID for the delete EDOC.</param>
        /// <param name="auditComment">The audit comment for the delete EDOC reason.</param>
        /// <returns>The entry id of the parent of the entry whose data was modified.</returns>
        [WAWebMethod]
        public int ReplaceElect(string repoName, string strEntryId, string uploadManToken, string comment, string[] labels, int auditReasonID, string auditComment)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                int entryId = int.Parse(strEntryId);
                WARepository repo = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetRepositoryByName(repoName, false);
                DocumentInfo documentInfo = (DocumentInfo)repo.OpenEntries.GetEntry(entryId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);
                Token token = Token.Parse(uploadManToken);
                bool versionedFile = false, checkedoutBeforeEdit = false;
                // This is an assignment, not a comparison: it records versioning once, and the
                // same value later decides both the check-in and the edoc delete.
                if (versionedFile = documentInfo.IsUnderVersionControl) // If versioning the file
                {
                    checkedoutBeforeEdit = documentInfo.IsCheckedOut;
                    // The document is only checked out here if it was not already checked out. The
                    // check-in below uses that flag to keep the user's own checkout state intact.
                    if (!checkedoutBeforeEdit)
                        documentInfo.CheckOut();    // Checkout the document
                }
                if (auditReasonID > 0)
                {
                    ReportAuditEvent(repo, documentInfo, auditReasonID, auditComment, AuditEventType.DeleteElectronicFile);
                }
                // Without versioning the old edoc is removed before the new file is written. Under
                // versioning it stays, so the check-in records the replacement as a new version.
                if (!versionedFile)
                    documentInfo.DeleteEdoc();

                string mimeType = UploadManager.GetMimeType(token);
                string electronicFilePath = UploadManager.GetReadOnlyFilePath(token);
                // When the upload has no file path, nothing is written. A non-versioned document
                // then simply loses its edoc, because the edoc was already deleted above.
                if (electronicFilePath != null)     // Electronic file must always exist. Otherwise, just remove the edoc.
                {
                    string oldExtension = documentInfo.Extension;
                    documentInfo.Extension = UploadManager.GetFileExt(token);

                    FileInfo fileInfo = new System.IO.FileInfo(electronicFilePath);

                    // A zero-length upload writes no edoc stream, but the extension is still
                    // changed to the uploaded file's extension.
                    if (fileInfo.Length > 0)
                    {
                        using (FileStream fileStream = System.IO.File.OpenRead(electronicFilePath))
                        {
                            using (Stream edocStream = documentInfo.WriteEdoc(mimeType, fileStream.Length))
                            {
                                fileStream.CopyTo(edocStream);
                            }
                        }
                    }

                    documentInfo.Save();

                    // Clear entry listing on extension change so thumbnails show up
                    if (!(oldExtension.Equals(documentInfo.Extension)))
                    {
                        repo.SingleEntryListingCache.RemoveGenericEntryListing(documentInfo.Id);
                        repo.BreadcrumbCache.CrumbCache.Value = null;
                    }

                }

                if (versionedFile)
                {
                    documentInfo.Comment = comment;
                    documentInfo.Save();
                    // An entry that was already checked out before the call is checked in with
                    // SaveChanges. An entry checked out by this call is checked in with None.
                    documentInfo.CheckIn(checkedoutBeforeEdit ? CheckInOptions.KeepCheckedOut : CheckInOptions.None);
                    repo.VersionHistoryCache.ClearDocumentCache(entryId);
                    
                    // The version history cache is cleared first, so the last history item is the
                    // version just checked in, and the labels go onto it.
                    var versionDecorator = new VersionDetailsUpdater((DocumentVersion)documentInfo.GetVersionHistory().Last());
                    versionDecorator.Update(labels, null);
                }

                // The uploaded file is removed only on success. If any step above throws, the
                // upload file remains under its token.
                UploadManager.RemoveFile(token);

                return documentInfo.ParentId;
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// This service deletes electronic content associated with the provided entry.
        /// </summary>
        /// <param name="entryIds">The ids of the entries whose associated electronic content are to be deleted (semi-colon separated).</param>
        /// <param name="comment">The check in comment to be entered into the version history of the electronic document edoc.</param>
        /// <param name="labels">The version labels to be assigned to the new version of the edoc.</param>
        /// <returns>The entry id of the parent of the entry whose data was modified.</returns>
        [WAWebMethod]
        public int DeleteAssociatedElec(string repoName, string entryIds, string comment, string[] labels)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                // Forwards with no audit reason (-1) and an empty audit comment.
                return DeleteAssociatedElecEx(repoName, entryIds, comment, labels, -1, "");
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// This service deletes electronic content associated with the provided entry.
        /// </summary>
        /// <param name="entryIds">The ids of the entries whose associated electronic content are to be deleted (semi-colon separated).</param>
        /// <param name="comment">The check in comment to be entered into the version history of the electronic document edoc.</param>
        /// <param name="labels">The version labels to be assigned to the new version of the edoc.</param>
        /// <param name="auditReasonId">The audit reason ID for the delete EDOC.</param>
        /// <param name="auditComment">The audit comment for the delete EDOC reason.</param>
        /// <returns>The entry id of the parent of the entry whose data was modified.</returns>
        [WAWebMethod]
        public int DeleteAssociatedElecEx(string repoName, string entryIds, string comment, string[] labels, int auditReasonId, string auditComment)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                int parentId = -1;
                WARepository repo = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetRepositoryByName(repoName, false);

                const char semiColon = ';';
                // Entries are processed one by one, so a failure part way leaves the earlier
                // entries already changed. An empty or malformed id makes int.Parse throw.
                foreach (string strEntryId in entryIds.Split(semiColon))
                {
                    int entryId = int.Parse(strEntryId);
                    EntryInfo entryInfo = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadWrite, ShortcutOption.FollowShortcut);

                    // Entries that are not documents, after resolving shortcuts to their targets,
                    // are skipped without error.
                    if (entryInfo.EntryType == EntryType.Document)
                    {
                        DocumentInfo documentInfo = (DocumentInfo)entryInfo;

                        // Add comments to entry so it is logged on the history tab. Note comments are not logged for non-versioned
                        // documents.
                        if (documentInfo.IsUnderVersionControl)
                        {
                            documentInfo.Comment = comment;
                            documentInfo.Save();
                        }

                        try
                        {
                            if (documentInfo.IsElectronicDocument)
                            {
                                // An audit event is reported only for reason ids greater than 0.
                                // DeleteAssociatedElec passes -1, so it never audits.
                                if (auditReasonId > 0)
                                {
                                    ReportAuditEvent(repo, documentInfo, auditReasonId, auditComment, AuditEventType.DeleteElectronicFile);
                                }
                                documentInfo.DeleteEdoc();
                            }
                            // When several ids are given, the parent of the last document
                            // processed is returned. -1 is returned if none was a document.
                            parentId = documentInfo.ParentId;
                        }
                        finally
                        {
                            // Labels go onto the latest version even when deleting the edoc threw.
                            if (documentInfo.IsUnderVersionControl)
                            {
                                var versionDecorator = new VersionDetailsUpdater((DocumentVersion)documentInfo.GetVersionHistory().Last());
                                versionDecorator.Update(labels, null);
                            }
                        }

                        repo.SingleEntryListingCache.RemoveGenericEntryListing(entryId);
                    }
                }

                return parentId;
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
       }

        /// <summary>
        /// Reports an audit event for a document. If auditReasonId matches none of the reasons
        /// defined for this event type, no reason is set, but the event is still reported with the
        /// entry id and comment.
        /// </summary>
        private static void ReportAuditEvent(WARepository repo, DocumentInfo doc, int auditReasonId, string auditComment, AuditEventType eventType)
        {
            AuditEvent auditEvent = new AuditEvent(eventType, repo.Session);

            AuditReason[] auditReasons = repo.GetAuditReasons(eventType).ToArray();
            foreach (AuditReason auditReason in auditReasons)
            {
                if (auditReason.Id == auditReasonId)
                {
                    auditEvent.AuditReasonId = auditReason.Id;
                    break;
                }
            }

            auditEvent.EntryId = doc.Id;
    
            // A null comment leaves the event's comment unset instead of setting it to null.
            if (auditComment != null)
            {
                auditEvent.Comment = auditComment;
            }

            auditEvent.ReportAuditEvent();
        }

        /// <summary>
        /// This service gets the Migrate Status.
        /// </summary>
        /// <param name="token">The token of the Migrator.</param>
        /// <returns>A MigrateReturnInfo object containing migration status info (which may or may not have detail data)</returns>
        [WAWebMethod]
        public MigrateReturnInfo GetMigrateProgress(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                repo.CheckConnected();
                return MigrateServiceManager.Instance.GetMigrateProgress(Token.Parse(token), repo);
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }


        /// <summary>
        /// This service cancels the migration.
        /// </summary>
        /// <param name="token">The token of the Migrator.</param>
        /// <returns>A MigrateReturnInfo object.</returns>
        [WAWebMethod]
        public MigrateReturnInfo CancelMigrate(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                repo.CheckConnected();
                return MigrateServiceManager.Instance.CancelMigrate(Token.Parse(token), repo);
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// This web service migrates the list of entries to the specified volume.
        /// </summary>
        /// <param name="repoName">Name of the repository to get information from.</param>
        /// <param name="entryIds">A string with a list of entries separated by ;</param>
        /// <param name="volID">The ID of the volume to migrate the entries to.</param>
        /// <returns>The token of the migration.</returns>
        [WAWebMethod]
        public string MigrateEntries(string repoName, string entryIds, int volID)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);               
                repo.CheckConnected();
                // Migration is started in the background. Only its token is returned, for use with
                // GetMigrateProgress and CancelMigrate.
                return MigrateServiceManager.Instance.StartMigrate(repo, entryIds, volID).ToString();
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// This web service gets a name suggestion for the child entry that will not collide with existing entries
        /// </summary>
        /// <param name="repoName">Name of the repository to get information from.</param>
        /// <param name="id">The entry id of the containing folder.</param>
        /// <param name="name">The name that may not be suitable.</param>
        /// <returns>The suggested name.</returns>
        [WAWebMethod]
        public string GetNameSuggestionForChild(string repoName, int id, string name)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // The id is turned back into a string because the handle lookup takes the string
                // form.
                FolderInfo folder = (FolderInfo)EntryHelper.GetEntryHandle(id.ToString(), LFDocHandleType.BY_ID, repo);
                return folder.GetNameSuggestionForChild(name);
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// This web service gets the server address for the mobile server specified in the app config
        /// </summary>
        /// <returns>The mobile server address</returns>
        [WAWebMethod]
        public IntegrationInfo GetMobileServerAddress()
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            var configServerAddress = WAConfigHelper.GetConfiguration().ExternalLinks.MobileServer;
            // Enabled only when a non-empty mobile server address is configured.
            var enabled = !String.IsNullOrEmpty(configServerAddress);

            return new IntegrationInfo() { url = configServerAddress, enabled = enabled };
        }

        /// <summary>
        /// Gets a list of the writable volumes in the current repository.
        /// </summary>
        /// <param name="repoName">Name of the repository</param>
        /// <returns>A list of the writable volumes in the repository.</returns>
        [WAWebMethod]
        public List<Dictionary<string, object>> GetWriteableVolumesList(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                return ActionsWebService.GetWriteableVolumesListHelper(WebAccessSession.GetSessionObject(context.Session), repoName);
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Static and taking the session object, so it can be called without a handler instance.
        /// Each volume is returned as a dictionary with "name" and "id" keys.
        /// </summary>
        public static List<Dictionary<string, object>> GetWriteableVolumesListHelper(WebAccessSession WASession, string repoName)
        {
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                List<VolumeInfo> writableVolumes = repo.VolumeCache.GetWritableVolumes(repo);
                List<Dictionary<string, object>> volumeList = new List<Dictionary<string, object>>();
                foreach (VolumeInfo i in writableVolumes)
                {
                    Dictionary<string, object> volume = new Dictionary<string, object>();
                    volume.Add("name", i.Name);
                    volume.Add("id", i.Id);
                    volumeList.Add(volume);
                }
                return volumeList;
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Gets a list of the unique extensions in the system.
        /// </summary>
        /// <returns>A list of the unique extensions in the repository.</returns>
        [WAWebMethod]
        public List<string> GetAllExtensions(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                var extList = Obnevio.RepositoryAccess.Repository.GetAllExtensions(ConnectionManager.GetRepositoryHelper(context.Session, repoName).Session);
                return extList.ToList<string>();
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

    }
}
