using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Services;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Media;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.WebStorage;
using System.Linq;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common.UserSettings;
using System.Text;
using Obnevio.Imaging;
using System.Windows.Media.Imaging;
using Obnevio.WebAccess.Common.LfWopi;
using Obnevio.WebAccess.Common.Wopi;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Web service for the Import page.
    /// </summary>
    public class ImportService : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, Contracts.WebAccess.IImportService
    {
        #region Public Methods

        /// <summary>
        /// Check to see if an import is complete. 
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="importToken">import token for the import.</param>
        /// <returns>An ImportProgress object with progress status.</returns>
        [WAWebMethod]
        public ImportProgress CheckCompletionStatus(string repoName, string importToken)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                ImportProgress status = ImportServiceManager.GetCompletionStatus(Token.Parse(importToken), repo);

                // The PDF importer is consulted only when the job carries a PDF sub-job token and
                // the outer state is not already COMPLETE or FAILED. Once the outer state is
                // final, it is never overwritten by the PDF state.
                if (status != null && !string.IsNullOrEmpty(status.PdfImportToken) && status.importState != Import_State.COMPLETE && status.importState != Import_State.FAILED)
                {
                    // The PDF sub-job's percentage and state replace the ones from the outer job,
                    // so the client sees the progress of the PDF decryption or import step.
                    var pdfImportProgress = PdfImporterManager.GetProgress(repo, Token.TryParse(status.PdfImportToken));
                    status.PercentComplete = pdfImportProgress.PercentComplete;
                    // COMPLETE, FAILED and UNKNOWN map one to one; a PDF that needs a password
                    // fails the import with needPassword set, as FailImport reports it. Any other
                    // PDF state is reported as IN_PROGRESS.
                    switch (pdfImportProgress.State)
                    {
                        case PdfImportState.COMPLETE:
                            status.importState = Import_State.COMPLETE;
                            break;
                        case PdfImportState.NEED_PASSWORD:
                            status.needPassword = true;
                            status.importState = Import_State.FAILED;
                            break;
                        case PdfImportState.FAILED:
                            status.importState = Import_State.FAILED;
                            // An empty PDF error message leaves the outer job's errMessage
                            // unchanged.
                            if (!string.IsNullOrEmpty(pdfImportProgress.Message))
                                status.errMessage = pdfImportProgress.Message;
                            break;
                        case PdfImportState.UNKNOWN:
                            status.importState = Import_State.UNKNOWN;
                            break;
                        default:
                            status.importState = Import_State.IN_PROGRESS;
                            break;
                    }
                }
                return status;
            }
            catch (Exception ex)
            {
                // Every failure leaves the method through ErrorHandler.Standardize, so callers
                // receive one uniform error shape. The same pattern holds for every endpoint
                // except GetEmailPreview.
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns a list of templates paired with field values if any of the imported document's metadata matched to a template configured for matching template
        /// in <see cref="Obnevio.WebAccess.Common.UserSettings.WAUserSettings">WASettings</see>.
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="token">Pending result token for a job that imports briefcases.</param>
        /// <returns></returns>
        [WAWebMethod]
        public BriefcaseTemplateConfigureInfoList TemplateMatchRequested(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                // This returns the metadata-to-template matches that a paused briefcase job is
                // waiting on. The client answers through ResumeImportBriefcase.
                return ImportServiceManager.TemplateMatchRequested(Token.Parse(token), repo);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Starts a briefcase import job.
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="token">Token of the uploaded briefcase</param>
        /// <param name="entryFolder">The folder to import into</param>
        /// <param name="volumeId">The id of the volume to import into</param>
        /// <param name="autoRename">Whether to rename conflicting entries automatically</param>
        /// <param name="folderConflictCheck">The folder conflict strategy; -1 uses the user setting</param>
        /// <returns>The token of the import job.</returns>
        [WAWebMethod]
        public string ImportBriefcase(string repoName, string token, string entryFolder, int volumeId, bool autoRename, int folderConflictCheck)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                var userSettings = repo.SettingsCache.GetUserSettings(repo, true);
                // A value of -1 means the caller defers to the user setting. It becomes 1 when
                // BriefcaseImportCreateNewFolders is on, otherwise 0.
                if (folderConflictCheck == -1)
                {
                    folderConflictCheck = userSettings.BriefcaseImportCreateNewFolders ? 1 : 0;
                }

                // Rights are checked after the settings are read but before anything is submitted,
                // so a user without ImportDocuments rights never starts a job.
                if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                {
                    throw new Exception(StringTable.GetString("ACTION_INSUFFICIENT_RIGHTS_ERROR"));
                }

                // Only 1 selects CreateNewFolders. Every other value, including 0 and unexpected
                // numbers, selects StopImport.
                Obnevio.RepositoryAccess.FolderConflictStrategy strategyToUse = folderConflictCheck == 1 ? Obnevio.RepositoryAccess.FolderConflictStrategy.CreateNewFolders : Obnevio.RepositoryAccess.FolderConflictStrategy.StopImport;
                /*
                 * Submits job to drs even if there are no folders to create and new volume name doesn't conflict. 
                 * This keeps Briefcases Batch and Web Access consistent.
                 */
                Token importToken = ImportServiceManager.StartImportBriefcase(WASession, repoName, Token.Parse(token), entryFolder, volumeId, autoRename, strategyToUse);

                return importToken.ToString();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Submits a job to DRS to Resume a briefcase import after setting the password for documents in the briefcase.
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="token">Pending result token for a job that imports briefcases.</param>
        /// <param name="password">password to set on exported password protected documents</param>
        [WAWebMethod]
        public void SetBriefcasePasswordAndResume(string repoName, string token, string password)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WebAccessSession sessionObj = WebAccessSession.GetSessionObject(context.Session);
                WARepository repo = ConnectionManager.GetRepositoryHelper(sessionObj, repoName);
                // The password is stored in the session first, and then every password cached for
                // this repository is passed to the resumed job. Passwords entered earlier in the
                // session are therefore tried as well, not just the new one.
                sessionObj.CachePassword(repo, password); //save this password into session
                //submit a new job to resume import
                ImportServiceManager.ResumeBriefcaseImportWithPassword(repo, Token.Parse(token), sessionObj.GetCachedPasswords(repo));
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Submit a job to DRS to start an import.
        /// </summary>
        /// <param name="parameters">the parameters of the import</param>
        /// <returns>the import job token.</returns>
        [WAWebMethod]
        public string StartImport(ImportParameters parameters)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WebAccessSession sessionObj = WebAccessSession.GetSessionObject(context.Session);
                WARepository repo = ConnectionManager.GetRepositoryHelper(sessionObj, parameters.RepositoryName);
                // StartImport checks the connection explicitly before checking rights, unlike most
                // of the other endpoints.
                repo.CheckConnected();

                if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                {
                    throw new Exception(StringTable.GetString("ACTION_INSUFFICIENT_RIGHTS_ERROR"));
                }

                // Move files into the repository
                ImportTask currentJob = new ImportTask(repo, parameters);
                // The cached import preview bitmap is cleared before the job starts, so a preview
                // from an earlier upload is not shown for this import.
                repo.BitmapCache.ClearImportPreviewBitmap();

                Token token = currentJob.Start(sessionObj);
                // The wait between polls is 200 ms in persistent storage mode and 50 ms otherwise.
                int importWaitTime = WebStorageUtil.PersistentStorageMode() ? 200 : 50;

                DateTime utcStartTime = System.DateTime.Now;
                ImportProgress status;
                // The method polls for at most about 500 ms so that small imports can finish
                // before the response is sent. With 50 ms sleeps that is roughly ten checks; with
                // 200 ms, roughly three. The token is returned whether or not the job has
                // finished, and the client continues with CheckCompletionStatus.
                while (System.DateTime.Now.Subtract(utcStartTime).TotalMilliseconds < 500)
                {
                    status = ImportServiceManager.GetCompletionStatus(token, repo);
                    // COMPLETE and FAILED are the only states that end the wait early. Any other
                    // state keeps polling until the time limit.
                    if (status.importState == Import_State.COMPLETE || status.importState == Import_State.FAILED)
                        break;

                    // Sleep to yield CPU to drs.exe
                    System.Threading.Thread.Sleep(importWaitTime);
                }
                return token.ToString();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Resumes an import job after the user enters a password to decrypt an encrypted PDF.
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="token">Pending result token for a job that imports PDFs.</param>
        [WAWebMethod]
        public string ResumePdfImport(string repoName, string token, string password)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                ImportServiceManager.ResumePdfImport(Token.Parse(token), repo, password);
                // The same token string the caller sent is echoed back, so the client keeps
                // polling the same job after resuming.
                return token;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Resumes an briefcase import job after the user checks "Create new doc" or "Overwrite" for all files.
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="resumeToken">Pending result token of the job that imports this briefcase.</param>
        /// <returns>The result of resuming the import.</returns>
        [WAWebMethod]
        public bool ResumeImportBriefcase(string repoName, string resumeToken, BriefcaseTemplateConfigureInfoList configureList)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                // The configure list carries the user's choices, such as create new or overwrite,
                // for each template match reported by TemplateMatchRequested.
                return ImportServiceManager.ResumeBriefcaseImport(repo, Token.Parse(resumeToken), configureList);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Cancel an import job.
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="token">Pending result token for a job that imports files.</param>
        [WAWebMethod]
        public void CancelImport(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                // A missing repository helper is reported as a connection failure rather than as a
                // null reference.
                if (repo == null)
                    throw new ConnectionException("");
                repo.CheckConnected();
                ImportServiceManager.CancelImport(Token.Parse(token), repo);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns whether there is a conflict in the destination folder name for the original name and other info for conflicting entry.
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="origName">name to check for conflicts</param>
        /// <param name="folderId">the parent folder to check conflict in (if specified, only used if >0)</param>
        /// <param name="folderPath">the parent folder path to check conflict in (only used if folderId is not specified)</param>
        /// <returns>an object containing information about whether there is a conflict and metadata if the conflict occurs with a document</returns>
        [WAWebMethod]
        public NameConflictInfo CheckNameConflict(string repoName, string origName, int folderId, string folderPath)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                var conflictObj = new NameConflictInfo();
                conflictObj.AllowNewVersion = false;
                conflictObj.AllowOverwrite = false;
                conflictObj.NameSuggestion = "";

                // obtain the parent folder
                FolderInfo parentFolderInfo = null;
                // A positive folderId takes precedence, and folderPath is ignored. Zero or a
                // negative id falls back to the path.
                if (folderId > 0)
                {
                    parentFolderInfo = Folder.GetFolderInfo(folderId, repo.Session);
                }
                else if (!string.IsNullOrEmpty(folderPath))
                {
                    EntryInfo conflictingEntry = Obnevio.RepositoryAccess.Entry.TryGetEntryInfo(folderPath, repo.Session);
                    // If the parent path does not exist, no conflict is reported and the original
                    // name is suggested unchanged.
                    if (conflictingEntry == null)
                    {
                        conflictObj.ConflictExists = false;
                        conflictObj.NameSuggestion = origName;
                        return conflictObj;
                    }
                    // If the path names a document or shortcut instead of a folder, the request
                    // fails with a name-exists message.
                    if (conflictingEntry.EntryType == EntryType.Document || conflictingEntry.EntryType == EntryType.Shortcut)
                    {
                        throw new Exception(string.Format(StringTable.GetString("NAME_ALREADY_EXISTS_IN_FOLDER_FORMATTER"), conflictingEntry.Name));
                    }

                    parentFolderInfo = (FolderInfo)conflictingEntry;
                }
                else
                {
                    // If neither a positive folderId nor a non-empty path is given, the request is
                    // rejected.
                    throw new ArgumentException("Invalid folder path");
                }
                // spit out conflict info
                EntryInfo sameNameEntry = Obnevio.RepositoryAccess.Entry.TryGetEntryInfo(parentFolderInfo, origName, repo.Session);
                if (sameNameEntry == null)
                {
                    conflictObj.ConflictExists = false;
                    conflictObj.NameSuggestion = origName;
                }
                else
                {
                    // The id and name are recorded before a shortcut is resolved, so the client
                    // sees the entry that actually occupies the name, not the shortcut's target.
                    conflictObj.NameConflictEntryId = sameNameEntry.Id;
                    conflictObj.NameConflictEntryName = sameNameEntry.Name;
                    // The rest of the checks run against the shortcut's target. A shortcut to a
                    // document therefore gets the same overwrite and new-version rules as the
                    // document itself.
                    if (sameNameEntry.EntryType == EntryType.Shortcut)
                    {
                        // this is a shortcut entry, get its target
                        sameNameEntry = Obnevio.RepositoryAccess.Entry.GetEntryInfo(((ShortcutInfo)sameNameEntry).TargetId, repo.Session);
                    }

                    conflictObj.ConflictExists = true;
                    try
                    {
                        // The suggested name comes from the parent folder, so it is free among
                        // that folder's children.
                        conflictObj.NameSuggestion = parentFolderInfo.GetNameSuggestionForChild(origName);
                    }
                    catch (AccessDeniedException accessDenied)
                    {
                        // Ignore the name suggestion if the user doesn't have rights to the folder. For example, importing to the root.
                        Logger.LogDebugException(accessDenied);
                        // If the user has no rights to ask the folder for a suggestion, the
                        // original name is returned, even though it conflicts.
                        conflictObj.NameSuggestion = origName;
                    }

                    if (sameNameEntry.EntryType == EntryType.Document)
                    {
                        DocumentInfo sameNameDoc = (DocumentInfo)sameNameEntry;
                        conflictObj.AllowEnableVersionTracking = false;

                        bool userHasEditRight = sameNameDoc.GetEffectiveRights().HasAll(EntryRights.Edit);
                        bool userHasPerformOCRRight = sameNameDoc.GetEffectiveRights().HasAll(EntryRights.PerformOCR);

                        conflictObj.VersionControlled = sameNameDoc.IsUnderVersionControl;
                        // Version tracking can be enabled only on a document that is not yet under
                        // version control, and only when the repository has not disabled version
                        // tracking.
                        conflictObj.AllowEnableVersionTracking = !sameNameDoc.IsUnderVersionControl && !repo.RepositoryOptions.VersionTrackingDisabled;
                        // A new version needs Edit rights, plus either existing version control or
                        // the ability to enable it.
                        conflictObj.AllowNewVersion = userHasEditRight && (sameNameDoc.IsUnderVersionControl || conflictObj.AllowEnableVersionTracking);
                        // Overwrite needs Edit rights and is never offered for a
                        // version-controlled document.
                        conflictObj.AllowOverwrite = userHasEditRight && !sameNameDoc.IsUnderVersionControl;
                        // don't allow overwrite if locked by someone else
                        //      or the document is under version control and version control is enable
                        if (conflictObj.AllowOverwrite || conflictObj.AllowNewVersion)
                        {
                            bool currentUserHasPersistentLock = sameNameDoc.IsPersistentlyLocked && sameNameDoc.PersistentLock.Owner == repo.SessionAdapter.UserIdentity;
                            bool otherUserHasPersistentLock = sameNameDoc.IsPersistentlyLocked && sameNameDoc.PersistentLock.Owner != repo.SessionAdapter.UserIdentity;
                            bool currentUserHasCheckedOut = sameNameDoc.IsUnderVersionControl && sameNameDoc.IsCheckedOut && sameNameDoc.CheckedOutBy == repo.SessionAdapter.UserIdentity;
                            bool otherUserHasCheckedOut = sameNameDoc.IsUnderVersionControl && sameNameDoc.IsCheckedOut && sameNameDoc.CheckedOutBy != repo.SessionAdapter.UserIdentity;

                            // A persistent lock or a check-out held by another user blocks both
                            // overwrite and new version.
                            if (otherUserHasPersistentLock || otherUserHasCheckedOut)
                            {
                                conflictObj.AllowOverwrite = false;
                                conflictObj.AllowNewVersion = false;
                            }
                            else if (currentUserHasPersistentLock && !sameNameDoc.IsUnderVersionControl)
                            {
                                conflictObj.AllowOverwrite = false;
                            }

                            // disallow overwrite and new version if the user holds both the persistent lock and the check-out
                            if (userHasEditRight && currentUserHasPersistentLock && currentUserHasCheckedOut)
                            {
                                conflictObj.AllowOverwrite = false;
                                conflictObj.AllowNewVersion = false;
                            }
                        }
                    }
                }

                return conflictObj;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Get name suggestion based on the origName and folderID.
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="origName">original name</param>
        /// <param name="autonameName">name produced by the autoname setting</param>
        /// <param name="folderId">folder ID</param>
        /// <param name="extension">file extension</param>
        [WAWebMethod]
        public string GetNameSuggestionByFolID(string repoName, string origName, string autonameName, int folderId, string extension)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                FolderInfo parentFolderInfo = Obnevio.RepositoryAccess.Folder.GetFolderInfo(folderId, repo.Session);
                var userSettings = repo.SettingsCache.GetUserSettings(repo, true);

                string proposedEntryName = string.Empty;

                // A blank autoname result falls back to the original name. Otherwise the autoname
                // result is used, possibly with the file's extension.
                if (string.IsNullOrWhiteSpace(autonameName))
                {
                    proposedEntryName = origName;
                }
                else
                {
                    var useAutonameExtension = false;
                    // The extension is kept only when the user retains electronic document
                    // extensions and the file type would import as an electronic document.
                    if (userSettings.RetainEdocFileExtensions)
                    {
                        var importConversionList = userSettings.ImportConversionList;
                        // A leading dot is stripped, so ".docx" becomes "docx".
                        if (!string.IsNullOrWhiteSpace(extension) && extension.StartsWith("."))
                        {
                            extension = extension.Substring(1);
                        }
                        // A dummy file name such as "a.docx" is built so that the type lookup,
                        // which works on file names, can classify the extension against the user's
                        // conversion list.
                        var documentType = FileImportType.GetDocumentType("a." + extension, null, importConversionList);
                        if (string.Equals("Electronic", documentType))
                        {
                            useAutonameExtension = true;
                        }
                    }

                    // With an empty extension, the autoname result is used exactly as produced,
                    // even when the extension would otherwise be kept.
                    proposedEntryName = useAutonameExtension && !string.IsNullOrEmpty(extension)
                        ? StringUtil.ChangeExtension(autonameName, extension)
                        : autonameName;
                }

                // A proposal that is blank after all fallbacks becomes the localized new-document
                // name, so the folder is never asked to suggest a name for an empty string.
                if (string.IsNullOrWhiteSpace(proposedEntryName))
                {
                    proposedEntryName = StringTable.GetString("NEW_DOCUMENT");
                }

                // The folder turns the proposal into a name that does not collide with an existing
                // child.
                return parentFolderInfo.GetNameSuggestionForChild(proposedEntryName);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns an array of template names configured in this repository.
        /// </summary>
        /// <example>
        /// var repoName = 'repoName';
        /// $.ajax({
        ///     url: 'ImportService.ashx?&op=GetTemplateNames', type: 'post', dataType: 'json',
        ///     headers: { repoName: repoName },
        ///     data: { },
        ///     success: function (result) { return result.d; },
        ///     error: function (xhr) { return xhr.statusText; }
        /// });
        /// </example>
        /// <param name="repoName">repository name</param>
        /// <returns></returns>
        [WAWebMethod]
        public string[] GetTemplateNames(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                List<string> templateNames = new List<string>();
                // Template names are returned in the order the field cache yields them.
                foreach (WATemplateInfo temp in repo.FieldCache.GetAllTemplates(repo))
                {
                    templateNames.Add(temp.name);
                }
                return templateNames.ToArray();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// This endpoint builds what the import page needs to preview an uploaded file. Exactly one
        /// preview kind is chosen, and the checks run in order, so the first match wins. A PDF
        /// never reaches the Office or WOPI branches.
        /// </summary>
        [WAWebMethod]
        public ImportPreviewInfo InitializePreview(string repoName, string fileToken)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                ImportPreviewInfo previewInfo = new ImportPreviewInfo();

                // Check if document is a PDF
                string ext = UploadManager.GetFileExt(Token.Parse(fileToken));
                // The extension comparison ignores case, so ".PDF" also counts as a PDF.
                if (string.Equals(ext, ".pdf", StringComparison.InvariantCultureIgnoreCase))
                {
                    previewInfo.isPdf = true;
                }
                // Check if file is an email
                else if (string.Equals(ext, ".msg", StringComparison.InvariantCultureIgnoreCase)
                    || string.Equals(ext, ".eml", StringComparison.InvariantCultureIgnoreCase))
                {
                    previewInfo.isEmail = true;
                }
                // Check if the file is directly uploadable
                else if (NativeImageHelper.IsSupportedNativeImageType(ext) &&
                    !NativeImageHelper.WillBeConverted(ext, fileToken, repo.SettingsCache.GetUserSettings(repo, true)))
                {
                    previewInfo.isNativeViewImage = true;
                }
                // Check if the file is an Office file
                else if (LfWopiHelper.IsSupported(ext))
                {
                    Token token = Token.Parse(fileToken);

                    // Document views are downloaded and stored by file extension.
                    // The file name is necessary to load it in the office preview.
                    previewInfo.fileName = UploadManager.GetFileName(token);
                    previewInfo.fileSize = UploadManager.GetFileSize(token);
                    // Get a URL to the preview file based on the original token's file name and extension
                    previewInfo.fileUrl = LfWopiHelper.GetWopiPreviewUrl(context.Request, repoName, fileToken);

                    // Inform the page that we're using the native Office file view
                    previewInfo.isOffice = true;
                }
                // Check if the file needs WOPI views
                else if (WopiHelper.IsSupported(ext))
                {
                    // Wopi file. Use the WOPI client instead of the PDF file.
                    previewInfo.wopiUrl = WopiHelper.GetWopiClientUrl(context, repoName, fileToken);
                }
                else
                {
                    // Set to an empty json array
                    previewInfo.pageInfos = new ImportPreviewPageInfo[0];

                    Token token = Token.Parse(fileToken);
                    // Files uploaded as one multi-page group are previewed as one document, with
                    // one page per file in the group.
                    string groupID = UploadManager.GetMultiPageGroupIDFromToken(token);
                    if (!string.IsNullOrEmpty(groupID))
                    {
                        Token[] fileTokens = UploadManager.GetFileTokensInGroup(groupID);
                        // One slot is reserved per file in the group. A file with no readable
                        // stream leaves its slot null, and the page positions still line up with
                        // the group order.
                        previewInfo.pageInfos = new ImportPreviewPageInfo[fileTokens.Length];
                        for (int i = 0; i < fileTokens.Length; i++)
                        {
                            using (Stream stream = UploadManager.OpenFileReadStream(fileTokens[i]))
                            {
                                if (stream == null)
                                {
                                    continue;
                                }
                                // Only the first frame of each grouped file is measured, so each
                                // file counts as exactly one page.
                                LfiBitmapDecoder decoder = new LfiBitmapDecoder(stream, BitmapCreateOptions.None);
                                previewInfo.pageInfos[i] = new ImportPreviewPageInfo
                                {
                                    pageWidth = decoder.Frames[0].PixelWidth,
                                    pageHeight = decoder.Frames[0].PixelHeight,
                                    pageXDpi = (int)decoder.Frames[0].DpiX,
                                    pageYDpi = (int)decoder.Frames[0].DpiY
                                };
                            }
                        }
                    }
                    else
                    {
                        using (Stream stream = UploadManager.OpenFileReadStream(token))
                        {
                            if (stream == null)
                            {
                                // A missing stream returns the empty page list set above.
                                return previewInfo;
                            }
                            LfiBitmapDecoder decoder = new LfiBitmapDecoder(stream, BitmapCreateOptions.None);
                            // A single upload gets one page entry per frame, so a three-frame TIFF
                            // yields three pages.
                            previewInfo.pageInfos = new ImportPreviewPageInfo[decoder.Frames.Count];
                            for (int i = 0; i < decoder.Frames.Count; i++)
                            {
                                previewInfo.pageInfos[i] = new ImportPreviewPageInfo
                                {
                                    pageWidth = decoder.Frames[i].PixelWidth,
                                    pageHeight = decoder.Frames[i].PixelHeight,
                                    pageXDpi = (int)decoder.Frames[i].DpiX,
                                    pageYDpi = (int)decoder.Frames[i].DpiY
                                };
                            }
                        }
                    }
                }

                return previewInfo;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Gets the email preview pane values for the given email and properties
        /// </summary>
        /// <param name="repoName">current repository name</param>
        /// <param name="fileToken">Email file token</param>
        /// <param name="maxLength">Max length of email body to return</param>
        /// <returns>A dictionary of the email properites to display in the email preview pane</returns>
        [WAWebMethod]
        public Dictionary<string, string> GetEmailPreview(string repoName, string fileToken, int maxLength)
        {
            CallTracer.GetCallTracer().TraceMethod();
            // The dictionary is created outside the try block so that the catch block can still
            // fill in the error and return it.
            Dictionary<string, string> emailObj = new Dictionary<string, string>();
            try
            {
                // Every key is preset to an empty string, so the client always receives the same
                // set of keys, even on early returns.
                emailObj["from"] = "";
                emailObj["received"] = "";
                emailObj["to"] = "";
                emailObj["cc"] = "";
                emailObj["subject"] = "";
                emailObj["body"] = "";
                emailObj["error"] = "";

                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                // Check if file is an email
                string ext = UploadManager.GetFileExt(Token.Parse(fileToken));
                // Anything other than .msg or .eml, in any case, is reported through the "error"
                // key instead of being thrown.
                if (!string.Equals(ext, ".msg", StringComparison.InvariantCultureIgnoreCase)
                    && !string.Equals(ext, ".eml", StringComparison.InvariantCultureIgnoreCase))
                {
                    emailObj["error"] = StringTable.GetString("ERROR_NOT_AN_EMAIL");
                    return emailObj;
                }
                // The leading dot is dropped, so ".msg" becomes "msg" for the email helper.
                ext = ext.Substring(1);

                // Check if file is too large
                int max_email_size = 50 * 1024 * 1024;
                if (UploadManager.GetFileSize(Token.Parse(fileToken)) > max_email_size)
                {
                    emailObj["error"] = StringTable.GetString("ERROR_EMAIL_TOO_LARGE");
                    return emailObj;
                }
                using (Stream stream = UploadManager.OpenFileReadStream(Token.Parse(fileToken)))
                {
                    if (stream == null)
                    {
                        // A missing stream returns the preset empty values with no error text.
                        return emailObj;
                    }
                    // The helper fills the dictionary in place, and maxLength caps the length of
                    // the body it returns.
                    EmailHelper.GetEmailPreview(repo, stream, ext, maxLength, ref emailObj);
                }
            }
            catch (Exception e)
            {
                // Failures are logged and returned in the "error" key instead of being
                // standardized and thrown. The keys that were already filled are kept.
                Logger.LogInformationalException(e);
                emailObj["error"] = e.Message;
            }

            return emailObj;
        }

        /// <summary>
        /// Get metadata changes that would be made by the import task.
        /// </summary>
        /// <param name="repoName"></param>
        /// <param name="fileToken"></param>
        /// <param name="parentFolderId"></param>
        /// <returns></returns>
        [WAWebMethod]
        public MetadataChanges GetEmailMetadataChanges(string repoName, string fileToken, int parentFolderId)
        {
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);

                var filePath = UploadManager.GetReadOnlyFilePath(Token.Parse(fileToken));
                string ext = UploadManager.GetFileExt(Token.Parse(fileToken));

                FolderInfo parentFolderInfo = null;
                // A parent folder id of zero or less means no parent folder, and null is passed
                // on.
                if (parentFolderId > 0)
                {
                    parentFolderInfo = Folder.GetFolderInfo(parentFolderId, repo.Session);
                }
                return ImportServiceManager.GetEmailMetadataChangeObj(repo, filePath, ext, parentFolderInfo);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        #endregion
    }
}
