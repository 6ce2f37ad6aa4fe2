using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;

namespace WebAccessServices.HttpHandlers
{
    public class VersioningService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IVersioningService
    {
        #region IVersioningService Members

        /// <summary>
        /// Deletes versions
        /// </summary>
        /// <param name="repoName">Name of the repository the document is in.</param>
        /// <param name="documentId">Entry ID of the document whose versions are deleted.</param>
        /// <param name="versionNums">Version numbers of the versions to delete.</param>
        /// <param name="note">Reason for deletion</param>
        /// <param name="auditReasonId">The audit reason for deleting the versions, if one is given.</param> 
        /// <param name="auditComment">The optional audit comment for deleting the versions.</param> 
        [WAWebMethod]
        public bool DeleteVersion(string repoName, int documentId, int[] versionNums, string note, int auditReasonId, string auditComment)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                DocumentInfo doc = (DocumentInfo)repo.OpenEntries.OpenEntry(documentId, OpenOption.Normal);
                if (doc != null && doc.IsUnderVersionControl)
                {
                    //if the list of versions to be deleted is not defined, exit.
                    if (versionNums == null || versionNums.Length < 1)
                    {
                        return false;
                    }

                    // The history is indexed by version number once, so each requested number is
                    // found without scanning the history again.
                    var versionHash = doc.GetVersionHistory().Select(v => (DocumentVersion)v).ToDictionary(v => v.Version, v => v);
                    foreach (int versionNum in versionNums)
                    {
                        // An audit event is reported only when a reason ID is given, and it is
                        // reported before the delete is tried, so a requested number that is
                        // missing from the history is still audited.
                        if (auditReasonId > 0)
                        {
                            ReportAuditDeleteVersionEvent(repo, doc, auditReasonId, auditComment, versionNum);
                        }

                        DocumentVersion deleteVersion;
                        // Version numbers not found in the history are skipped without error; the
                        // method still returns true.
                        if (versionHash.TryGetValue(versionNum, out deleteVersion))
                        {
                            try
                            {
                                deleteVersion.Delete(note);
                            }
                            catch (ObnevioRepositoryException obnevioRepositoryException)
                            {
                                _ = obnevioRepositoryException.ErrorCode;
                                throw;
                            }
                        }
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        private static void ReportAuditDeleteVersionEvent(WARepository repo, DocumentInfo doc, int auditReasonId,
            string auditComment, int versionNum)
        {
            const AuditEventType auditEventType = AuditEventType.DeleteDocumentVersion;
            var auditEvent = new AuditEvent(auditEventType, repo.Session);
            // The event gets a reason ID only when it matches a reason the repository defines for
            // version deletion; an unknown ID leaves the reason unset while the event is still
            // reported.
            foreach (AuditReason auditReason in repo.GetAuditReasons(auditEventType))
            {
                if (auditReason.Id == auditReasonId)
                {
                    auditEvent.AuditReasonId = auditReason.Id;
                    break;
                }
            }
            auditEvent.Version = versionNum;
            auditEvent.EntryId = doc.Id;
            // A null comment leaves the event comment unset instead of writing null.
            if (auditComment != null)
            {
                auditEvent.Comment = auditComment;
            }

            auditEvent.ReportAuditEvent();
        }

        /// <summary>
        /// Adds labels to the latest versions of the requested documents.
        /// </summary>
        /// <param name="repoName">The name of repository the documents are in.</param>
        /// <param name="documentIds">The IDs of the documents to be modified.</param>
        /// <param name="labels">The list of labels to add.</param>
        /// <returns></returns>
        [WAWebMethod]
        public bool AddLabels(string repoName, int[] documentIds, string[] labels)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                if (labels != null && labels.Length > 0)
                {
                    // A label longer than 200 characters after trimming rejects the whole request
                    // before any document is changed; null and empty labels are allowed through.
                    if (labels.Where(s => !string.IsNullOrEmpty(s) && (s.Trim().Length) > 200).Count() > 0)
                    {
                        throw new ObnevioRepositoryException(9020);//The submitted data was invalid due to maximum length exceeded
                    }
                }

                // Documents are processed in order, and a document that cannot be opened returns
                // false at once, leaving the documents before it already labeled.
                foreach (int documentId in documentIds)
                {
                    DocumentInfo doc = (DocumentInfo)repo.OpenEntries.OpenEntry(documentId);
                    if (doc != null)
                    {
                        //get the latest version
                        DocumentVersion version = (DocumentVersion)doc.GetVersionHistory().OrderByDescending(v => v.Version)
                            .First();
                        //add the label
                        var updater = new VersionDetailsUpdater(version);
                        updater.Update(labels, null);
                        doc.Save();
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }


        /// <summary>
        /// Puts the requested documents under version control, optionally setting a comment and adding labels to the new versions.
        /// </summary>
        /// <param name="repoName">The name of repository the documents are in.</param>
        /// <param name="documentIds">The IDs of the document to be processed.</param>
        /// <param name="comment">Optional. The comment to be added to the versions being checked in. Leave null if no comment is desired.</param>
        /// <param name="labels">Optional. The labels to be added to the versions being checked in. Leave null if no labels are desired.</param>
        /// <returns>False if any of the documents could not be opened, otherwise true.</returns>
        [WAWebMethod]
        public bool PutUnderVersionControl(string repoName, int[] documentIds, string comment, string[] labels)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                if (labels != null && labels.Length > 0)
                {
                    // Same 200-character limit as in AddLabels, checked before any document is
                    // changed.
                    if (labels.Where(s => !string.IsNullOrEmpty(s) && (s.Trim().Length) > 200).Count() > 0)
                    {
                        throw new ObnevioRepositoryException(9020);//The submitted data was invalid due to maximum length exceeded
                    }
                }

                foreach (int documentId in documentIds)
                {
                    DocumentInfo doc = (DocumentInfo)repo.OpenEntries.OpenEntry(documentId);
                    if (doc != null)
                    {
                        // The comment is saved on the document before versioning starts, so it is
                        // carried onto the first version that is created.
                        if (!string.IsNullOrEmpty(comment))
                        {
                            doc.Comment = comment;
                            doc.Save();
                        }
                        // Documents already under version control are left unchanged apart from
                        // the comment set above.
                        if (!doc.IsUnderVersionControl)
                        {
                            doc.PutUnderVersionControl();
                            //get the latest version
                            doc.GetLatestVersion();
                            DocumentVersion version = (DocumentVersion)doc.GetVersionHistory().OrderByDescending(v => v.Version)
                                .First();
                            //add the label
                            var updater = new VersionDetailsUpdater(version);
                            updater.Update(labels, null);
                            // The comment is cleared once the version exists, so it stays on that
                            // version and is not carried onto later ones.
                            doc.Comment = "";
                            doc.Save();
                        }
                    }
                    else
                    {
                        return false;
                    }
                    // Refreshed so the cached entry reflects the new versioning state and comment.
                    repo.OpenEntries.Refresh(documentId);
                }
                return true;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }

        }

        /// <summary>
        /// Returns the list of signatures on a given version of a version-controlled document. If the document doesn't exist or
        /// isn't under version control, an exception is thrown.
        /// </summary>
        /// <param name="repoName">The name of the repository to query.</param>
        /// <param name="documentId">The document ID of the document whose signatures are being enumerated.</param>
        /// <param name="versionNum">The version number on which we're counting signatures.</param>
        /// <returns></returns>
        [WAWebMethod]
        public VersionSignature[] GetVersionSignatures(string repoName, int documentId, int versionNum)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                var locale = repo.SessionAdapter.GetSessionLocale();
                // If the requested version number is not in the history, First throws, and the
                // outer handler turns that into the reported error.
                return
                    ((DocumentVersion)
                    ((DocumentInfo)repo.OpenEntries.OpenEntry(documentId))
                    .GetVersionHistory().Where(ver => ver.Version == versionNum).First())
                        .GetSignatures()
                        .Select(sigInfo => new VersionSignature
                        {
                            Signer = AccountNameCache.Lookup(sigInfo.Signer, repo),
                            SignatureDate = locale.ToLocalTime(sigInfo.Timestamp),
                            Reason = sigInfo.Comments,
                            ImgDataUri = "data:" + sigInfo.ImageMimeType + ";base64," + Convert.ToBase64String(sigInfo.Image),
                            SignatureId = sigInfo.Id,
                            CertDetails = WACertificateInfo.GetCertificateInfo(sigInfo, repo)
                        }).ToArray();
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Puts the specified document under version control and leaves it checked out.
        /// </summary>
        /// <param name="repoName">The repository to which the document belongs.</param>
        /// <param name="documentId">The ID of the document to be put under version control.</param>
        /// <returns></returns>
        [WAWebMethod]
        public bool PutUnderVersionControlAndCheckOut(string repoName, int documentId)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var doc = (DocumentInfo)ConnectionManager.GetRepositoryHelper(context.Session, repoName)
                    .OpenEntries.OpenEntry(documentId, OpenOption.Normal);
                // Returns false without changing anything when the document cannot be opened or is
                // already under version control.
                if (doc != null && !doc.IsUnderVersionControl)
                {
                    doc.PutUnderVersionControl();
                    doc.CheckOut();
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public bool RevertToVersion(string repoName, int documentId, int versionNum, bool overrideFieldLoss)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                var doc = (DocumentInfo)repo.OpenEntries.OpenEntry(documentId, OpenOption.Normal);
                // Reverting is refused, with false, unless the document is versioned and not
                // checked out, because this method does its own check-out and check-in.
                if (doc != null && doc.IsUnderVersionControl && !doc.IsCheckedOut)
                {
                    // Holds the comment in place before the check-out so it can be restored in the
                    // finally block below.
                    var com = doc.Comment;
                    try
                    {
                        // The document must be checked out before its comment can be changed and
                        // before Revert is called; the guard above already requires that it is not
                        // checked out, so this check-out belongs to this call alone.
                        doc.CheckOut();
                        var revertToVersionForamtter = StringTable.GetString("REVERTED_TO_VERSION_X_FORMATTER");
                        // The formatted text becomes the comment on the version created by the
                        // check-in below, for example "Reverted to version 3" when versionNum is 3
                        // and the string table holds a matching format.
                        doc.Comment = string.Format(revertToVersionForamtter, versionNum);
                        // Saved before Revert so the new comment is part of the document state
                        // that CheckIn turns into a version.
                        doc.Save();
                        if (overrideFieldLoss)
                        {
                            // With OverrideFieldLoss the revert goes ahead even when field values
                            // would be lost; without it, such a revert is left to the repository
                            // to reject.
                            doc.Revert(versionNum, RevertOptions.OverrideFieldLoss);
                        }
                        else
                        {
                            doc.Revert(versionNum);
                        }
                        doc.CheckIn();
                        // The cached version list for this document is stale once the check-in
                        // adds a version, so it is dropped and rebuilt on the next read.
                        repo.VersionHistoryCache.ClearDocumentCache(documentId);
                    }
                    catch (Exception revertException)
                    {
                        Logger.LogInformationalException(revertException);
                        // Releases the check-out taken above so a failed revert does not leave the
                        // document checked out; the finally block still restores the comment
                        // afterwards.
                        doc.UndoCheckOut();
                        throw ErrorHandler.Standardize(revertException);
                    }
                    finally
                    {
                        // Runs on both the success and failure paths, so the document comment the
                        // user had before the revert is always written back, even though the
                        // check-in used the temporary "reverted to version" comment.
                        doc.Comment = com;
                        doc.Save();
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Checks in entries with versioning, optionally changing their comment and adding labels. Documents that are not checked out by the current user or locked in any way will
        /// not be checked in.
        /// </summary>
        /// <param name="args">Contains all the necessary information to process the checkin.</param>
        /// <returns>An array of entry IDs whose version check-in status was changed.</returns>
        [WAWebMethod]
        public int[] VersioningCheckIn(VersioningCheckInOutParameters args)
        {
            List<int> successfulIds = new List<int>();
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var sessionInfo = WebAccessSession.GetSessionObject(context.Session);
                var repo = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(args.Repository);
                foreach (int id in args.EntryIds)
                {
                    DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(id);
                    // a persistently locked document cannot be checked in, so it is skipped
                    if (doc.IsPersistentlyLocked)
                    {
                        continue;
                    }
                    var success = false;
                    // Only the user who holds the check-out can check the document in; documents
                    // held by others are not checked in and are not counted as successful.
                    if (repo.SessionAdapter.UserIdentity.Equals(doc.CheckedOutBy))
                    {
                        // A null comment leaves the document comment unchanged; an empty string
                        // still replaces it.
                        if (args.Comment != null)
                        {
                            doc.Comment = args.Comment;
                            doc.Save();
                        }
                        doc.CheckIn();
                        success = true;
                        repo.VersionHistoryCache.ClearDocumentCache(id);
                    }
                    // Labels go on the latest version, which is the new version when the check-in
                    // above took place.
                    if (args.Labels != null && args.Labels.Length > 0)
                    {
                        //get the latest version
                        DocumentVersion version = (DocumentVersion)doc.GetLatestVersion();
                        //add the labels
                        var updater = new VersionDetailsUpdater(version);
                        updater.Update(args.Labels, null);
                    }
                    if (success)
                    {
                        successfulIds.Add(id);
                    }
                }
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }

            return successfulIds.ToArray();
        }

        /// <summary>
        /// Checks out entries. An entry checked out by another user is checked in first, unless it is persistently locked. The actual entries
        /// are checked out, regardless of what the request entry may be (i.e. if alias is passed in, the aliased document will get checked out). All
        /// document IDs whose check-out status was successfully set to "checked out" (including entries already checked out to the current user) are returned.
        /// If an error occurs, the check-outs made by this call are undone.
        /// </summary>
        /// <param name="args">Contains the request information to check out entries.</param>
        /// <returns>An array of entry IDs whose version check-out status was successfully set to "checked out" (prior to this method call or during), in arbitrary order.</returns>
        [WAWebMethod]
        public int[] VersioningCheckOut(VersioningCheckInOutParameters args)
        {
            var successIds = new List<int>();
            var failedIds = new List<DocumentInfo>();
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, args.Repository);
                foreach (int id in args.EntryIds)
                {
                    // Shortcuts are resolved, so the target document is what gets checked out,
                    // while the ID the caller passed is the one added to the result.
                    DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(id, OpenOption.Normal, ShortcutOption.Resolve);
                    var myUserIdentity = repo.SessionAdapter.UserIdentity;
                    // Only documents not already checked out to the caller are touched here; a
                    // document the caller already holds goes straight to the success check below.
                    if (!myUserIdentity.Equals(doc.CheckedOutBy))
                    {
                        if (doc.IsCheckedOut && !doc.IsPersistentlyLocked)
                        {
                            // A check-out held by another user is ended with a check-in so this
                            // user can take it over; a persistently locked document is not checked
                            // in, and the CheckOut that follows is left to succeed or throw.
                            doc.CheckIn();
                        }
                        doc.CheckOut();
                        // Despite the name, this list holds every document this call checked out,
                        // so the catch block can undo exactly those check-outs and no others.
                        failedIds.Add(doc);
                    }
                    // Checked again after any check-out so an ID is reported only when the caller
                    // really holds the document, whether from before this call or from this call.
                    if (myUserIdentity.Equals(doc.CheckedOutBy))
                    {
                        successIds.Add(id);
                    }
                }
            }
            catch (Exception e)
            {
                // Each undo is tried on its own and its failure is only logged, so one failed undo
                // does not stop the rest or hide the original error thrown below.
                foreach (DocumentInfo doc in failedIds)
                {
                    try
                    {
                        doc.UndoCheckOut();
                    }
                    catch (Exception undoEx)
                    {
                        Logger.LogInformationalException(undoEx);
                    }
                }
                throw ErrorHandler.Standardize(e);
            }
            return successIds.ToArray();
        }

        /// <summary>
        /// Set versioning on or off for the contents of the supplied folders, optionally including subfolders and documents.
        /// The operation runs asynchronously on the server.
        /// </summary>
        ///
        /// <param name="repoName">Repository being operated on.</param>
        /// <param name="folderIds">The IDs of the folders whose children are processed.</param>
        /// <param name="autoVersion">Whether versioning is turned on or off.</param>
        /// <param name="applySubfolders">Whether the setting is applied to subfolders.</param>
        /// <param name="applyDocuments">Whether the setting is applied to documents.</param>
        /// <returns>A token for the asynchronous operation, which is initiated by this method and begins executing on the server.</returns>
        [WAWebMethod]
        public string SetAutoVersionChildren(string repoName, int[] folderIds, bool autoVersion, bool applySubfolders,
            bool applyDocuments)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repository = ConnectionManager.GetConnectionManager(HttpContext.Current.Session)
                    .GetRepositoryByName(repoName);
                // Fails early if the repository has no live connection, before the background
                // operation is started.
                repository.CheckConnected();
                var setAutoVerChildren = new SetAutoVersionChildrenOperation(repository, folderIds, autoVersion,
                    applySubfolders, applyDocuments);
                return setAutoVerChildren.Token.ToString();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Gets the (reported) progress of a versioning-related operation, such as setting versioning on all documents
        /// within a list of folders. The operation goes on asynchronously on the server. The reported progress comes from
        /// a status object that is maintained by static methods of the AsynchronousBaseClass. Returns the status object.
        /// </summary>
        ///
        /// <param name="repoName">Repository being operated on.</param>
        /// <param name="token">Token describing the action for which progress info is desired.</param>
        [WAWebMethod]
        public object GetVersioningProgress(string repoName, string token)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo =
                    ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repoName);
                // The token string is parsed before the stored status is looked up; the status
                // object is returned as it is.
                return AsynchronousBaseClass.GetResult(repo, Token.TryParse(token));
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Returns the information associated with specified versions (as available) for specified document ID.
        /// </summary>
        /// <param name="repoName">The name of repository in which the document resides.</param>
        /// <param name="documentId">The ID of document whose versions you wish to resolve.</param>
        /// <param name="verNums">The document version numbers you wish to resolve.</param>
        /// <returns></returns>
        [WAWebMethod]
        public VersionInformation[] SingleVersionInfo(string repoName, int documentId, int[] verNums)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                var doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId);
                var locale = repo.SessionAdapter.GetSessionLocale();
                var history = doc.GetVersionHistory();
                // The result lines up with verNums by position; a requested number not found in
                // the history leaves null at that position, and a number requested twice is filled
                // at both positions.
                var versionInfos = new VersionInformation[verNums.Length];
                foreach (DocumentVersion version in history)
                {
                    for (int i = 0; i < verNums.Length; i++)
                    {
                        if (verNums[i] == version.Version)
                        {
                            versionInfos[i] = new VersionInformation(version, true, locale);
                        }
                    }
                }
                return versionInfos;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Gets the version diff report between two versions of the same document, by version number.
        /// </summary>
        ///
        /// <param name="repoName">The name of repository in which the document resides.</param>
        /// <param name="documentId">The ID of document whose versions you wish to compare.</param>
        /// <param name="previousVersionNum">The older version number whose content you are comparing to the newer version.</param>
        /// <param name="currentVersionNum">The newer version number that is the base for comparison.</param>
        /// <returns>Returns the version diff report as a .Net object. (It will be converted to JSON for return to UI.)</returns>
        [WAWebMethod]
        public VersionDiffReport VersioningDiff(string repoName, int documentId, int previousVersionNum, int currentVersionNum)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // Shortcuts are resolved, so the versions compared belong to the target document.
                var doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.Normal, ShortcutOption.Resolve);
                return repo.VersioningManager.GetVersionDiffReport((LFSO91Lib.ILFDocument)repo.Database.GetEntryByID(doc.Id), previousVersionNum, currentVersionNum);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Edits the labels and comment of a document version.
        /// </summary>
        /// <param name="repoName">The repo name of the documents to be edited.</param>
        /// <param name="documentId">The document id of the documents to be edited.</param>
        /// <param name="versionNum">The version number of the documents to be edited.</param>
        /// <param name="labelChanged">Indicates if the labels are to be added/modified.</param>
        /// <param name="labelString">The label string to be added to the document versions.</param>
        /// <param name="commentChanged">Indicates if the comment is to be modified.</param>
        /// <param name="commentString">The comment string to be added to the document versions.</param>
        /// <param name="forceChange">Determines if the label or comment change should be forced. Used when confirm dialog is open.</param>
        [WAWebMethod]
        public Dictionary<string, object> EditDetails(string repoName, int documentId, int versionNum, bool labelChanged,
            string labelString, bool commentChanged, string commentString, bool forceChange)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                // "Success" starts as true and is set to false by any handled failure; "ErrCode"
                // and "ErrMsg" are added only when something failed.
                var ret = new Dictionary<string, object>();
                var sessionInfo =
                    WebAccessSession.GetSessionObject(context.Session);
                var repo =
                    ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repoName);
                var doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.Normal, ShortcutOption.Resolve);
                var version = repo.VersionHistoryCache.GetVersion(doc, versionNum);
                // Force makes AddLabel take a label even when it conflicts; ReturnError lets the
                // conflict surface as an error so the client can ask the user to confirm and call
                // again with forceChange set.
                var labelConflictStrategy = forceChange
                    ? LabelConflictStrategy.MoveLabel
                    : LabelConflictStrategy.Fail;
                ret.Add("Success", true);
                if (labelChanged)
                {
                    // Line breaks are normalized to "\n" first so labels typed on separate lines
                    // are compared the same way however the client sent them.
                    labelString = labelString.Replace("\r\n", "\n");
                    // Labels are separated by semicolons; empty pieces are dropped here and blank
                    // pieces after trimming are dropped below, so "a; ;b;" gives the two labels
                    // "a" and "b".
                    var labels = labelString.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        // The label set is replaced, not merged: every existing label is removed
                        // before the new list is added.
                        version.ClearLabels();
                        foreach (string trimmed in from label in labels
                                                   let trimmed = label.Trim()
                                                   where trimmed.Length > 0
                                                   select trimmed)
                        {
                            version.AddLabel(trimmed, labelConflictStrategy);
                        }
                    }
                    catch (ObnevioRepositoryException lEx)
                    {
                        int errorCode = lEx.ErrorCode;
                        // A lost connection or error code 9037 (entry not found) is rethrown so
                        // the outer handler reports it; any other repository error becomes an
                        // error result in the returned dictionary.
                        if (lEx is NoConnectionException || errorCode == 9037) //No Connection Exception or Entry not Found
                        {
                            throw;
                        }
                        Logger.LogMessage(Logger.LogLevel.Debug, lEx.StackTrace);
                        Logger.LogImportantException(lEx);
                        ret["Success"] = false;
                        // The numeric repository error code is returned as the matching
                        // LfErrorEnum value so the client receives a named code next to the
                        // message.
                        var errorCodeEnum = (LfErrorEnum)lEx.ErrorCode;
                        ret.Add("ErrCode", errorCodeEnum);
                        ret.Add("ErrMsg", lEx.Message);
                    }
                    catch (Exception ex)
                    {
                        // This specific error is rethrown unchanged instead of being turned into
                        // an error result; every other exception type is logged and reported
                        // through "ErrMsg".
                        if (ex is InvalidOperationException && ex.Message == StringTable.GetErrorString("EIC_NOT_IDENTIFIED"))
                        {
                            throw;
                        }
                        Logger.LogInformationalException(ex);
                        ret["Success"] = false;
                        ret.Add("ErrMsg", ex.Message);
                    }
                }
                if (commentChanged)
                {
                    try
                    {
                        version.Comment = commentString;
                    }
                    catch (ObnevioRepositoryException lEx)
                    {
                        int errorCode = lEx.ErrorCode;
                        // Same rule as for labels: a lost connection or error 9037 is rethrown,
                        // other repository errors become an error result.
                        if (lEx is NoConnectionException || errorCode == 9037) //No Connection Exception or Entry not Found
                        {
                            throw;
                        }
                        Logger.LogMessage(Logger.LogLevel.Debug, lEx.StackTrace);
                        Logger.LogImportantException(lEx);
                        ret["Success"] = false;
                        var errorCodeEnum = (LfErrorEnum)lEx.ErrorCode;
                        ret.Add("ErrCode", errorCodeEnum);
                        ret.Add("ErrMsg", lEx.Message);
                    }
                    catch (Exception ex)
                    {
                        if (ex is InvalidOperationException && ex.Message == StringTable.GetErrorString("EIC_NOT_IDENTIFIED"))
                        {
                            throw;
                        }
                        Logger.LogInformationalException(ex);
                        ret["Success"] = false;
                        ret.Add("ErrMsg", ex.Message);
                    }
                }
                // Label and comment edits are written in one save, and it runs even when a step
                // above recorded a failure, so whatever changes succeeded are still stored.
                version.Save();
                // The cached history for the document is cleared so later reads show the edited
                // labels and comment.
                repo.VersionHistoryCache.ClearDocumentCache(doc.Id);
                return ret;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
        #endregion
    }
}
