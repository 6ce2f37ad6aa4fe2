/*
 * Runs clipboard pastes for one session between repository entries, document pages and versions,
 * keeping one source selection and one paste target per repository name. A caller stores the
 * selection with SetClipboard and the target with SetClipboardTarget, which also resets progress.
 * GetClipboardPromptMessageObject then builds the confirmation or error text, and
 * StartClipboardOperation runs ExecuteClipboardCommand on a new thread. That worker picks a
 * routine from the source and target types and the two commands. The routines report through
 * m_state, m_percent and m_errorMsg, which GetClipboardStatus and CancelClipboardOperation read
 * from request threads; cancelling only sets m_state to ABORTED, and the loops poll it between
 * items.
 */
using System;
using System.Collections;
using System.Threading;
using System.Web.SessionState;
using System.Collections.Generic;
using System.Text;

using LFSO91Lib;

using Obnevio.WebAccess.Common.Util;

using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    public partial class ClipboardManager : IDisposable
    {
        /// <summary>
        /// Source selections keyed by repository name; ClearClipboard stores null instead of
        /// removing the key, so a present key can still hold null.
        /// </summary>
        private IDictionary<string, ClipboardContents> _clipboardContents;
        /// <summary>
        /// Paste targets keyed by repository name; nothing here removes them, and the status
        /// methods index this dictionary directly, so a repository with no stored target throws
        /// KeyNotFoundException there.
        /// </summary>
        private IDictionary<string, ClipboardTarget> _clipboardTarget;
        /// <summary>
        /// The latest worker thread; each StartClipboardOperation replaces it.
        /// </summary>
        private Thread m_thread;
        /// <summary>
        /// Error text for the last operation, built with "\n" separators that the status methods
        /// turn into HTML line breaks.
        /// </summary>
        private string m_errorMsg;
        /// <summary>
        /// Shared progress state: written by the worker routines, read by status calls, and set to
        /// ABORTED by CancelClipboardOperation to stop the loops.
        /// </summary>
        private ClipboardState m_state;
        /// <summary>
        /// Progress from 0 to 100, updated by each routine with its own formula.
        /// </summary>
        private int m_percent;
        private WebAccessSession m_WASession;
        /// <summary>
        /// The contents most recently removed by ClearClipboard, so a status poll after a cut can
        /// still report what was pasted; reset at the start of every run.
        /// </summary>
        private ClipboardContents lastClipboardContents = null;

        /// <summary>
        /// Returns the stored session, or asks WebAccessSession for the current one when none is
        /// stored.
        /// </summary>
        private WebAccessSession WASession
        {
            get
            {
                if (m_WASession != null)
                    return m_WASession;
                else
                    return WebAccessSession.GetSessionObject();
            }
        }

        /// <summary>
        /// Starts with empty per-repository maps and NOT_STARTED, and binds to the given session
        /// or, when none is passed, to the current one.
        /// </summary>
        public ClipboardManager(WebAccessSession session)
        {
            _clipboardContents = new Dictionary<string, ClipboardContents>();
            _clipboardTarget = new Dictionary<string, ClipboardTarget>();
            m_state = ClipboardState.NOT_STARTED;

            if (session != null)
            {
                m_WASession = session;
            }
            else
            {
                m_WASession = WebAccessSession.GetSessionObject();
            }
        }

        /// <summary>
        /// Worker-thread entry point; o is the three-element ArrayList built by
        /// StartClipboardOperation: repository name, command parameters, then the HTTP session.
        /// </summary>
        private void ExecuteClipboardCommand(object o)
        {
            // Progress is reset before any check, so a status poll right after start reports
            // IN_PROGRESS with 0 percent and no error.
            m_state = ClipboardState.IN_PROGRESS;
            m_errorMsg = string.Empty;
            m_percent = 0;
            lastClipboardContents = null;

            ArrayList cmdParamsList = (ArrayList)o;
            //Get all of the command parameters from the cmd parameters object.
            string repository = (string)cmdParamsList[0];
            // The parameters must be a Dictionary<string, object>; any other type gives null here.
            Dictionary<string, object> cmdParams = cmdParamsList[1] as Dictionary<string, object>;
            HttpSessionState Session = (HttpSessionState)cmdParamsList[2];
   

            // Only when no session is stored does the worker resolve one from the passed
            // HttpSessionState, because it runs off the request thread.
            if (m_WASession == null)
            {
                m_WASession = WebAccessSession.GetSessionObject(Session);                
            }
            LFDatabase lfDatabase = WASession.ConnectionManager.GetRepositoryByName(repository);
            // Read below for CopyACLs, which decides whether copies get the extra 0x10 flag.
            UserSettings.UserSettings userSettings = WASession.ConnectionManager.GetUserSettings(lfDatabase, WASession);

            ClipboardContents cbContents = GetClipboard(repository);
            ClipboardTarget cbTarget = GetClipboardTarget(repository);

            // Without a target there is no index; GetTargetIndex reads target.type only when there
            // is no "tgtPage" parameter.
            int tgtPage = cbTarget != null ? GetTargetIndex(cmdParams, cbTarget) : 0;

            //If there is nothing in the clipboard then bail.
            if (cbContents == null || cbTarget == null)
            {
                //Something weird happened.  No need to do anything, but bail.
                m_state = ClipboardState.FINISHED;
                return;
            }

            ClipboardItemType sourceType = cbContents.type;
            ClipboardItemType targetType = cbTarget.type;

            // The same three source/target pairs are refused by GetClipboardPromptMessageObject;
            // here they end the run as FAILED with a localized message.
            if ((sourceType == ClipboardItemType.ANNOTATIONS && targetType == ClipboardItemType.REPOSITORY) ||
                (sourceType == ClipboardItemType.REPOSITORY && targetType == ClipboardItemType.ANNOTATIONS) ||
                (sourceType == ClipboardItemType.PAGES && targetType == ClipboardItemType.ANNOTATIONS))
            {
                m_errorMsg = Resources.StringTable.GetString("INVALID_CLIPBOARD_COMBINATIONS");
                m_state = ClipboardState.FAILED;
                return;
            }

            try
            {
                // Entries pasted onto an entry: the target is opened following shortcuts, and its
                // type selects the routine.
                if (sourceType == ClipboardItemType.REPOSITORY && targetType == ClipboardItemType.REPOSITORY)
                {
                    //grab list of source ids...
                    int[] srcIds = new int[cbContents.items.Length];
                    for (int i = 0; i < cbContents.items.Length; i++)
                    {
                        // Every item must be an EntryClipboardEntry; another subclass gives null,
                        // and the resulting exception is caught below, ending the run as FAILED.
                        srcIds[i] = ((cbContents.items[i] as EntryClipboardEntry).EntryId);
                    }

                    int tgtFolId = ((cbTarget.item as EntryClipboardEntry).EntryId);
                    ILFEntry tempEntry = WASession.OpenEntries.OpenEntry(repository, tgtFolId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                    Entry_Type eType = tempEntry.EntryType;

                    switch (eType)
                    {
                        // Entries pasted onto a document become pages of it, and only the PASTE
                        // command acts.
                        case Entry_Type.ETT_DOCUMENT:
                            {
                                // A cut source moves the documents' pages instead of copying them.
                                bool bIsCut = (cbContents.command == ClipboardCommand.CUT);
                                if (cbTarget.command == ClipboardCommand.PASTE)
                                {
                                    //Call the move/copy routines
                                    CopyDocsToPageEx(repository, srcIds, tempEntry as ILFDocument, tgtPage, bIsCut);

                                    // After a cut the clipboard is emptied so the moved items
                                    // cannot be pasted a second time.
                                    if (cbContents.command == ClipboardCommand.CUT)
                                    {
                                        //Clear the clipboard
                                        ClearClipboard(repository);
                                    }
                                }
                            }
                            break;

                        // A shortcut target does nothing, and the run still ends FINISHED at 100
                        // percent.
                        case Entry_Type.ETT_SHORTCUT:
                            break;

                        // Folder-like targets accept four command pairs; any other pair does
                        // nothing and still ends FINISHED.
                        case Entry_Type.ETT_FOLDER:
                        case Entry_Type.ETT_ALB:
                            if (cbContents.command == ClipboardCommand.CUT && cbTarget.command == ClipboardCommand.PASTE)
                            {
                                MoveEntriesEx(repository, srcIds, tempEntry as LFFolder);

                                //Clear the clipboard
                                ClearClipboard(repository);

                                //refresh the browser cache
                                for (int i = 0; i < srcIds.Length; ++i)
                                {
                                    // Drops the cached listing of each moved entry so the next
                                    // listing reads fresh data.
                                    WASession.RemoveGenericEntryListing(repository, srcIds[i]);
                                }
                            }
                            else if (cbContents.command == ClipboardCommand.COPY && cbTarget.command == ClipboardCommand.PASTE)
                            {
                                // The flag value starts at 8 and the CopyACLs setting adds 0x10,
                                // giving 24 when it is on.
                                int flags = 8;
                                if (userSettings.CopyACLs)
                                    flags |= 0x10;

                                CopyEntriesEx(repository, srcIds, tgtFolId, flags);
                            }
                            else if (cbContents.command == ClipboardCommand.COPY && cbTarget.command == ClipboardCommand.PASTE_SHORTCUT)
                            {
                                CreateShortcutOfEntriesEx(repository, srcIds, tgtFolId);
                            }
                            else if (cbContents.command == ClipboardCommand.COPY && cbTarget.command == ClipboardCommand.PASTE_FOLDERS_ONLY)
                            {
                                // Same as a plain copy plus 32, so the value is 40, or 56 with
                                // CopyACLs.
                                int flags = 32 + 8;
                                if (userSettings.CopyACLs)
                                    flags |= 0x10;

                                CopyEntriesEx(repository, srcIds, tgtFolId, flags);
                            }
                            break;
                    }//End switch
                }
                else if (sourceType == ClipboardItemType.PAGES && targetType == ClipboardItemType.REPOSITORY)
                {
                    // Pages pasted onto an entry: the target's real name is written back into the
                    // clipboard target record.
                    EntryClipboardEntry tgtFolder = (EntryClipboardEntry)cbTarget.item;
                    ILFEntry tgtEntry = WASession.OpenEntries.OpenEntry(repository, tgtFolder.EntryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                    tgtFolder.name = tgtEntry.Name;

                    int[] markedPages = new int[cbContents.items.Length];
                    for (int i = 0; i < cbContents.items.Length; i++)
                    {
                        // Each pageid is used as a page index when the routines mark pages.
                        markedPages[i] = ((cbContents.items[i] as PageClipboardEntry).pageid);
                    }

                    // The version and document id come from the first item only, so all marked
                    // pages are taken from that one document and version.
                    PageClipboardEntry pageEntry = cbContents.items[0] as PageClipboardEntry;
                    int srcVersion = pageEntry.version;
                    int srcDocid = pageEntry.EntryId;
                    // The source is read without following shortcuts; a shortcut is then replaced
                    // by the id it references, so pages come from the real document.
                    ILFEntry srcEntry = WASession.OpenEntries.GetEntry(repository, srcDocid, OpenOption.UseCached, ShortcutOption.ReturnShortcut);

                    if (srcEntry.EntryType == Entry_Type.ETT_SHORTCUT)
                    {
                        srcDocid = ((srcEntry as ILFShortcut)as LFShortcut).EntryReferenced.ID;
                    }

                    // bCopy holds true when the source was cut; in that case the folder branch
                    // deletes the pages from the source and the document branch moves them.
                    bool bCopy = (cbContents.command == ClipboardCommand.CUT);

                    switch (tgtEntry.EntryType)
                    {
                        // A folder target gets a new document that holds the marked pages.
                        case Entry_Type.ETT_FOLDER:
                            {
                                //copy pages to new doc.
                                Obnevio.WebAccess.Common.UserSettings.UserSettings docUserSettings = WASession.ConnectionManager.GetUserSettings(lfDatabase, WASession);
                                string defaultName = Resources.StringTable.GetString("NEW_DOCUMENT");
                                // An AutonameThumbs value of "No" disables the template; otherwise
                                // AutonameDefDocName is expanded, and an empty expansion keeps the
                                // localized NEW_DOCUMENT name.
                                string autonameTemplate = (string.Equals(docUserSettings["[SETTINGS]AutonameThumbs"], "No") ? null : docUserSettings["[SETTINGS]AutonameDefDocName"]);
                                if (!string.IsNullOrEmpty(autonameTemplate))
                                {
                                    string replacement = new TokenReplacer(lfDatabase, WASession).ReplaceTokens(autonameTemplate);
                                    if (!string.IsNullOrEmpty(replacement))
                                    {
                                        defaultName = replacement;
                                    }
                                }
                                // The path is joined with a backslash; CreateNewDocFromPages
                                // splits it back into folder and document name.
                                string newdoc = tgtEntry.FullPath + "\\" + defaultName;

                                CreateNewDocFromPages(repository, srcDocid, srcVersion, markedPages, newdoc, bCopy);
                            }
                            break;
                        // A document target receives the pages at tgtPage, copied or moved
                        // depending on bCopy.
                        case Entry_Type.ETT_DOCUMENT:
                            {
                                if (!bCopy)
                                {
                                    CopyPages(repository, srcDocid, srcVersion, markedPages, tgtEntry.ID, tgtPage);
                                }
                                else
                                {
                                    MovePagesEx(repository, srcDocid, markedPages, tgtEntry.ID, tgtPage);
                                }

                                // A paste into a different document keeps the clipboard, so the
                                // same pages can be pasted again.
                                if (srcDocid == tgtEntry.ID) //As soon as the source doc is changed, clear the clipboard
                                    ClearClipboard(repository);
                            }
                            break;
                    }//End Switch
                }
                else if (sourceType == ClipboardItemType.REPOSITORY && targetType == ClipboardItemType.PAGES)
                {
                    // Documents pasted onto a page position are inserted as pages through
                    // CopyDocsToPageEx.
                    int[] srcIds = new int[cbContents.items.Length];
                    for (int i = 0; i < cbContents.items.Length; i++)
                    {
                        srcIds[i] = ((cbContents.items[i] as EntryClipboardEntry).EntryId);
                    }

                    PageClipboardEntry tgtBookmark = (PageClipboardEntry)cbTarget.item;
                    // The direct cast makes a non-document target throw, which the catch below
                    // turns into FAILED.
                    LFDocument tgtDoc = (LFDocument)WASession.OpenEntries.OpenEntry(repository, tgtBookmark.EntryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);

                    bool cut = (cbContents.command == ClipboardCommand.CUT);
                    if (cbTarget.command == ClipboardCommand.PASTE)
                    {
                        CopyDocsToPageEx(repository, srcIds, tgtDoc, tgtPage, cut);
                    }
                }
                else if (sourceType == ClipboardItemType.PAGES && targetType == ClipboardItemType.PAGES)
                {
                    // Pages pasted onto a page position: source document and version again come
                    // from the first item.
                    PageClipboardEntry srcBookmark = (PageClipboardEntry)cbContents.items[0];
                    int version = srcBookmark.version;
                    int srcid = srcBookmark.EntryId;

                    ILFEntry srcEntry = WASession.OpenEntries.GetEntry(repository, srcid, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                    if (srcEntry.EntryType == Entry_Type.ETT_SHORTCUT)
                    {
                        srcid = ((srcEntry as ILFShortcut)as LFShortcut).EntryReferenced.ID;
                    }

                    int[] markedPages = new int[cbContents.items.Length];
                    for (int i = 0; i < cbContents.items.Length; i++)
                    {
                        markedPages[i] = ((cbContents.items[i] as PageClipboardEntry).pageid);
                    }

                    int tgtid = (cbTarget.item as PageClipboardEntry).EntryId;

                    // CUT with PASTE moves and COPY with PASTE copies; any other pair does nothing
                    // but may still clear the clipboard below.
                    if ((cbContents.command == ClipboardCommand.CUT && cbTarget.command == ClipboardCommand.PASTE))
                    {
                        MovePagesEx(repository, srcid, markedPages, tgtid, tgtPage);
                    }
                    else if (cbContents.command == ClipboardCommand.COPY && cbTarget.command == ClipboardCommand.PASTE)
                    {
                        CopyPages(repository, srcid, version, markedPages, tgtid, tgtPage);
                    }

                    if (srcid == tgtid)
                        ClearClipboard(repository);
                }
                else if (sourceType == ClipboardItemType.VERSIONS)
                {
                    // The start index is stored on the target record, and CopyVersionsToDoc
                    // advances it, so the versions of several source entries land one after
                    // another.
                    cbTarget.item.targetPageIndex = tgtPage;

                    foreach (EntryClipboardEntry srcEntry in cbContents.items)
                    {
                        CopyVersions(repository, srcEntry, cbTarget.item);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception in a branch ends the whole run as FAILED with the standardized
                // message; m_percent keeps whatever value it had reached.
                e = ErrorHandler.Standardize(e);
                m_errorMsg = e.Message;
                m_state = ClipboardState.FAILED;
                return;
            }

            // Also reached when no branch matched, for example ANNOTATIONS onto ANNOTATIONS, so
            // such pairs report FINISHED at 100.
            m_state = ClipboardState.FINISHED;
            m_percent = 100;
        }

        /// <summary>
        /// Wraps the collected undo entries into one undo event for the repository.
        /// </summary>
        private void PushUndoEvent(string repository, UndoCommand command, List<UndoEntry> undoentries, UndoItemType type)
        {
            WASession.UndoManager.PushUndoEvent(repository, new UndoContents(command, undoentries.ToArray(), type));
        }

        /// <summary>
        /// Builds m_errorMsg only when failedCount is above zero, and reads the command from the
        /// stored clipboard, so it must run before that clipboard is cleared.
        /// </summary>
        private void GenerateMessage(string repository, int failedCount, List<string> errorMessages, string entryName)
        {
            ClipboardContents cbContents = GetClipboard(repository);
            ClipboardCommand command = cbContents.command;
            if (failedCount > 0)
            {
                // One failure names the entry and several give a count; for example COPY with 3
                // failures formats COPY_ERROR_FORMATTER with 3, and entryName is the last display
                // name the loop read.
                if (command == ClipboardCommand.COPY)
                {
                    if (failedCount == 1)
                    {
                        m_errorMsg = string.Format(Resources.StringTable.GetString("COPY_ERROR_FORMATTER_SINGLE"), entryName);
                    }
                    else
                    {
                        m_errorMsg = string.Format(Resources.StringTable.GetString("COPY_ERROR_FORMATTER"), failedCount);
                    }
                }
                else if (command == ClipboardCommand.CUT)
                {
                    if (failedCount == 1)
                    {
                        m_errorMsg = string.Format(Resources.StringTable.GetString("CUT_ERROR_FORMATTER_SINGLE"), entryName);
                    }
                    else
                    {
                        m_errorMsg = string.Format(Resources.StringTable.GetString("CUT_ERROR_FORMATTER"), failedCount);
                    }
                }
                else
                {
                    m_errorMsg = string.Format(Resources.StringTable.GetString("OPERATION_FAILED"));
                }
                // Appends the distinct messages after a blank line, skipping any text already
                // present; ["A","A","B"] adds "\n\nA\nB".
                if (errorMessages.Count > 0)
                {
                    m_errorMsg += "\n";
                    for (int i = 0; i < errorMessages.Count; i++)
                    {
                        if (m_errorMsg.IndexOf(errorMessages[i]) < 0)
                        {
                            m_errorMsg += "\n" + errorMessages[i];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Records any undo entries passed in and marks the run FINISHED rather than ABORTED, so a
        /// cancelled run reports the same state as a completed one.
        /// </summary>
        private void AbortOperation(string repository, UndoCommand command, List<UndoEntry> undoentries, UndoItemType type, int failedCount)
        {
            if (undoentries != null)
            {
                PushUndoEvent(repository, command, undoentries, type);
            }
            m_state = ClipboardState.FINISHED;
            return;
        
        }

        // Current ClipboardState
        public ClipboardState ClipboardState
        {
            get
            {
                return m_state;
            }
        }

        public int Percent
        {
            get { return m_percent; }
        }

        // Used to get the clipboard state across instances
        public static ClipboardManager GetManager(HttpSessionState Session)
        {
            // Returns the manager held by the current WebAccessSession.
            WebAccessSession m_WASession = WebAccessSession.GetSessionObject();
            return m_WASession.ClipboardManager;
        }

        /// <summary>
        /// Replaces any earlier selection for the repository; parse errors come from the
        /// ClipboardContents constructor, and otherwise it always returns true.
        /// </summary>
        public bool SetClipboard(string repository, string command, object srcObj)
        {
            ClipboardContents cb = new ClipboardContents(command, srcObj);
            _clipboardContents[repository] = cb;
            return true;
        }

        //Clear this objects clipboard contents.
        public void ClearClipboard(string repository)
        {
            // Keeps the key with a null value and saves the removed contents for
            // GetClipboardStatus.
            if (_clipboardContents.ContainsKey(repository))
            {
                lastClipboardContents = _clipboardContents[repository];
                _clipboardContents[repository] = null;
            }
        }

        // Parameters: command - a string explaining the command to be carried out on the target
        // tgtObj - an object that represents the target object to which the command applies
        // Returns: a SetClipboardTargetResponse for the repository.
        // Side Effects: Sets _clipboardTarget to object tgtObj and command and resets the operation state
        public SetClipboardTargetResponse SetClipboardTarget(string repository, string command, object tgtObj)
        {
            // The target must be stored before the response is built, because
            // SetClipboardTargetResponse reads it back from this manager.
            ClipboardTarget cbTarget = new ClipboardTarget(command, tgtObj);
            _clipboardTarget[repository] = cbTarget;

            // Resets the shared progress so status polls after a new target do not show the
            // previous run's result.
            m_state = ClipboardState.NOT_STARTED;
            m_percent = 0;
            m_errorMsg = string.Empty;

            return new SetClipboardTargetResponse(this, repository);
        }

        /// <summary>
        /// Returns null when nothing was stored for the repository or when it was cleared.
        /// </summary>
        public ClipboardContents GetClipboard(string repository)
        {
            if (_clipboardContents != null && _clipboardContents.ContainsKey(repository))
                return _clipboardContents[repository];
            else
                return null;
        }

        public ClipboardTarget GetClipboardTarget(string repository)
        {
            if (_clipboardTarget.ContainsKey(repository))
                return _clipboardTarget[repository];
            else
                return null;
        }

        //Returns a 0 if the paste can occur (the two commands are valid together).
        public int AllowPaste(string repository, object tgtObj)
        {
            return 0;
        }

        /// <summary>
        /// Builds the text the client shows before a paste. It checks in order: empty clipboard,
        /// missing target, refused type pairs, then the type and command pairs. Every path returns
        /// a message except three COM connection errors, which are rethrown.
        /// </summary>
        public ClipboardPromptMessage GetClipboardPromptMessageObject(string repository)
        {
            ClipboardContents cbContents = GetClipboard(repository);
            ClipboardTarget cbTarget = GetClipboardTarget(repository);

            if (cbContents == null)
            {
                return new ClipboardPromptMessage(
                    Resources.StringTable.GetString("CLIPBOARD_EMPTY_ERROR"), ClipboardMsgType.ShowError,
                    ClipboardCommand.NONE, ClipboardItemType.NONE, ClipboardItemType.NONE);
            }
            if (cbTarget == null)
            {
                return new ClipboardPromptMessage(
                    Resources.StringTable.GetString("INVALID_TARGET_FOR_OPERATION_ERROR"), ClipboardMsgType.ShowError,
                    ClipboardCommand.NONE, ClipboardItemType.NONE, ClipboardItemType.NONE);
            }

            ClipboardItemType sourceType = cbContents.type;
            ClipboardItemType targetType = cbTarget.type;

            if ((sourceType == ClipboardItemType.ANNOTATIONS && targetType == ClipboardItemType.REPOSITORY) ||
                (sourceType == ClipboardItemType.REPOSITORY && targetType == ClipboardItemType.ANNOTATIONS) ||
                (sourceType == ClipboardItemType.PAGES && targetType == ClipboardItemType.ANNOTATIONS))
            {
                return new ClipboardPromptMessage(Resources.StringTable.GetString("INVALID_OPERATION_ERROR"), ClipboardMsgType.ShowError,
                    ClipboardCommand.NONE, ClipboardItemType.NONE, ClipboardItemType.NONE);
            }

            try
            {
                // Its result is not used; any exception it raises is handled by the catch blocks
                // below.
                WASession.ConnectionManager.GetRepositoryByName(repository);

                if (sourceType == ClipboardItemType.REPOSITORY || sourceType == ClipboardItemType.VERSIONS)
                {
                    if (targetType == ClipboardItemType.REPOSITORY)
                    {
                        //get source, target objects...
                        EntryClipboardEntry source = (EntryClipboardEntry)cbContents.items[0];
                        EntryClipboardEntry target = (EntryClipboardEntry)cbTarget.item;

                        ILFEntry srcEntry = WASession.OpenEntries.GetEntry(repository, source.EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                        ILFEntry tgtEntry = WASession.OpenEntries.GetEntry(repository, target.EntryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);

                        int count = 0;
                        target.name = tgtEntry.Name;
                        // A version selection is named after its document and first version number
                        // and counted by versions; for example three versions give the X_ENTRIES
                        // text with 3.
                        if (sourceType == ClipboardItemType.VERSIONS && source.versions.Length > 0)
                        {
                            string revFormater = Resources.StringTable.GetString("DOC_NAME_AND_REV_FORMATTER");
                            source.name = string.Format(revFormater, srcEntry.Name, source.versions[0]);
                            count = source.versions.Length;
                        }
                        else
                        {
                            source.name = srcEntry.Name;
                            count = cbContents.items.Length;
                        }

                        // More than one item gives a counted text; a single item gives its name in
                        // single quotes.
                        string srcPrmpt = (count > 1) ? string.Format(Resources.StringTable.GetString("X_ENTRIES_FORMATTER"), count) : String.Format("'{0}'", source.name);
                        string srcPrnt = ((ILFFolder)srcEntry.ParentFolder).Name;
                        string tgtName = tgtEntry.Name;

                        switch (tgtEntry.EntryType)
                        {
                            // Entries onto a document: PASTE opens the page picker, and any other
                            // target command is refused.
                            case Entry_Type.ETT_DOCUMENT:
                                if (cbTarget.command == ClipboardCommand.PASTE)
                                {
                                    return new ClipboardPromptMessage(
                                        string.Format(Resources.StringTable.GetString("MOVE_ENTRY_FORMATTER"), srcPrmpt, tgtName),
                                        ClipboardMsgType.ShowPagePicker, cbContents.command, cbContents.type, cbTarget.type);
                                }
                                else
                                {

                                    return new ClipboardPromptMessage(Resources.StringTable.GetString("PASTE_SC_INTO_DOCUMENT_ERROR"),
                                        ClipboardMsgType.ShowError, ClipboardCommand.NONE, ClipboardItemType.NONE, ClipboardItemType.NONE);
                                }
                            // A shortcut target breaks out of the switch and gets the generic
                            // INVALID_OPERATION message below it.
                            case Entry_Type.ETT_SHORTCUT:
                                break;
                            case Entry_Type.ETT_FOLDER:
                            case Entry_Type.ETT_ALB:
                                // These four pairs mirror the branches that
                                // ExecuteClipboardCommand runs for folder-like targets.
                                if (cbContents.command == ClipboardCommand.CUT && cbTarget.command == ClipboardCommand.PASTE)
                                {
                                    return new ClipboardPromptMessage(
                                        string.Format(Resources.StringTable.GetString("MOVE_ENTRY_CONFIRM_FORMATTER"), srcPrmpt, srcPrnt, tgtName),
                                        ClipboardMsgType.ShowMsg, cbContents.command, cbContents.type, cbTarget.type);
                                }
                                else if (cbContents.command == ClipboardCommand.COPY && cbTarget.command == ClipboardCommand.PASTE)
                                {
                                    return new ClipboardPromptMessage(string.Format(Resources.StringTable.GetString("COPY_ENTRY_CONFIRM_FORMATTER"), srcPrmpt, tgtName),
                                        ClipboardMsgType.ShowMsg, cbContents.command, cbContents.type, cbTarget.type);
                                }
                                else if (cbContents.command == ClipboardCommand.COPY && cbTarget.command == ClipboardCommand.PASTE_SHORTCUT)
                                {
                                    return new ClipboardPromptMessage(string.Format(Resources.StringTable.GetString("COPY_SC_ENTRY_CONFIRM_FORMATTER"), srcPrmpt, tgtName),
                                        ClipboardMsgType.ShowMsg, cbContents.command, cbContents.type, cbTarget.type);
                                }
                                else if (cbContents.command == ClipboardCommand.COPY && cbTarget.command == ClipboardCommand.PASTE_FOLDERS_ONLY)
                                {
                                    return new ClipboardPromptMessage(string.Format(Resources.StringTable.GetString("COPY_FOLDERS_ONLY_CONFIRM_FORMATTER"), srcPrmpt, tgtName),
                                        ClipboardMsgType.ShowMsg, cbContents.command, cbContents.type, cbTarget.type);
                                }
                                else
                                {
                                    return new ClipboardPromptMessage(Resources.StringTable.GetString("INVALID_COMMAND_ERROR"), ClipboardMsgType.ShowError,
                                        ClipboardCommand.NONE, ClipboardItemType.NONE, ClipboardItemType.NONE);
                                }
                        }//end switch

                        return new ClipboardPromptMessage(Resources.StringTable.GetString("INVALID_OPERATION_ERROR"), ClipboardMsgType.ShowError,
                            ClipboardCommand.NONE, ClipboardItemType.NONE, ClipboardItemType.NONE);
                    }//END If RepositoryType
                    else if (targetType == ClipboardItemType.PAGES)
                    {
                        // Entries onto a page position: only CUT or COPY with PASTE gives a
                        // page-picker prompt; other pairs fall through to the final error.
                        EntryClipboardEntry srcItem = (EntryClipboardEntry)cbContents.items[0];
                        PageClipboardEntry dstPage = (PageClipboardEntry)cbTarget.item;

                        ILFEntry srcEntry = WASession.OpenEntries.GetEntry(repository, srcItem.EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                        ILFEntry dstEntry = WASession.OpenEntries.GetEntry(repository, dstPage.EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                        srcItem.name = srcEntry.Name;

                        string selectedSourcePrompt;
                        int selectedItemsLength = cbContents.items.Length;
                        // Several files give a counted text, otherwise the quoted source name.
                        if (selectedItemsLength > 1)
                        {
                            selectedSourcePrompt = String.Format(Resources.StringTable.GetString("X_FILES_FORMATTER"), cbContents.items.Length);
                        }
                        else
                        {
                            selectedSourcePrompt = String.Format("'{0}'", srcEntry.Name);
                        }
                        string destName = dstEntry.Name;

                        if (cbContents.command == ClipboardCommand.CUT && cbTarget.command == ClipboardCommand.PASTE)
                        {
                            return new ClipboardPromptMessage(string.Format(Resources.StringTable.GetString("MOVE_ENTRY_TO_PAGE_FORMATTER"), selectedSourcePrompt, destName),
                                    ClipboardMsgType.ShowPagePicker, cbContents.command, cbContents.type, cbTarget.type);
                        }
                        else if (cbContents.command == ClipboardCommand.COPY && cbTarget.command == ClipboardCommand.PASTE)
                        {
                            return new ClipboardPromptMessage(string.Format(Resources.StringTable.GetString("COPY_ENTRY_To_PAGE_FORMATTER"), selectedSourcePrompt, destName),
                                    ClipboardMsgType.ShowPagePicker, cbContents.command, cbContents.type, cbTarget.type);
                        }
                    }
                }
                else if (sourceType == ClipboardItemType.PAGES)
                {
                    // Pages onto an entry: PASTE onto a folder asks to create a new document, and
                    // PASTE onto a document asks for a page position.
                    if (targetType == ClipboardItemType.REPOSITORY)//If we're copying pages to the repository...
                    {
                        if (cbTarget.command == ClipboardCommand.PASTE)
                        {
                            PageClipboardEntry source = (PageClipboardEntry)cbContents.items[0];
                            EntryClipboardEntry tgtFolder = (EntryClipboardEntry)cbTarget.item;
                            LFFolder parentFolder = WASession.OpenEntries.OpenEntry(repository, tgtFolder.EntryId, OpenOption.UseCached, ShortcutOption.FollowShortcut) as LFFolder;
                            if (parentFolder != null)
                            {
                                tgtFolder.name = parentFolder.Name;
                                return new ClipboardPromptMessage(string.Format(Resources.StringTable.GetString("COPY_PAGE_AS_DOC_CONFIRM_FORMATTER"), parentFolder.Name), 
                                    ClipboardMsgType.ShowMsg, cbContents.command, cbContents.type, cbTarget.type);
                            }
                            else
                            {
                                // Reached when the target did not open as a folder; if it is not a
                                // document either, the final INVALID_OPERATION message is
                                // returned.
                                LFDocument parentDocument = WASession.OpenEntries.OpenEntry(repository, tgtFolder.EntryId, OpenOption.UseCached, ShortcutOption.FollowShortcut) as LFDocument;
                                if (parentDocument != null)
                                {
                                    tgtFolder.name = parentDocument.Name;
                                    return new ClipboardPromptMessage(Resources.StringTable.GetString("ADD_PAGES_NOTIFICATION"),
                                                                        ClipboardMsgType.ShowPagePicker, cbContents.command, cbContents.type, cbTarget.type);
                                }
                            }
                        }
                        else
                        {
                            // Pages cannot be pasted as a shortcut.
                            return new ClipboardPromptMessage(Resources.StringTable.GetString("INVALID_IMAGE_PASTE_AS_SC_ERROR")
                                , ClipboardMsgType.ShowError, ClipboardCommand.NONE, ClipboardItemType.NONE, ClipboardItemType.NONE);
                        }
                    }
                    else if (targetType == ClipboardItemType.PAGES)
                    {
                        // Pages onto a page position: CUT or COPY with PASTE opens the page picker
                        // with both document names quoted.
                        PageClipboardEntry srcPage = (cbContents.items[0] as PageClipboardEntry);
                        PageClipboardEntry dstPage = (PageClipboardEntry)cbTarget.item;

                        ILFEntry srcEntry = WASession.OpenEntries.GetEntry(repository, srcPage.EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                        ILFEntry dstEntry = WASession.OpenEntries.GetEntry(repository, dstPage.EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);

                        string srcName = string.Format("'{0}'", srcEntry.Name);
                        string destName = string.Format("'{0}'", dstEntry.Name);

                        if (cbContents.command == ClipboardCommand.CUT && cbTarget.command == ClipboardCommand.PASTE)
                        {
                            return new ClipboardPromptMessage(string.Format(Resources.StringTable.GetString("MOVE_PAGES_TO_PAGES_CONFIRM_FORMATTER"), srcName, destName),
                                    ClipboardMsgType.ShowPagePicker, cbContents.command, cbContents.type, cbTarget.type);
                        }
                        else if (cbContents.command == ClipboardCommand.COPY && cbTarget.command == ClipboardCommand.PASTE)
                        {
                            return new ClipboardPromptMessage(string.Format(Resources.StringTable.GetString("COPY_PAGES_TO_PAGES_CONFIRM_FORMATTER"), srcName, destName),
                                    ClipboardMsgType.ShowPagePicker, cbContents.command, cbContents.type, cbTarget.type);
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // Connection and session errors are rethrown to the caller; other COM errors fall
                // through to the final INVALID_OPERATION message, because this catch comes before
                // the general one.
                int error = ErrorHandler.ConvertToLfError(e.ErrorCode);
                switch (error)
                {
                    case (int)LfErrorEnum.EIC_NOT_IDENTIFIED:
                    case (int)LfErrorEnum.EIC_INVALID_CONNECTION:
                    case (int)LfErrorEnum.LFCR_E_INVALID_SESSION:
                        throw e;
                }
            }
            catch (Exception e)
            {
                // Other exceptions become an error prompt with their own message, or the localized
                // ERROR text when the message is empty.
                string message;
                if (!string.IsNullOrEmpty(e.Message))
                {
                    message = e.Message;
                }
                else
                {
                    message = Resources.StringTable.GetString("ERROR");
                }
                return new ClipboardPromptMessage(message,
                        ClipboardMsgType.ShowError, ClipboardCommand.NONE, ClipboardItemType.NONE, ClipboardItemType.NONE);
            }

            return new ClipboardPromptMessage(Resources.StringTable.GetString("INVALID_OPERATION_ERROR"), ClipboardMsgType.ShowError,
                ClipboardCommand.NONE, ClipboardItemType.NONE, ClipboardItemType.NONE);
        }

        /// <summary>
        /// Starts a fresh worker for each call and copies both of the request's cultures, so
        /// culture-dependent work on the worker matches the request.
        /// </summary>
        public bool StartClipboardOperation(string repository, object cmdParams, HttpSessionState session)
        {
            m_thread = new Thread(ExecuteClipboardCommand);
            m_thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            m_thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            ArrayList paramsList = new ArrayList(3);
            paramsList.Add(repository);
            paramsList.Add(cmdParams);
            paramsList.Add(session);
            m_thread.Start(paramsList);
            
            // Returns true as soon as the thread starts; callers follow progress through
            // GetClipboardStatus.
            return true;
        }

        /// <summary>
        /// After a cut has cleared the clipboard, the removed contents are reported instead. The
        /// message is HTML-encoded and each newline becomes &lt;br/&gt;, so "a\nb&lt;" becomes
        /// "a&lt;br/&gt;b&amp;lt;".
        /// </summary>
        public ClipboardStatus GetClipboardStatus(string repository)
        {
            ClipboardContents cbContents = GetClipboard(repository);
            if (cbContents == null)
            {
                cbContents = lastClipboardContents;
            }
            string errorMsg = "";
            if (!string.IsNullOrEmpty(m_errorMsg))
            {
                // Needs a current HttpContext whenever there is an error message.
                errorMsg = System.Web.HttpContext.Current.Server.HtmlEncode(m_errorMsg).Replace("\n", "<br/>");
            }
            return new ClipboardStatus(cbContents, m_state, m_percent, errorMsg, _clipboardTarget[repository]);
        }

        /// <summary>
        /// Only sets the flag that the worker loops poll; the running routine decides when and how
        /// to stop.
        /// </summary>
        public ClipboardStatus CancelClipboardOperation(string repository)
        {
            m_state = ClipboardState.ABORTED;
            ClipboardContents cbContents = GetClipboard(repository);
            string errorMsg = "";
            if (!string.IsNullOrEmpty(m_errorMsg))
            {
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                // Without an HTTP context the error text is left empty.
                if (context != null && context.Server != null)
                {
                    errorMsg = context.Server.HtmlEncode(m_errorMsg).Replace("\n", "<br/>");
                }
            }
            return new ClipboardStatus(cbContents, m_state, m_percent, errorMsg, _clipboardTarget[repository]);
        }

        /// <summary>
        /// Moves each entry into the folder one by one. It opens the entry without following
        /// shortcuts, read-locks it unless it is a shortcut, refuses checked-out documents and
        /// records the old parent for undo. One entry's failure is counted and the loop goes on.
        /// </summary>
        private void MoveEntriesEx(string repository, int[] entryIDs, LFFolder parentFol)
        {
            LFDatabase lfDatabase = WASession.ConnectionManager.GetRepositoryByName(repository);
            List<UndoEntry> undoentries = new List<UndoEntry>();
            int count = entryIDs.Length;
            int opTracker = 0;
            int failedCount = 0;
            List<string> errorMessages = new List<string>();
            string fileName = null;

            foreach (int entryId in entryIDs)
            {
                if (m_state == ClipboardState.ABORTED)
                {
                    // A cancel only stops the loop; the undo event, message and FINISHED state
                    // after the loop still cover the entries already moved.
                    AbortOperation(repository, UndoCommand.MOVE, null, UndoItemType.ENTRIES, failedCount);
                    break;
                }

                ILFEntry originalEntry = null;
                try
                {
                    originalEntry = WASession.OpenEntries.GetEntry(repository, entryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                    fileName = originalEntry.DisplayName;
                    ILFEntry originalParent = (ILFEntry)originalEntry.ParentFolder;
                    if (originalEntry.EntryType != Entry_Type.ETT_SHORTCUT)
                    {
                        originalEntry.LockObject(Lock_Type.LCT_READ);
                    }

                    if (originalEntry.EntryType == Entry_Type.ETT_DOCUMENT)
                    {
                        //check if document is checked out
                        LFDocument docEntry = (LFDocument)originalEntry;
                        ILFPLockData docLockData = docEntry.PLockData;
                        if (docLockData.IsLocked)
                        {
                            // Thrown inside the try, so it counts as one failed entry and its text
                            // joins the error list.
                            throw new InvalidOperationException("Cannot move or rename a checked out document. [9232]");
                        }
                    }

                    originalEntry.Move(parentFol, true);
                    // Undo needs the entry id and its former parent's id as text.
                    undoentries.Add(new UndoEntry(originalEntry.ID, originalParent.ID.ToString()));
                }
                catch (Exception e)
                {
                    failedCount++;
                    e = ErrorHandler.Standardize(e);
                    errorMessages.Add(e.Message);
                }
                finally
                {
                    // Runs only when the entry was opened: reloads it bypassing the cache and
                    // drops the session's cached active pages.
                    if (originalEntry != null)
                    {
                        //Make sure that we pick up any changes we made in the iteration.
                        WASession.OpenEntries.OpenEntry(repository, entryId, OpenOption.DiscardCached, ShortcutOption.FollowShortcut);

                        bool lockTaken = false;
                        object lockObj = null;
                        try
                        {
                            // lockObj is captured in the same expression as Enter, so Exit
                            // releases the same object; lockTaken keeps Exit from running when
                            // Enter did not take the lock.
                            Monitor.Enter(lockObj = WASession.ActivePagesLock, ref lockTaken);
                            WASession.ActivePages = null;
                        }
                        finally
                        {
                            if (lockTaken) { Monitor.Exit(lockObj); }
                        }
                    }
                    opTracker++;
                    //Calculate precent done.
                    m_percent = Math.Min(100, Convert.ToInt32((opTracker * 100D) / count));
                }
                Thread.Sleep(0);
            }//End of for


            GenerateMessage(repository, failedCount, errorMessages, fileName);
            //Push the undo state onto the undo stack
            PushUndoEvent(repository, UndoCommand.MOVE, undoentries, UndoItemType.ENTRIES);
            //fire off the notification event indicating that we are finished.
            m_state = ClipboardState.FINISHED;
        }


        /// <summary>
        /// Copies each entry into the folder with the given flags, records the new copy for undo,
        /// and then polls its progress object every 250 ms until the copy is complete.
        /// </summary>
        private void CopyEntriesEx(string repository, int[] entryIDs, int tgtFolID, int flag)
        {
            LFDatabase lfDatabase = WASession.ConnectionManager.GetRepositoryByName(repository);
            LFFolder destFol = (LFFolder)WASession.OpenEntries.OpenEntry(repository, tgtFolID, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            List<UndoEntry> undoentries = new List<UndoEntry>();

            int count = entryIDs.Length;
            int percentInc = 0;
            int failedCount = 0;

            List<string> errorMessages = new List<string>();
            string fileName = null;

            ILFEntry tempEntry;

            foreach (int oneEntry in entryIDs)
            {
                tempEntry = null;
                if (m_state == ClipboardState.ABORTED)
                {
                    AbortOperation(repository, UndoCommand.COPY, null, UndoItemType.ENTRIES, failedCount);
                    break;
                }

                try
                {
                    tempEntry = WASession.OpenEntries.GetEntry(repository, oneEntry, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
                    fileName = tempEntry.DisplayName;
                    LFProgress prog = null;
                    switch (tempEntry.EntryType)
                    {
                        case Entry_Type.ETT_DOCUMENT:
                            LFDocument doc = tempEntry as LFDocument;
                            //make a copy of the doc...
                            LFDocument copyDoc = new LFDocument();
                            // The copy is created through the new object, so its id and path are
                            // read right after the call for the undo entry.
                            prog = copyDoc.CreateCopyOfEx(doc, doc.DisplayName, destFol, flag);
                            undoentries.Add(new UndoEntry(copyDoc.ID, copyDoc.FullPath, copyDoc.Name));
                            copyDoc.Dispose();
                            break;
                        case Entry_Type.ETT_SHORTCUT:
                            LFShortcut scut = tempEntry as LFShortcut;
                            LFShortcut copySCut = new LFShortcut();
                            prog = copySCut.CreateCopyOfEx(scut, scut.DisplayName, destFol, flag);
                            undoentries.Add(new UndoEntry(copySCut.ID, copySCut.FullPath));
                            copySCut.Dispose();
                            break;
                        case Entry_Type.ETT_FOLDER:
                        case Entry_Type.ETT_ALB:
                            LFFolder copyFolder = new LFFolder();
                            prog = copyFolder.CreateCopyOfEx(tempEntry, tempEntry.Name, destFol, flag);
                            undoentries.Add(new UndoEntry(copyFolder.ID, copyFolder.FullPath, copyFolder.Name));
                            copyFolder.Dispose();
                            break;
                    }

                    while (!prog.IsComplete)
                    {
                        if (m_state == ClipboardState.ABORTED)
                        {
                            prog.Cancel();
                            // Cancelling during a copy cancels the server-side progress, records
                            // the undo entries gathered so far and returns without building an
                            // error message.
                            AbortOperation(repository, UndoCommand.COPY, undoentries, UndoItemType.ENTRIES, failedCount);
                            return;
                        }

                        prog.Refresh();
                        //Calculate precent done.
                        m_percent = Math.Min(100, Convert.ToInt32((percentInc * 100D) / count + prog.Percentage / count));
                        Thread.Sleep(250);
                    }
                    prog.Dispose();
                    tempEntry.Dispose();
                }
                catch (Exception e)
                {
                    failedCount++;
                    e = ErrorHandler.Standardize(e);
                    errorMessages.Add(e.Message);
                }
                finally
                {
                    // Counts the item whether it succeeded or failed, so the last item sets 100.
                    percentInc++;
                    m_percent = Math.Min(100, Convert.ToInt32((percentInc * 100D) / count));
                }
            }

            //push undo state to stack.
            PushUndoEvent(repository, UndoCommand.COPY, undoentries, UndoItemType.ENTRIES);

            GenerateMessage(repository, failedCount, errorMessages, fileName);
        }

        /// <summary>
        /// Creates one shortcut per entry in the folder, named with the SHORTCUT_TO_X text.
        /// Shortcuts are followed, so a shortcut to a shortcut points at the referenced entry. No
        /// undo event is recorded.
        /// </summary>
        private void CreateShortcutOfEntriesEx(string repository, int[] entryIDs, int tgtFolID)
        {
            LFDatabase lfDatabase = WASession.ConnectionManager.GetRepositoryByName(repository);
            LFFolder destFol = (LFFolder)WASession.OpenEntries.GetEntry(repository, tgtFolID, OpenOption.UseCached, ShortcutOption.FollowShortcut);

            int count = entryIDs.Length;
            int percentInc = 0;
            int failedCount = 0;

            List<string> errorMessages = new List<string>();
            string fileName = null;

            ILFEntry tempEntry = null;
            foreach (int oneEntry in entryIDs)
            {
                tempEntry = null;
                if (m_state == ClipboardState.ABORTED)
                {
                    AbortOperation(repository, UndoCommand.COPY, null, UndoItemType.ENTRIES, failedCount);
                    break;
                }

                try
                {
                    tempEntry = WASession.OpenEntries.GetEntry(repository, oneEntry, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                    fileName = tempEntry.DisplayName;
                    LFShortcut scut = new LFShortcut();

                    scut.CreateEx(string.Format(Resources.StringTable.GetString("SHORTCUT_TO_X_FORMATTER"), tempEntry.DisplayName), destFol, tempEntry, true, 8);
                    tempEntry.Dispose();
                }
                catch (Exception e)
                {
                    failedCount++;
                    e = ErrorHandler.Standardize(e);
                    errorMessages.Add(e.Message);
                }
                finally
                {
                    percentInc++;
                    m_percent = Math.Min(100, Convert.ToInt32((percentInc * 100D) / count));
                }
                Thread.Sleep(0);
            }
            destFol.Dispose();

            GenerateMessage(repository, failedCount, errorMessages, fileName);

        }

        /// <summary>
        /// Recreates the folder's structure under destFol. It copies the name, the template and
        /// every field value, then the default volume, and recurses into child folders. Field and
        /// child collections are indexed from 1.
        /// </summary>
        private static void CreateSubTreeEx(LFFolder destFol, LFFolder srcFolder, LFFolder rootFolder, bool bNoCopySubFolders)
        {
            LFFolder tmpFolder = new LFFolder();
            tmpFolder.CreateEx(srcFolder.Name, destFol, true, (int)(Entry_Namespace_Flag.ENF_NON_SHORTCUTTABLE));

            ILFFieldData oneFieldData = srcFolder.FieldData;
            if (oneFieldData != null)
            {
                ILFFieldData fieldData = tmpFolder.FieldData;

                LFTemplate template = oneFieldData.Template;
                if (template != null)
                {
                    fieldData.Template = template;
                }

                int fieldCount = oneFieldData.FieldCount;
                for (int j = 0; j < fieldCount; j++)
                {
                    LFTemplateField templateField = oneFieldData.get_FieldObjectByIndex(j + 1);
                    string fieldName = templateField.Name;
                    object fieldValue = oneFieldData.get_Field(fieldName);
                    fieldData.set_Field(fieldName, fieldValue);
                }

                fieldData.Update();
            }

            tmpFolder.DefaultVolume = srcFolder.DefaultVolume;

            if (!bNoCopySubFolders)
            {
                //need to traverse subfolders
                ILFCollection children = srcFolder.GetChildren();
                int childrenCnt = children.Count;
                for (int i = 0; i < childrenCnt; ++i)
                {
                    ILFEntry oneChild = ((ILFEntry)(children[i + 1]));
                    Entry_Type oneChildType = oneChild.EntryType;
                    // Skips a child whose id equals the folder just created, which appears among
                    // the children when copying a folder into itself. When the child is
                    // rootFolder, its own subfolders are not descended.
                    if ((tmpFolder.ID != oneChild.ID) && (oneChildType == Entry_Type.ETT_FOLDER))
                        CreateSubTreeEx(tmpFolder, oneChild as LFFolder, rootFolder, (rootFolder.ID == oneChild.ID));
                }
            }
            tmpFolder.Update();
            tmpFolder.Dispose();
        }


        //Copy pages, copying to a new destination doc if no doc yet exists.
        private bool CopyPages(string repository, int srcDocID, int[] markedPages, int tgtDocID, int tgtPage)
        {
            // Version 0 means the document's current pages.
            return CopyPages(repository, srcDocID, 0, markedPages, tgtDocID, tgtPage);
        }

        //Copy pages, copying to a new destination doc if no doc yet exists.
        private bool CopyPages(string repository, int srcDocID, int srcVersionNumber, int[] markedPages, int tgtDocID, int tgtPage)
        {
            // Copies the marked pages into a document at tgtPage, or into a new document when the
            // target is a folder.
            LFDatabase lfDatabase = WASession.ConnectionManager.GetRepositoryByName(repository);
            // Clears cached page data before pages change.
            WASession.ClearActivePages();

            LFDocument pagedoc = null;
            LFDocument destdoc = null;
            LFDocumentPages srcPages = null;
            LFDocumentPages destPages = null;

            bool success = true;
            ILFEntry destEntry = WASession.OpenEntries.GetEntry(repository, tgtDocID, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            // A folder target creates a new document named like ExecuteClipboardCommand's folder
            // case and leaves the source pages in place.
            if (destEntry.EntryType == Entry_Type.ETT_FOLDER)
            {
                Obnevio.WebAccess.Common.UserSettings.UserSettings userSettings = WASession.ConnectionManager.GetUserSettings(lfDatabase, WASession);
                string defaultName = Resources.StringTable.GetString("NEW_DOCUMENT");
                string autonameTemplate = string.Equals(userSettings["[SETTINGS]AutonameThumbs"], "No") ? null : userSettings["[SETTINGS]AutonameDefDocName"];
                if (!string.IsNullOrEmpty(autonameTemplate))
                {
                    string replacement = new TokenReplacer(lfDatabase, WASession).ReplaceTokens(autonameTemplate);
                    if (!string.IsNullOrEmpty(replacement))
                    {
                        defaultName = replacement;
                    }
                }
                string new_doc = destEntry.FullPath + "\\" + defaultName;

                success &= CreateNewDocFromPages(repository, srcDocID, markedPages, new_doc, false);
                return success;
            }

            try
            {
                pagedoc = WASession.OpenEntries.OpenEntry(repository, srcDocID, OpenOption.UseCached, ShortcutOption.FollowShortcut) as LFDocument; ;
                destdoc = WASession.OpenEntries.OpenEntry(repository, tgtDocID, OpenOption.UseCached, ShortcutOption.FollowShortcut) as LFDocument;

                // A positive version reads pages from the version history; pagedoc is set to null
                // because it was never locked and must not be unlocked in the finally block.
                if (srcVersionNumber > 0)
                {
                    LFDocumentVersion srcVersion = pagedoc.VersionControlInfo.VersionHistory.get_Item(srcVersionNumber);
                    pagedoc = null;
                    srcPages = srcVersion.Pages;
                    destPages = destdoc.Pages;
                }
                else
                {
                    // With different documents the source gets an optimistic lock. With the same
                    // document, one object serves both sides and pagedoc is set to null so the
                    // finally block unlocks it only once, through destdoc.
                    if (pagedoc.ID != destdoc.ID)
                    {
                        srcPages = pagedoc.Pages;
                        destPages = destdoc.Pages;
                        pagedoc.LockObject(Lock_Type.LCT_OPTIMISTIC);
                    }
                    else
                    {
                        destdoc = pagedoc;
                        srcPages = pagedoc.Pages;
                        destPages = srcPages;
                        pagedoc = null;
                    }
                }

                destdoc.LockObject(Lock_Type.LCT_PESSIMISTIC);

                foreach (int page in markedPages)
                {
                    srcPages.MarkPageByIndex(page);
                }

                // An index from 1 to Count+1 is kept, and anything else appends; with 5 pages, 3
                // stays 3, while 0 or 9 becomes 6.
                int destIndex = tgtPage > 0 && tgtPage <= destPages.Count + 1 ? tgtPage : (destPages.Count + 1);
                srcPages.CopyMarkedPages(destIndex, destPages);

                destPages.Update();
                destdoc.Update();
            }
            finally
            {
                //Make sure we always unlock our objects.
                if (pagedoc != null && pagedoc.IsLocked)
                {
                    // Unlock documents in a try/catch so that we don't override the real error if there is one.
                    try { pagedoc.UnlockObject(); }
                    catch { }
                }
                if (destdoc != null && destdoc.IsLocked)
                {
                    // Unlock documents in a try/catch so that we don't override the real error if there is one.
                    try { destdoc.UnlockObject(); }
                    catch { }
                }
            }
            // Errors propagate as exceptions, so a normal return reports true.
            return success;
        }

        //New docs are created from pages.
        private bool CreateNewDocFromPages(string repository, int srcDocID, int[] markedPages, string newdocFullPath, bool delFromSrc)
        {
            // Version 0 means the document's current pages.
            return CreateNewDocFromPages(repository, srcDocID, 0, markedPages, newdocFullPath, delFromSrc);
        }

        //New docs are created from pages.
        private bool CreateNewDocFromPages(string repository, int srcDocID, int srcVersion, int[] markedPages, string newdocFullPath, bool delFromSrc)
        {
            // Creates an empty document at newdocFullPath, copies the marked pages into it from
            // page 1, and deletes them from the source when delFromSrc is set.
            bool success = true;
            LFDatabase lfDatabase = WASession.ConnectionManager.GetRepositoryByName(repository);
            LFDocument srcdoc = (LFDocument)WASession.OpenEntries.GetEntry(repository, srcDocID, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            LFFolder parentfol = (LFFolder)((ILFDatabase)lfDatabase).GetEntryByPath(EntryHelper.getFolder(newdocFullPath));

            Obnevio.WebAccess.Common.UserSettings.UserSettings userSettings = WASession.ConnectionManager.GetUserSettings(lfDatabase, WASession);

            LFVolume defVol = null;
            string importVol;
            // A missing ImportVolume setting counts as -1, and any value not above zero uses the
            // parent folder's default volume; a non-numeric value makes int.Parse throw.
            if ((importVol = userSettings["[SETTINGS]ImportVolume"]) == null)
            {
                importVol = "-1";
            }
            int importvol = int.Parse(importVol);
            if (importvol > 0)
            {
                defVol = ((ILFDatabase)lfDatabase).GetVolumeByID(importvol);
            }
            else
            {
                defVol = parentfol.DefaultVolume;
            }
            LFDocument destdoc = new LFDocument();
            destdoc.Create(EntryHelper.getDocName(newdocFullPath), parentfol, defVol, true);
            int newdocid = destdoc.ID;

            // Unlocks the new document so that CopyPages can take its own pessimistic lock on it.
            if (destdoc.LockType != Lock_Type.LCT_NONE)
            {
                destdoc.UnlockObject();
            }
            destdoc.Dispose();

            success &= CopyPages(repository, srcDocID, srcVersion, markedPages, newdocid, 1);
            if (delFromSrc)
            {
                // Runs only after CopyPages returned, so a failed copy throws before any source
                // page is deleted.
                success &= DeletePagesEx(repository, srcDocID, markedPages);
            }
            return success;
        }

        /// <summary>
        /// Deletes the marked pages under a pessimistic lock; on any error it unlocks the document
        /// and rethrows.
        /// </summary>
        private bool DeletePagesEx(string repository, int srcDocID, int[] markedPages)
        {
            LFDocument srcdoc = null;
            LFDocumentPages srcPages = null;
            bool success = true;
            try
            {
                WASession.ConnectionManager.GetRepositoryByName(repository);
                WASession.ClearActivePages();

                srcdoc = (LFDocument)WASession.OpenEntries.GetEntry(repository, srcDocID, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                srcdoc.LockObject(Lock_Type.LCT_PESSIMISTIC);
                srcPages = srcdoc.Pages;

                foreach (int page in markedPages)
                {
                    srcPages.MarkPageByIndex(page);
                }
                srcPages.DeleteMarkedPages();

                srcPages.Update();
                srcdoc.Update();

                srcdoc.UnlockObject();
            }
            catch (Exception e)
            {
                success = false;
                if (srcdoc != null)
                {
                    srcdoc.UnlockObject();
                }
                throw e;
            }
            return success;
        }

        /// <summary>
        /// Inserts every page of each source document into tgtLFDoc at tgtPage, moving them when
        /// delSrc is set. Target document and pages stay locked for the whole call.
        /// </summary>
        private void CopyDocsToPageEx(string repository, int[] srcIDArr, ILFDocument tgtLFDoc, int tgtPage, bool delSrc)
        {
            WASession.ConnectionManager.GetRepositoryByName(repository);

            //first check to see if user is trying to copy doc to page of itself
            foreach (int entry in srcIDArr)
            {
                // Refuses to place a document inside itself, before anything is locked.
                if (entry == tgtLFDoc.ID)
                {
                    throw new ArgumentException(Resources.StringTable.GetString("CANNOT_COPY_DOCUMENT_INTO_ITSELF"));
                }
            }

            //Clear any cached pages, ensuring we don't accidentlly attempt to use "stale" pages.
            WASession.ClearActivePages();

            ILFEntry srcELFEntry;
            //verify that we are pasting ONLY Documents onto a Document
            foreach (int srcID in srcIDArr)
            {
                srcELFEntry = WASession.OpenEntries.GetEntry(repository, srcID, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                // If any source is missing or not a document, nothing is copied and no error is
                // raised.
                if ((srcELFEntry == null) || (srcELFEntry.EntryType != Entry_Type.ETT_DOCUMENT))
                {
                    return;
                }
            }

            //Perform the copy of pages or return error 
            tgtLFDoc.LockObject(Lock_Type.LCT_PESSIMISTIC);
            LFDocumentPages tgtPages = tgtLFDoc.Pages;
            tgtPages.LockObject(Lock_Type.LCT_PESSIMISTIC);
            LFDocument srcDoc = null;
            bool locked = false;
            try
            {
                // Sources are handled last to first at the same index, so for a tgtPage in range
                // the final order matches srcIDArr: B goes to 3, then A to 3, giving A, B. When
                // the index appends instead, the last source ends up first.
                for (int i = srcIDArr.Length - 1; i >= 0; i--)
                {
                    // Number of sources already finished; with 3 sources and i = 2 it is 0.
                    int converted = srcIDArr.Length - i - 1;

                    // A cancel ends the loop and is reported as FINISHED.
                    if (m_state == ClipboardState.ABORTED)
                    {
                        m_state = ClipboardState.FINISHED;
                        break;
                    }

                    srcDoc = (LFDocument)WASession.OpenEntries.OpenEntry(repository, srcIDArr[i], OpenOption.UseCached, ShortcutOption.FollowShortcut);

                    // A copy only needs an optimistic lock on the source; a move changes it, so it
                    // takes a pessimistic lock.
                    if (!delSrc)
                        srcDoc.LockObject(Lock_Type.LCT_OPTIMISTIC);
                    else
                        srcDoc.LockObject(Lock_Type.LCT_PESSIMISTIC);
                    locked = true;
                    LFDocumentPages srcPages = srcDoc.Pages;

                    int destIndex = tgtPage > 0 && tgtPage <= tgtPages.Count + 1 ? tgtPage : (tgtPages.Count + 1) ;
                    int pageCount = srcPages.Count;

                    if (delSrc)
                    {
                        srcPages.MarkAllPages();
                        srcPages.MoveMarkedPages(destIndex, tgtPages);
                    }
                    else
                    {
                        // Copies one page at a time from last to first at a fixed index, which
                        // keeps their order: pages 3, 2, 1 each inserted at 5 end up as 1, 2, 3.
                        int serverPageIndex = srcPages.Count;
                        for (int j = srcPages.Count; j >= 1; --j)
                        {
                            srcPages.UnmarkAllPages();
                            srcPages.MarkPageByIndex(j);

                            srcPages.CopyMarkedPages(destIndex, tgtPages);

                            // Adds the finished share of this document's pages to the finished
                            // documents; with 2 sources, the first of them, 4 pages and the second
                            // page done, (0 + 2/4) * 100 / 2 = 25.
                            m_percent = Math.Min(100, Convert.ToInt32((converted + (pageCount - serverPageIndex + 1D) / pageCount) * 100D / srcIDArr.Length));
                            Thread.Sleep(0);

                            --serverPageIndex;
                        }
                    }

                    tgtPages.Update();
                    tgtLFDoc.Update();
                    srcDoc.UnlockObject();
                    locked = false;

                    // Whole documents done; with 3 sources and i = 2 it is 33.
                    m_percent = Math.Min(100, Convert.ToInt32(((srcIDArr.Length - i) * 100D) / srcIDArr.Length));
                }
                m_percent = 100;
                m_state = ClipboardState.FINISHED;
            }
            catch (Exception e)
            {
                // Unlocks the source only if it was locked in this iteration and not unlocked yet.
                if (locked)
                    srcDoc.UnlockObject();
                throw e;
            }
            finally
            {
                tgtPages.UnlockObject();
                tgtLFDoc.UnlockObject();
            }

        }

        /// <summary>
        /// Moves the marked pages to tgtPage. Within one document a single pessimistically locked
        /// object is both source and target. Between documents both are locked, and the source is
        /// reopened with DiscardCached instead of the cached copy.
        /// </summary>
        private bool MovePagesEx(string repository, int srcDocID, int[] markedPages, int tgtDocID, int tgtPage)
        {
            LFDocument srcdoc = null;
            LFDocumentPages srcPages = null;

            LFDocument destdoc = null;
            LFDocumentPages destPages = null;

            bool success = true;
            WASession.ConnectionManager.GetRepositoryByName(repository);
            WASession.ClearActivePages();

            try
            {
                if (srcDocID == tgtDocID)
                { // we're copying within the same doc
                    destdoc = (LFDocument)WASession.OpenEntries.OpenEntry(repository, tgtDocID, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                    destdoc.LockObject(Lock_Type.LCT_PESSIMISTIC);
                    destPages = destdoc.Pages;

                    foreach (int page in markedPages)
                    {
                        destPages.MarkPageByIndex(page);
                    }

                    destPages.MoveMarkedPages(tgtPage, destPages);

                    destPages.Update();
                    destdoc.Update();
                    destdoc.UnlockObject();
                }
                else
                {
                    srcdoc = (LFDocument)WASession.OpenEntries.OpenEntry(repository, srcDocID, OpenOption.DiscardCached, ShortcutOption.FollowShortcut);
                    srcdoc.LockObject(Lock_Type.LCT_PESSIMISTIC);
                    destdoc = (LFDocument)WASession.OpenEntries.GetEntry(repository, tgtDocID, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                    destdoc.LockObject(Lock_Type.LCT_PESSIMISTIC);

                    srcPages = srcdoc.Pages;
                    foreach (int page in markedPages)
                    {
                        srcPages.MarkPageByIndex(page);
                    }

                    destPages = destdoc.Pages;

                    srcPages.MoveMarkedPages(tgtPage, destPages);

                    destPages.Update();
                    destdoc.Update();

                    srcdoc.UnlockObject();
                    destdoc.UnlockObject();
                }
            }
            catch (Exception e)
            {
                // Make sure that if any error occurs, we unlock the objects we have locked.
                if (srcdoc != null && srcdoc.IsLocked) { srcdoc.UnlockObject(); }
                // Both locks are released when an error occurs before the normal unlock, and then
                // the error is rethrown.
                if (destdoc != null && destdoc.IsLocked) { destdoc.UnlockObject(); }
                throw e;
            }
            return success;
        }

        /// <summary>
        /// An explicit "tgtPage" parameter wins. Otherwise a page target means the page after the
        /// bookmarked one, so pageid 4 gives 5. Anything else gives 0, which the clamping routines
        /// treat as append.
        /// </summary>
        private int GetTargetIndex(Dictionary<string, object> cmdParams, ClipboardTarget target)
        {
            if (cmdParams.ContainsKey("tgtPage"))
            {
                return Convert.ToInt32(cmdParams["tgtPage"]);
            }
            else if (target.type == ClipboardItemType.PAGES)
            {
                PageClipboardEntry tgtBookmark = (target.item as PageClipboardEntry);
                if (tgtBookmark != null)
                {
                    return tgtBookmark.pageid + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Keeps an index from 1 to Count+1 and otherwise appends; with 5 pages, 0 becomes 6.
        /// </summary>
        private int CorrectTargetIndex(int desiredIndex, LFDocumentPages tgtPages)
        {
            if (desiredIndex > 0 && desiredIndex <= tgtPages.Count + 1)
            {
                return desiredIndex;
            }
            else
            {
                return tgtPages.Count + 1;
            }
        }

        /// <summary>
        /// A document target receives the chosen versions as pages. A folder target gets one new
        /// document per version, named with DOC_NAME_AND_REV_FORMATTER. Progress rises by 100 /
        /// count per version in integer division, so 3 versions add 33 each.
        /// </summary>
        private void CopyVersions(string repository, EntryClipboardEntry srcEntry, ClipboardEntry tgtEntry)
        {
            LFDocument srcDoc = (LFDocument)WASession.OpenEntries.OpenEntry(repository, srcEntry.EntryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            int[] versions = srcEntry.versions;
            if(srcDoc != null && versions != null )
            {
                ILFEntry tgtLFEntry = WASession.OpenEntries.OpenEntry(repository, tgtEntry.EntryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                if ( tgtLFEntry.EntryType == Entry_Type.ETT_DOCUMENT)
                {
                    CopyVersionsToDoc(repository, srcEntry, tgtEntry, tgtLFEntry as LFDocument);
                }
                else
                {
                    LFVersionControlInfo vcInfo = srcDoc.VersionControlInfo;
                    string newDocNameFormater = Resources.StringTable.GetString("DOC_NAME_AND_REV_FORMATTER");
                    Entry_Namespace_Flag vcTargetFlags = Entry_Namespace_Flag.ENF_COPY_CONTENT;

                    int percentInc = 100/versions.Length;
                    foreach( int oneVer in versions)
                    {
                        string newDocName = string.Format(newDocNameFormater, srcDoc.Name, oneVer);
                        vcInfo.CopyRevision(oneVer, newDocName, tgtLFEntry as LFFolder, (int)vcTargetFlags);
                        m_percent += percentInc;
                    }
                }
                

            }
        }
        /// <summary>
        /// Clamps the start index once, then inserts all pages of each version there and advances
        /// the index by that version's page count. Starting at 2 with a 3-page version, the next
        /// version starts at 5.
        /// </summary>
        private void CopyVersionsToDoc(string repository, EntryClipboardEntry srcEntry, ClipboardEntry tgtEntry, LFDocument tgtDoc)
        {
            LFDocument srcDoc = (LFDocument)WASession.OpenEntries.OpenEntry(repository, srcEntry.EntryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            int[] versions = srcEntry.versions;
            if (srcDoc != null && versions != null)
            {
                LFVersionHistory vcHist = srcDoc.VersionControlInfo.VersionHistory;
                LFDocumentPages tgtDocPages = tgtDoc.Pages;

                tgtEntry.targetPageIndex = CorrectTargetIndex(tgtEntry.targetPageIndex, tgtDocPages);

                int percentInc = 100/versions.Length;

                foreach (int verNbr in versions)
                {
                    LFDocumentVersion documentVersion = vcHist.get_Item(verNbr);
                    LFDocumentPages pageCollection = documentVersion.Pages;
                    pageCollection.MarkAllPages();
                    pageCollection.CopyMarkedPages(tgtEntry.targetPageIndex, tgtDocPages);

                    tgtEntry.targetPageIndex += pageCollection.Count;
                    m_percent += percentInc;
                }

            }
        }



        public void Dispose()
        {
        }
    }



}
