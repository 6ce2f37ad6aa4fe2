/*
 * Tracks a user's recently opened documents and folders. RecentEntryBuffer first writes each visit
 * as a JSON RecentEntryInfo row into per-session dictionaries in shared Redis web storage and
 * queues the repository with the RecentEntryUpdater singleton. A timer in the updater periodically
 * takes the queued repositories and flushes each buffer into the repository's recent-documents and
 * recent-folders user areas through RecentEntries.RecordRecentEntry, keeping at most the user's
 * configured number of newest entries. RecentEntries also creates those areas on first use and
 * then migrates the older list kept in user settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;
using System.Web.Configuration;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One buffered visit, stored as JSON in the session's buffer; lastAccess is UTC and orders the
    /// buffer when it is read back.
    /// </summary>
    [Serializable]
    public class RecentEntryInfo
    {
        public int entryId { get; set; }
        public RecentOpenType openType { get; set; }
        public DateTime lastAccess { get; set; }
    }

    public class RecentEntries
    {
        const string RecentDocumentsAreaName = "{CB414B2B-F51B-4cef-ACF1-C54ACA333A40}";
        const string RecentFoldersAreaName = "{136B6655-20F0-427C-8C12-A854BC23C50E}";
        /// <summary>
        /// Writes the open type into the entry's row, in the documents area for documents and the
        /// folders area for any other entry type. It then moves that row to the bottom, so the most
        /// recently recorded entry ends up last.
        /// </summary>
        public static void RecordRecentEntry(WARepository repo, EntryInfo entry, RecentOpenType openType)
        {
            UserAreaInfo recent = entry.EntryType == EntryType.Document ? repo.RecentDocuments : repo.RecentFolders;
            UserAreaEntryInfo palEntry = null;
            try
            {
                palEntry = UserArea.GetUserAreaEntryInfo(recent, entry.Id, repo.Session);
                palEntry.Data = openType.ToString();
                palEntry.Save();
            }
            catch (ObnevioRepositoryException e)
            {
                // Any repository error other than code 9001 is passed on; with 9001 a new row is
                // created for the entry instead.
                if (e.ErrorCode != 9001)
                {
                    throw;
                }
                palEntry = UserArea.CreateUserAreaEntryInfo(recent, entry.Id, repo.Session);
                palEntry.Data = openType.ToString();
                palEntry.Save();
            }
            palEntry.MoveToBottom();
        }

        /// <summary>
        ///  Gets the area with the specified ID. If one does not exist, an area is created.
        /// </summary>
        /// <param name="repo"></param>
        /// <returns>The recent documents user area</returns>
        public static UserAreaInfo GetOrCreateRecentDocumentsArea(WARepository repo)
        {
            UserAreaInfo recentDocuments;
            // Any exception from the lookup, not only a missing area, sends control into creating
            // a new area.
            try
            {
                recentDocuments = UserArea.GetInfo(RecentDocumentsAreaName, repo.Session);
            }
            catch (Exception)
            {
                recentDocuments = UserArea.Create(new UserAreaInfo() { Name = RecentDocumentsAreaName }, repo.Session);

                // Migrate the recent entries once, after the user area has been newly created.
                MigrateRecentEntries(repo, true);
            }
            return recentDocuments;
        }

        /// <summary>
        /// Gets the area with the specified ID. If one does not exist, an area is created.
        /// </summary>
        /// <param name="repo"></param>
        /// <returns>The recent folder user area</returns>
        public static UserAreaInfo GetOrCreateRecentFoldersArea(WARepository repo)
        {
            UserAreaInfo recentFolders;
            try
            {
                recentFolders = UserArea.GetInfo(RecentFoldersAreaName, repo.Session);
            }
            catch (Exception)
            {
                recentFolders = UserArea.Create(new UserAreaInfo() { Name = RecentFoldersAreaName }, repo.Session);

                // Migrate the recent entries once, after the user area has been newly created.
                MigrateRecentEntries(repo, false);
            }
            return recentFolders;
        }

        /// <summary>
        /// Copies the up to 20 old recent items kept in user settings into the user area. Keys are
        /// read from 20 down to 1, for example "[RecentItems]RecentDocument20" first, and because
        /// each recorded entry moves to the bottom, the item under key 1 ends last. An error on one
        /// item is logged and the next is tried; any other error is logged and ends the migration
        /// without throwing.
        /// </summary>
        private static void MigrateRecentEntries(WARepository repo, bool isDocument)
        {
            try
            {
                WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
                for (int i = 20; i >= 1; --i)
                {
                    string oldValue = userSettings[String.Format("[RecentItems]{0}{1}", isDocument ? "RecentDocument" : "RecentFolder", i)];
                    if (!string.IsNullOrEmpty(oldValue))
                    {
                        // The stored value may begin with the repository name or with its display
                        // name. The name is tested first, and whatever remains after the prefix is
                        // what gets looked up as the entry.
                        if (oldValue.StartsWith(repo.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            // repository.Name from user setting would be a name without postfix
                            oldValue = oldValue.Substring(repo.Name.Length);
                        }
                        else if (oldValue.StartsWith(repo.DisplayName, StringComparison.OrdinalIgnoreCase))
                        {
                            // repository.DisplayName from user setting will be a name with the repository postfix
                            oldValue = oldValue.Substring(repo.DisplayName.Length);
                        }
                        if (!string.IsNullOrEmpty(oldValue))
                        {
                            try
                            {
                                EntryInfo entry = Entry.TryGetEntryInfo(oldValue, repo.Session);
                                if (entry != null)
                                {
                                    RecentEntries.RecordRecentEntry(repo, entry, isDocument ? RecentOpenType.Unknown : RecentOpenType.Folder);
                                }
                            }
                            catch (Exception e)
                            {
                                Logger.LogInformationalException(e);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
        }

        /// <summary>
        /// Helper for retrieving the list of recently accessed docs
        /// </summary>
        /// <param name="repo"></param>
        /// <returns>list of values that represent a row from the Recent Documents user area</returns>
        public static int[] GetRecentDocIdsHelper(WARepository repo)
        {
            //flush to make sure
            repo.RecentEntryBuffer.FlushRecentDocuments(repo);

            // The buffer flush just above makes this session's pending visits appear in the
            // listing read here.
            UserAreaInfo recentDocuments = repo.RecentDocuments;
            EntryListingSettings settings = new EntryListingSettings();
            settings.AddColumn(SystemColumn.Id);
            using (UserAreaEntryListing listing = recentDocuments.GetEntryListing(settings))
            {
                // Each row's Id column is converted to int in the area's row order, so the most
                // recently recorded document comes last.
                return listing.Select(row => (int)Convert.ChangeType(row[SystemColumn.Id], typeof(int))).ToArray();
            }
        }
    }

    /// <summary>
    /// Holds one repository session's pending visits. Documents and folders use two separate
    /// dictionaries in shared Redis storage, each keyed by entry id as a string. m_repo supplies
    /// the storage, the name and session id that form the key, and the session.
    /// </summary>
    public class RecentEntryBuffer
    {
        private WARepository m_repo;
        public RecentEntryBuffer(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Failures are only logged, so opening a document does not fail when the buffer cannot be
        /// written. The repository is queued only after the write succeeds.
        /// </summary>
        public void BufferRecentDocument(int docId, RecentOpenType openType)
        {
            try
            {
                // The key holds the repository name and the session id, so only this session's
                // visits share this buffer on any server. The second visit to the same id
                // overwrites the first, keeping one row per entry with the latest time.
                IDictionary<string, string> recentEntryBuffer = m_repo.WebStorage.GetDictionary<string>("RecentDocumentBuffer_Shared/" + m_repo.Name + "/" + m_repo.ASPSessionID, true, WebStorageTech.Redis, WebStorageType.Shared);

                RecentEntryInfo info = new RecentEntryInfo();
                info.entryId = docId;
                info.openType = openType;
                info.lastAccess = DateTime.UtcNow;

                JavaScriptSerializer jsonserializer = new JavaScriptSerializer();
                recentEntryBuffer[docId.ToString()] = jsonserializer.Serialize(info);

                RecentEntryUpdater.Instance.AddRepositoryToPendingList(m_repo);
            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
            }
        }

        /// <summary>
        /// Reads every buffered document visit and sorts the rows oldest first by lastAccess. On an
        /// error it logs and returns the rows read so far, possibly none.
        /// </summary>
        public List<RecentEntryInfo> GetRecentDocumentBuffer()
        {
            List<RecentEntryInfo> ret = new List<RecentEntryInfo>();

            try
            {
                IDictionary<string, string> recentEntryBuffer = m_repo.WebStorage.GetDictionary<string>("RecentDocumentBuffer_Shared/" + m_repo.Name + "/" + m_repo.ASPSessionID, true, WebStorageTech.Redis, WebStorageType.Shared);

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                foreach (string jsonString in recentEntryBuffer.Values.ToList<string>())
                {
                    ret.Add(serializer.Deserialize<RecentEntryInfo>(jsonString));
                }
                ret.Sort(delegate (RecentEntryInfo a, RecentEntryInfo b)
                {
                    return (a.lastAccess == b.lastAccess) ? 0 : (a.lastAccess > b.lastAccess ? 1 : -1);
                });

            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
            }

            return ret;
        }

        /// <summary>
        /// Same steps as BufferRecentDocument, but in the folder dictionary and always with the
        /// Folder open type.
        /// </summary>
        public void BufferRecentFolder(int folderId)
        {
            try
            {
                IDictionary<string, string> recentEntryBuffer = m_repo.WebStorage.GetDictionary<string>("RecentFolderBuffer_Shared/" + m_repo.Name + "/" + m_repo.ASPSessionID, true, WebStorageTech.Redis, WebStorageType.Shared);

                RecentEntryInfo info = new RecentEntryInfo();
                info.entryId = folderId;
                info.openType = RecentOpenType.Folder;
                info.lastAccess = DateTime.UtcNow;

                JavaScriptSerializer jsonserializer = new JavaScriptSerializer();
                recentEntryBuffer[folderId.ToString()] = jsonserializer.Serialize(info);

                RecentEntryUpdater.Instance.AddRepositoryToPendingList(m_repo);
            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
            }
        }

        public List<RecentEntryInfo> GetRecentFolderBuffer()
        {
            List<RecentEntryInfo> ret = new List<RecentEntryInfo>();

            try
            {
                IDictionary<string, string> recentEntryBuffer = m_repo.WebStorage.GetDictionary<string>("RecentFolderBuffer_Shared/" + m_repo.Name + "/" + m_repo.ASPSessionID, true, WebStorageTech.Redis, WebStorageType.Shared);

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                foreach (string jsonString in recentEntryBuffer.Values.ToList<string>())
                {

                    ret.Add(serializer.Deserialize<RecentEntryInfo>(jsonString));
                }

                ret.Sort(delegate (RecentEntryInfo a, RecentEntryInfo b)
                {
                    return (a.lastAccess == b.lastAccess) ? 0 : (a.lastAccess > b.lastAccess ? 1 : -1);
                });

            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
            }

            return ret;
        }

        public void FlushRecentEntries(WARepository repo)
        {
            FlushRecentFolders(repo);
            FlushRecentDocuments(repo);
        }

        /// <summary>
        /// Set once a flush finds buffered rows; nothing in this class sets it back to false.
        /// </summary>
        public bool FlushedRecentDocuments { get; private set; }

        public bool FlushedRecentFolders { get; private set; }

        /// <summary>
        /// Moves the buffered folder visits into the user's recent-folders area and empties the
        /// buffer. Only the newest rows, up to RecentFolderLimit, are considered: with 5 buffered
        /// rows and a limit of 3 the loop visits indices 2, 3 and 4, oldest first, so the newest is
        /// recorded last and sits at the bottom. A row whose entry is gone, or is not a folder or
        /// record series, is skipped without counting toward the limit.
        /// </summary>
        public void FlushRecentFolders(WARepository repo)
        {
            try
            {
                IStateServer webStorage = m_repo.WebStorage;
                List<RecentEntryInfo> recentEntryInfoList = GetRecentFolderBuffer();
                if (recentEntryInfoList.Count == 0)
                    return;

                IDictionary<string, string> recentEntryBuffer = webStorage.GetDictionary<string>("RecentFolderBuffer_Shared/" + m_repo.Name + "/" + m_repo.ASPSessionID, true, WebStorageTech.Redis, WebStorageType.Shared);

                // Set before any row is written, so it is true even if every row later fails.
                FlushedRecentFolders = true;

                WAUserSettings waSettings = repo.SettingsCache.GetUserSettings(repo, true);
                UserAreaInfo recent = repo.RecentFolders;
                int limit = waSettings.RecentFolderLimit;

                // Save settings list starting with the biggest index
                // so that when we save their values into the recent 
                // folder list they will be added in the same order 
                // they appear in the recent folder list.
                for (int i = Math.Max(recentEntryInfoList.Count - limit, 0); i < recentEntryInfoList.Count; i++)
                {
                    if (limit == 0) // user settings have been exceeded
                        break;

                    // Each row has its own try, so one failing entry does not stop the rest.
                    try
                    {
                        EntryInfo entry = Entry.TryGetEntryInfo(recentEntryInfoList[i].entryId, repo.Session);
                        if (entry != null)
                        {
                            if (entry.EntryType == EntryType.Folder || entry.EntryType == EntryType.RecordSeries)
                            {
                                RecentEntries.RecordRecentEntry(repo, entry, recentEntryInfoList[i].openType);
                                limit -= 1;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                    }
                }

                // Clears every buffered row, including those outside the limit window and those
                // that were skipped or failed.
                recentEntryBuffer.Clear();
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
        }

        /// <summary>
        /// Same steps as FlushRecentFolders but for documents, bounded by RecentDocumentLimit and
        /// recording only entries of type Document.
        /// </summary>
        public void FlushRecentDocuments(WARepository repo)
        {
            try
            {
                IDictionary<string, string> recentEntryBuffer = m_repo.WebStorage.GetDictionary<string>("RecentDocumentBuffer_Shared/" + m_repo.Name + "/" + m_repo.ASPSessionID, true, WebStorageTech.Redis, WebStorageType.Shared);
                List<RecentEntryInfo> recentEntryInfoList = GetRecentDocumentBuffer();
                if (recentEntryInfoList.Count == 0)
                    return;

                FlushedRecentDocuments = true;

                WAUserSettings waSettings = repo.SettingsCache.GetUserSettings(repo, true);
                UserAreaInfo recent = repo.RecentDocuments;
                int limit = waSettings.RecentDocumentLimit;

                // Save settings list starting with the biggest index
                // so that when we save their values into the recent 
                // document list they will be added in the same order 
                // they appear in the recent document list.
                for (int i = Math.Max(recentEntryInfoList.Count - limit, 0); i < recentEntryInfoList.Count; i++)
                {
                    if (limit == 0) // user settings have been exceeded
                        break;

                    try
                    {
                        EntryInfo entry = Entry.TryGetEntryInfo(recentEntryInfoList[i].entryId, repo.Session);
                        if (entry != null && entry.EntryType == EntryType.Document)
                        {
                            RecentEntries.RecordRecentEntry(repo, entry, recentEntryInfoList[i].openType);
                            limit -= 1;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                    }
                }

                recentEntryBuffer.Clear();
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
        }
    }

    //To set limit, start, and create job to update the recent documents and folders
    public class RecentEntryUpdater
    {
        /// <summary>
        /// Repositories waiting for a flush, keyed by ASP session id, so repeated visits in one
        /// session queue it once and the latest repository object replaces the earlier one. Every
        /// access locks this dictionary, since request threads add to it while the timer drains it.
        /// </summary>
        Dictionary<string, WARepository> s_reposToFlush = new Dictionary<string, WARepository>();
        private TimerWrapper s_recentEntryTimer;
        private bool s_exitUpdater;

        /// <summary>
        /// A single shared instance; its timer starts only when InitializeTimer is called.
        /// </summary>
        private static readonly RecentEntryUpdater instance = new RecentEntryUpdater();
        public static RecentEntryUpdater Instance
        {
            get
            {
                return instance;
            }
        }

        public void AddRepositoryToPendingList(WARepository repo)
        {
            lock (s_reposToFlush)
            {
                s_reposToFlush[repo.ASPSessionID] = repo;
            }
        }

        /// <summary>
        /// Creates the periodic timer once; later calls do nothing while it exists. The period in
        /// seconds comes from the web config setting UpdateRecentEntriesTimerPeriodSeconds, read
        /// with 15, 1 and int.MaxValue passed, and the first tick waits one full period.
        /// </summary>
        public void InitializeTimer()
        {
            CallTracer.GetCallTracer().TraceMethod();

            if (s_recentEntryTimer == null)
            {
                TimeSpan timeSpan = TimeSpan.FromSeconds(Obnevio.WebAccess.Common.Util.WebServerUtil.GetWebConfigInt("UpdateRecentEntriesTimerPeriodSeconds", 15, 1, int.MaxValue));
                s_recentEntryTimer = new TimerWrapper(new TimerCallback(FlushRecentEntriesCallback), null, timeSpan, timeSpan, "FlushRecentEntriesCallback", "" /* repository name */);
            }
        }

        /// <summary>
        /// Sets the exit flag first, so a flush already running stops at its next check, then
        /// disposes the timer if one was created. From then on FlushRecentEntries returns at once
        /// and queued repositories stay unflushed.
        /// </summary>
        public void ShutdownTimer()
        {
            s_exitUpdater = true;
            s_recentEntryTimer?.Dispose();
        }

        private static int updateRecentEntriesRunning = 0;
        private void FlushRecentEntriesCallback(object state)
        {
            // If the previous tick is still flushing, this tick returns at once instead of running
            // a second flush alongside it. The finally resets the flag even when the flush throws.
            if (Interlocked.Exchange(ref updateRecentEntriesRunning, 1) != 0)
            {
                // Call already running.
                return;
            }

            try
            {
                FlushRecentEntries();
            }
            finally
            {
                Interlocked.Exchange(ref updateRecentEntriesRunning, 0);
            }
        }

        public void FlushRecentEntries()
        {
            if (s_exitUpdater)
            {
                return;
            }

            List<WARepository> curReposToFlush;
            // The queue is copied and emptied inside the lock, and the slow flushing runs outside
            // it, so visits recorded during a flush are queued for the next tick.
            lock (s_reposToFlush)
            {
                if (s_reposToFlush.Count == 0)
                    return;
                curReposToFlush = s_reposToFlush.Values.ToList();
                s_reposToFlush.Clear();
            }

            foreach (WARepository curRepo in curReposToFlush)
            {
                // On shutdown the rest of this snapshot is dropped; those repositories were
                // already removed from the queue.
                if (s_exitUpdater)
                {
                    return;
                }

                // Documents and folders are flushed in separate try blocks, so a failure in one
                // still lets the other run.
                try
                {
                    curRepo.RecentEntryBuffer.FlushRecentDocuments(curRepo);
                }
                catch (Exception e)
                {
                    Logger.LogDebugException(e);
                }
                try
                {
                    curRepo.RecentEntryBuffer.FlushRecentFolders(curRepo);
                }
                catch (Exception e)
                {
                    Logger.LogDebugException(e);
                }
                // In cloud mode the loop sleeps 100 ms between repositories.
                if (Obnevio.WebAccess.Common.Util.OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.Cloud)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }
    }

}
