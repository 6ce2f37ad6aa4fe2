using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Threading;


using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Snapshot handed to the client; State holds the DeleteState as an int. entryId is the
    /// ';'-joined list of IDs deleted so far.
    /// </summary>
    public class DeleteStatus
    {
        public string entryId = string.Empty;
        public int entryCount;
        public int ParentFolderId;
        public string ParentFullPath;
        public int Percent;
        public DeleteState State;
        public string errorMessage = string.Empty;
        public int[] linkedIDs;
        public int[] entryIds;

        public DeleteStatus()
        {
        }

        public DeleteStatus(string entryId, int entryCount, int parentFolderId, string parentFullPath, int percent, DeleteState state, string errorMessage, int[] linkedIds)
        {
            this.entryId = entryId;
            this.entryCount = entryCount;
            this.ParentFolderId = parentFolderId;
            this.ParentFullPath = parentFullPath;
            this.Percent = percent;
            this.State = state;
            this.errorMessage = errorMessage;
            this.linkedIDs = linkedIds;
        }
    }

    /// <summary>
    /// Deletes one request's entries on a background thread while status fields are polled from
    /// other requests. Fields are shared without locks, so readers see values that are approximate
    /// but settle at the end.
    /// </summary>
    public class DeleteEntriesManager
    {
        private const string DELIMITER = ";";
        private Thread m_thread;
        private string m_repository;
        private string m_entryId;
        private int m_entryCount;
        private int m_parentFolderId;
        private string m_parentFullPath;
        private string m_errorMessage;
        private List<string> m_entries;
        private string failedEntryName;
        private int m_percent;
        private DeleteState m_state;
        private WebAccessSession WASession;
        private DateTime m_datetime;
        private int m_auditReasonID;
        private string m_auditComment;
        private List<int> m_LinkedEntries;

        public DateTime DateTime
        {
            get
            {
                return m_datetime;
            }
        }

        /// <summary>
        /// Gets a data structure containing the status of the delete operation.
        /// </summary>
        public DeleteStatus Status
        {
            //Returns the status, errors, etc of the delete
            get
            {
                
                return new DeleteStatus(m_entryId, m_entryCount, m_parentFolderId, m_parentFullPath, m_percent, m_state, m_errorMessage, m_LinkedEntries.ToArray());
            }
        }

        /// <summary>
        /// Gets or sets an error that appears to be an Error Object error
        /// </summary>
        public string InnerError
        {
            get;
            set;  
        }

        /// <summary>
        /// Must be constructed on a request thread, because HttpContext.Current.Session is read
        /// here and is unavailable on the worker thread.
        /// </summary>
        public DeleteEntriesManager()
        {
            this.m_datetime = DateTime.Now;
            this.m_state = DeleteState.NOT_STARTED;
            this.m_LinkedEntries = new List<int>();
            this.WASession = WebAccessSession.GetSessionObject(HttpContext.Current.Session);
            this.m_auditReasonID = -1;
            this.m_auditComment = "";
        }

        /// <summary>
        /// Delete Entries Manager allows us to asynchronously delete entries while asynchronous tracking their progress on the server
        /// </summary>
        /// <param name="repository">The repository to delete from</param>
        /// <param name="entries">Semi-colon separated list of entries to delete</param>
        public DeleteEntriesManager(string repository, string entries, int reasonID, string comment):this()
        {
            //The delimited list is separated by a semi-colon, but we can customize this at any time
            if (!string.IsNullOrEmpty(entries))
            {
                m_repository = repository;
                m_entries = new List<string>(entries.Split(DELIMITER.ToCharArray()));
                this.m_thread = new Thread(new ThreadStart(DoDeletion));
                // The worker copies the request culture so that StringTable messages come out in
                // the user's language.
                this.m_thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                this.m_thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                this.m_auditReasonID = reasonID;
                this.m_auditComment = comment;
            }
        }



        /// <summary>
        /// Performs the actual deletion on the collection of entries passed in by the client.
        /// </summary>
        private void DoDeletion()
        {
            try
            {
                LFSO91Lib.ILFEntry en = null;
                LFSO91Lib.LFDocument lfacEntry = null;
                int entryCount = this.m_entries.Count;
                Repository rh = WASession.ConnectionManager.GetRepositoryByNameEx(this.m_repository);
                LFSO91Lib.LFDatabase db = rh.DB;
                LFSO91Lib.LFConnection conn = rh.Conn;

                //Set state to deleting so the re-entrant method doesn't attempt to re-enter
                m_state = DeleteState.DELETING;

                int failedToDeleteCount = 0;
                UndoEntry[] undoentries = new UndoEntry[m_entries.Count];
                int temp = -1;
                m_entryId = string.Empty;
                m_entryCount = 0;
                // When the list has entries, this is never a division by zero, because only
                // non-empty lists start a thread.
                double relStepPerEntry = 100.0 / entryCount;
                double curPct = 0;
                // Iterating backwards keeps RemoveAt(i) from shifting entries that have not yet
                // been visited.
                for (int i = m_entries.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        if (this.m_state == DeleteState.ABORTED)
                        {
                            AbortOperation(db, undoentries, failedToDeleteCount);
                            return;
                        }

                        en = null;
                        en = db.GetEntryByID(Convert.ToInt32(m_entries[i]));
                        // Non-folders are skipped here and left in the list for the second pass.
                        if (en.EntryType != EntryType.FL_TYPE_FOLDER)
                            continue;

                        temp = en.ID;
                        LFSO91Lib.LFFolder parent = en.ParentFolder;
                        m_parentFolderId = parent.ID;
                        m_parentFullPath = parent.FullPath;

                        // Deletion is asynchronous; the progress object is polled every 250 ms.
                        // Partial progress counts only within this entry's share, e.g. 25 +
                        // 25*40/100 = 35%.
                        LFSO91Lib.ILFProgress progress = en.DeleteEx(0);
                        while (!progress.IsComplete)
                        {
                            if (this.m_state == DeleteState.ABORTED)
                            {
                                // Regardless of whether the cancel is successful or not, this particular progress
                                // object is irrelevant.
                                progress.Cancel();
                                AbortOperation(db, undoentries, failedToDeleteCount);
                                progress.Dispose();
                                return;
                            }
                            progress.Refresh();

                            this.m_percent = Math.Min(100, Convert.ToInt32(curPct + (relStepPerEntry * ((double)progress.Percentage / 100))));
                            //checks every 0.25 sec if not yet completed
                            System.Threading.Thread.Sleep(250);
                        }

                        bool folderFailed = progress.Errors.Count > 0;
                        progress.Dispose();
                        if (folderFailed)
                            throw new Exception();

                        m_entries.RemoveAt(i);
                        m_entryId = (m_entryCount == 0) ? temp.ToString() : m_entryId + DELIMITER + temp.ToString();
                        m_entryCount++;
                        curPct += relStepPerEntry;
                        m_percent = Math.Min(100, Convert.ToInt32(curPct));
                    }
                    catch (Exception)
                    {
                        // A failed folder is also removed from the list, so the document pass does
                        // not retry it. No name or InnerError is recorded for it.
                        m_entries.RemoveAt(i);
                        failedToDeleteCount++;
                        curPct += relStepPerEntry;
                        m_percent = Math.Min(100, Convert.ToInt32(curPct));
                    }
                }
                
                // Index i here matches undoentries[i] because, after the folder removals, this
                // loop starts fresh over the remaining list.
                for (int i = 0; i < m_entries.Count; i++)
                {
                    try
                    {
                        if (this.m_state == DeleteState.ABORTED)
                        {
                            AbortOperation(db, undoentries, failedToDeleteCount);
                            return;
                        }

                        en = null;
                        en = db.GetEntryByID(Convert.ToInt32(m_entries[i]));

                        if (en.EntryType == EntryType.FL_TYPE_DOCUMENT)
                        {
                            lfacEntry = (LFSO91Lib.LFDocument)en;
                            LFSO91Lib.ILFPLockData pLock = lfacEntry.PLockData;
                            // Locked entries count as failed without throwing. Only the last such
                            // name is kept for the single-failure message.
                            if (pLock.IsLocked)
                            {
                                this.failedEntryName = en.Name;
                                failedToDeleteCount++;
                                continue;
                            }
                            //Check and see if entry has links, since deleting that document will alter the links
                            // on another document being viewed in client 
                            LFSO91Lib.LFDocument doc = lfacEntry as LFSO91Lib.LFDocument;
                            LFSO91Lib.ILFCollection links = ((LFSO91Lib.ILFDocument)(doc)).FindLinks();
                            // IDs of documents on the other side of a link are collected once
                            // each, so cached copies open in the client can be refreshed
                            // afterwards.
                            foreach (LFSO91Lib.LFEntryLink link in links)
                            {
                                LFSO91Lib.LFDocument source = link.Source;
                                LFSO91Lib.LFDocument target = link.Target;
                                if(source.ID != en.ID && !m_LinkedEntries.Contains(source.ID))
                                    m_LinkedEntries.Add(source.ID);
                                if(target.ID != en.ID && !m_LinkedEntries.Contains(target.ID))
                                    m_LinkedEntries.Add(target.ID);
                            }
                        }
                        else if (en.IsLocked)
                        {
                            this.failedEntryName = en.Name;
                            failedToDeleteCount++;
                            continue;
                        }

                        temp = en.ID;
                        LFSO91Lib.LFFolder par = en.ParentFolder;
                        m_parentFolderId = par.ID;
                        m_parentFullPath = par.FullPath;
                        // The undo record is created before deletion and is cleared again if the
                        // delete is cancelled midway.
                        undoentries[i] = new UndoEntry(en.ID, en.FullPath, en.Name);
                        
                        // Audit is reported only for a positive reason ID; the default of -1 skips
                        // it. The report is made before the delete starts.
                        if (this.m_auditReasonID > 0)
                        {
                            // Only relevant for doc, page, sections and folders. 
                            // Other entries which don't recognize Audit events will just ignore it.
                            ReportAuditEvent(rh, en, this.m_auditReasonID, this.m_auditComment, Audit_Event.FL_AUDIT_EVENT_DELETE);
                        }
                        

                        LFSO91Lib.ILFProgress progress = en.DeleteEx(0);
                        while (!progress.IsComplete)
                        {
                            if (this.m_state == DeleteState.ABORTED)
                            {
                                // Regardless of whether the cancel is successful or not, this particular progress
                                // object is irrelevant.
                                progress.Cancel();
                                undoentries[i] = null;
                                AbortOperation(db, undoentries, failedToDeleteCount);
                                progress.Dispose();
                                return;
                            }
                            progress.Refresh();

                            this.m_percent = Math.Min(100, Convert.ToInt32(curPct + (relStepPerEntry * ((double)progress.Percentage / 100))));
                            //checks every 0.25 sec if not yet completed
                            System.Threading.Thread.Sleep(250);
                        }
                        // Check if there are error conditions and react to them appropriately
                        if (progress.Errors.Count > 0)
                        {
                            // Errors is a 1-based collection, so index 1 is the first error.
                            LFSO91Lib.ILFErrorObject errObj = progress.Errors[1] as LFSO91Lib.ILFErrorObject;
                            this.InnerError = ErrorHandler.GetErrorObjectMessage(errObj);
                            throw new Exception(errObj.ErrorString);
                        }

                        progress.Dispose();
                        m_entryId = (m_entryCount == 0) ? temp.ToString() : m_entryId + DELIMITER + temp.ToString();
                        m_entryCount++;
                    }
                    catch (Exception e)
                    {
                        this.InnerError = ErrorHandler.Standardize(e).Message;
                        failedToDeleteCount++;
                    }
                    finally
                    {
                        // Progress advances by one step whether the entry succeeded, failed or was
                        // skipped as locked.
                        curPct += relStepPerEntry;
                        m_percent = Math.Min(100, Convert.ToInt32(curPct));
                    }
                }
                GenerateErrorMessage(failedToDeleteCount);

                // Pushed even when some entries failed; slots for entries that were not deleted
                // stay null.
                PushUndoEvent(db, undoentries);

                m_percent = 100;
                m_state = DeleteState.FINISHED;
            }
            catch (Exception e)
            {
                m_errorMessage = ErrorHandler.Standardize(e).Message;
                m_state = DeleteState.FAILED;
                // Not rethrown: on the worker thread there is no handler above it, so the
                // failure is reported through the status instead.
            }
            finally
            {
                // Runs on every exit path, including abort, so linked documents get refreshed.
                WASession.RefreshCachedEntriesIfOpened(m_repository,  m_LinkedEntries.ToArray());
            }
        }


        /// <summary>
        /// If no available reason matches the ID, the event is still reported, just without a
        /// reason.
        /// </summary>
        static private void ReportAuditEvent(Repository repo, LFSO91Lib.ILFEntry en, int auditReasonID, string auditComment, LFSO91Lib.Audit_Event eventType)
        {
            LFSO91Lib.LFAuditEvent auditEvent = new LFSO91Lib.LFAuditEventClass();
            ILFCollection auditReasons = repo.Conn.GetAvailableAuditReasons(eventType);

            foreach (LFSO91Lib.LFAuditReason ar in auditReasons)
            {
                if (ar.ID == auditReasonID)
                {
                    auditEvent.SetAuditReason(ar);
                    break;
                }
            }
            auditEvent.EventType = eventType;
            auditEvent.ReportAuditEvent(en, auditComment);
        }
        
        private void GenerateErrorMessage(int failedToDeleteCount)
        {
            if (failedToDeleteCount > 0)
            {
                if (failedToDeleteCount > 1)
                    this.m_errorMessage = String.Format(StringTable.GetString("ENTRIES_FAILED_TO_DELETE_FORMATTER"), failedToDeleteCount.ToString());
                else
                    this.m_errorMessage = string.IsNullOrEmpty(this.failedEntryName) ? StringTable.GetString("ONE_ENTRY_FAILED_TO_DELETE") : String.Format(StringTable.GetString("X_IS_FAILED_TO_DELETE_FORMATTER"), this.failedEntryName);

                if (!String.IsNullOrEmpty(this.InnerError))
                    this.m_errorMessage += "<br /><br />" + this.InnerError;
            }
        }

        /// <summary>
        /// Cancelling reports failures, keeps undo for what was already deleted, and ends in
        /// FINISHED, not ABORTED, so the map cleanup treats it as done.
        /// </summary>
        private void AbortOperation(LFSO91Lib.LFDatabase db, UndoEntry[] undoentries, int failedToDeleteCount)
        {
            GenerateErrorMessage(failedToDeleteCount);
            PushUndoEvent(db, undoentries);
            this.m_state = DeleteState.FINISHED;
        }

        private void PushUndoEvent(LFSO91Lib.LFDatabase db, UndoEntry[] undoentries)
        {
            // Undo is offered only when the repository uses a recycle bin.
            if (db.DatabaseOptions.UseRecycleBin)
                WASession.UndoManager.PushUndoEvent(m_repository, new UndoContents(UndoCommand.DELETE, undoentries, UndoItemType.ENTRIES));
        }

        #region PublicFunctions
        /// <summary>
        /// Begins deletion
        /// </summary>
        public void StartDeletion()
        {
            //Nothing to delete, so finish right away
            if (this.m_thread == null)
            {
                this.m_percent = 100;
                this.m_state = DeleteState.FINISHED;
            }
            else
            {
                // Set before the thread starts so a poll right after this call never sees
                // NOT_STARTED.
                m_state = DeleteState.DELETING;
                m_thread.Start();
            }
        }
        public DeleteState State
        {
            get { return this.m_state; }
        }

        public int Percent
        {
            get { return this.m_percent; }
        }

        public void CancelDelete()
        {
            this.m_state = DeleteState.ABORTED;
        }
        #endregion PublicFunctions

    }

    /// <summary>
    /// Delete Serve Manager keeps track of all the active delete processes on the Application Server
    /// </summary>
    public class DeleteServiceManager
    {
        private void initDeleteServiceManager()
        {
        }

        /// <summary>
        /// Static and shared by all sessions. A plain Dictionary guarded by locking on itself,
        /// since requests and timer callbacks touch it at the same time.
        /// </summary>
        private static Dictionary<int, DeleteEntriesManager> m_deleteMap = new Dictionary<int, DeleteEntriesManager>();

        /// <summary>
        /// DeleteServerManger is a singleton
        /// </summary>
        private DeleteServiceManager()
        {
            initDeleteServiceManager();
        }

        private readonly static DeleteServiceManager instance = new DeleteServiceManager();

        public static DeleteServiceManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// 600000 ms is both the timer period and the minimum age before an unpolled request is
        /// dropped.
        /// </summary>
        private const int PERMANENT_TIMER_INTERVAL = 600000; // 10 mins
        private static System.Threading.Timer m_permanentGarbage_timer = null;
        /// <summary>
        /// Cleans up the specified delete manager from the map
        /// </summary>
        /// <param name="token">The token associated with the delete manager</param>
        private static void AddGarbage(int token)
        {
            
            // Removes the manager from the map and stops the timer when the map becomes empty.
            // Removal does not stop a running thread.
            lock (m_deleteMap)
            {
                if (m_deleteMap.ContainsKey(token))
                {
                    try
                    {
                        m_deleteMap.Remove(token);
                        if (m_deleteMap.Count < 1 && m_permanentGarbage_timer != null)
                        {
                            m_permanentGarbage_timer.Dispose();
                            m_permanentGarbage_timer = null;
                        }
                    }
                    catch (Exception) // Do nothing; this is harmless
                    { }
                }
            }
        }

        /// <summary>
        /// Cleans up old delete requests if the client never calls back to receive the status
        /// </summary>
        /// <param name="o">Object for the timer to pass in, but no meaning to us.  We need it as a parameter to satisfy the template</param>
        private static void PermanentGarbageTimerCallBack(object o)
        {
            List<int> tokens = new List<int>();
            DateTime now = System.DateTime.Now;
            lock (m_deleteMap)
            {
                foreach (KeyValuePair<int, DeleteEntriesManager> kvp in m_deleteMap)
                {
                    TimeSpan t = now - kvp.Value.DateTime;
                    // A request still DELETING is never dropped, however old it is.
                    if (t.TotalMilliseconds >= PERMANENT_TIMER_INTERVAL && kvp.Value.State != DeleteState.DELETING)
                    {
                        tokens.Add(kvp.Key);
                    }
                }
                for (int i = 0; i < tokens.Count; i++)
                    m_deleteMap.Remove(tokens[i]);
                if (m_deleteMap.Count < 1 && m_permanentGarbage_timer != null)
                {
                    m_permanentGarbage_timer.Dispose();
                    m_permanentGarbage_timer = null;
                }
            }
        }

        #region PublicMethods

        public int StartDelete(string repository, string entries)
        {
            ConnectionManager cm = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
            //Get the repository 
            Repository rh = cm.GetRepositoryByNameEx(repository);
            //Generate a token to send back
            //This token can be a problem if there are two identical requests made at the same time.  However, this is not that likely....
            int token = (HttpContext.Current.Session.SessionID.GetHashCode() + repository.GetHashCode() + entries.GetHashCode() + DateTime.Now.GetHashCode());

            
            //Now launch the delete thread...
            DeleteEntriesManager dem = new DeleteEntriesManager(repository, entries, -1, "");
            // Registered before starting, so a status poll can find it at once.
            lock (m_deleteMap)
            {
                m_deleteMap.Add(token, dem);
                dem.StartDeletion();
                if (m_permanentGarbage_timer == null) m_permanentGarbage_timer =
                        new System.Threading.Timer(PermanentGarbageTimerCallBack, null, PERMANENT_TIMER_INTERVAL, PERMANENT_TIMER_INTERVAL);
            }
            return token;
        }

        public int StartDelete(string repository, string entries, int reasonID, string comment)
        {
            ConnectionManager cm = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
            //Get the repository 
            Repository rh = cm.GetRepositoryByNameEx(repository);
            //Generate a token to send back
            //This token can be a problem if there are two identical requests made at the same time.  However, this is not that likely....
            int token = (HttpContext.Current.Session.SessionID.GetHashCode() + repository.GetHashCode() + entries.GetHashCode() + DateTime.Now.GetHashCode());

            //Now launch the delete thread...
            DeleteEntriesManager dem = new DeleteEntriesManager(repository, entries, reasonID, comment);
            lock (m_deleteMap)
            {
                m_deleteMap.Add(token, dem);
                dem.StartDeletion();
                if (m_permanentGarbage_timer == null) m_permanentGarbage_timer =
                        new System.Threading.Timer(PermanentGarbageTimerCallBack, null, PERMANENT_TIMER_INTERVAL, PERMANENT_TIMER_INTERVAL);
            }
            return token;
        }

        public DeleteStatus GetDeleteProgress(int token)
        {
            lock (m_deleteMap)
            {
                if (m_deleteMap.ContainsKey(token))
                {
                    DeleteStatus ds = GetReturnValue(token);
                    // Once FINISHED, the status is returned one last time and the entry is removed;
                    // later polls get null.
                    if(m_deleteMap[token].State == DeleteState.FINISHED)
                    {
                        AddGarbage(token);
                    }
                    return ds;
                }
            }
            return null;
        }

        public DeleteStatus CancelDelete(int token)
        {
            DeleteEntriesManager dem = null;
            lock (m_deleteMap)
            {
                if (m_deleteMap.ContainsKey(token))
                {
                    dem = m_deleteMap[token];
                    // The manager is removed before it is told to abort, so the client cannot poll
                    // further progress; the returned status is read at once.
                    AddGarbage(token);
                }
            }
            if (dem != null)
            {
                dem.CancelDelete();
                return dem.Status;
            }
            return null;
        }

        public DeleteStatus GetReturnValue(int token)
        {
            lock (m_deleteMap)
            {
                if (m_deleteMap.ContainsKey(token))
                {
                    DeleteEntriesManager dem = m_deleteMap[token];
                    return dem.Status;
                }
            }
            return null;
        }
        #endregion PublicMethods

        #region Jobs of a repository connection

        private readonly WARepository m_repo;

        /// <summary>The delete jobs of one repository connection, each known by its token.</summary>
        public DeleteServiceManager(WARepository repo)
        {
            m_repo = repo;
        }

        private Obnevio.WebAccess.WebStorage.IStorageCell<DeleteStatus> StatusCell(Token token)
        {
            return Obnevio.WebAccess.WebStorage.StateServerExtensions.GetStorage<DeleteStatus>(m_repo.WebStorage, "DeletionStatus/" + token,
                Obnevio.WebAccess.WebStorage.WebStorageTech.Local, Obnevio.WebAccess.WebStorage.WebStorageType.Session);
        }

        /// <summary>Starts deleting the entries in the background (purge: past the recycle bin) and gives the job's token.</summary>
        public Token StartDelete(string repository, int[] entryIds, int reasonID, string comment, bool purge)
        {
            DeleteEntriesJob job = new DeleteEntriesJob(m_repo, entryIds, reasonID, comment, purge);
            Obnevio.WebAccess.WebStorage.IStorageCell<DeleteStatus> status = StatusCell(job.Token);
            status.Write(new DeleteStatus { State = DeleteState.NOT_STARTED, entryIds = new int[0] });
            job.StartDeletion(status);
            return job.Token;
        }

        public DeleteStatus GetDeleteProgress(Token token)
        {
            return StatusCell(token).Read();
        }

        /// <summary>The errors the job met, in the order it met them.</summary>
        public IEnumerable<string> GetDeleteErrors(Token token)
        {
            IDictionary<string, string> errors = Obnevio.WebAccess.WebStorage.StateServerExtensions.GetDictionary<string>(m_repo.WebStorage, "DeletionErrors/" + token, true,
                Obnevio.WebAccess.WebStorage.WebStorageTech.Local, Obnevio.WebAccess.WebStorage.WebStorageType.Session);
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>(errors);
            list.Sort((a, b) => int.Parse(a.Key).CompareTo(int.Parse(b.Key)));
            return list.ConvertAll(kv => kv.Value);
        }

        /// <summary>Asks the job to stop; the entries deleted so far stay deleted.</summary>
        public DeleteStatus CancelDelete(Token token)
        {
            WATaskManager.CancelTask(m_repo, token);
            return GetDeleteProgress(token);
        }

        #endregion
    }
}
