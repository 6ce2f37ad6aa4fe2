using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Purges and restores recycle bin rows in the background, one job per request; the client
    /// follows a job by its token (GetProgress) and may stop it between rows (Cancel).
    /// </summary>
    public class RecycleBinServiceManager
    {
        private static readonly RecycleBinServiceManager s_instance = new RecycleBinServiceManager();

        private readonly ConcurrentDictionary<Token, Job> m_jobs = new ConcurrentDictionary<Token, Job>();

        public static RecycleBinServiceManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>Purges the rows, or every row of the recycle bin when purgeAll is set.</summary>
        public Token StartPurgeEntries(WARepository repo, RecycleBinRow[] rows, bool purgeAll)
        {
            if (purgeAll)
            {
                using (RecycleBinListing listing = RecycleBin.GetListing(RecycleBinColumn.NAME, SortDirection.Ascending, repo.Session))
                {
                    rows = listing.Select(r => new RecycleBinRow { Id = r.EntryId, ObjectType = r.ObjectType.ToString(), Name = r.Name, ParentPath = r.ParentPath }).ToArray();
                }
            }
            return Start(repo, rows, (job, row) =>
            {
                new RecycleBinListingRowObject(repo, row).Purge();
            });
        }

        /// <summary>Restores the entries of the rows into the folder at targetPath (where each was, when it is empty).</summary>
        public Token StartRestoreEntriesByFullPath(WARepository repo, RecycleBinRow[] rows, string targetPath)
        {
            return Start(repo, rows, (job, row) =>
            {
                RecycleBinListingRowObject item = new RecycleBinListingRowObject(repo, row);
                RunToEnd(item.RestoreAsync(targetPath));
                EntryInfo restored = Entry.GetEntryInfo(item.EntryId, repo.Session);
                job.Restored(restored.Id, restored.ParentId, new RecentRestore { FullPath = restored.Path, EntryId = restored.Id, EntryType = restored.EntryType });
            });
        }

        /// <summary>Restores the pages of the rows into their documents; howToHandle names the PageRestoreOption.</summary>
        public Token StartRestorePages(WARepository repo, RecycleBinRow[] rows, string howToHandle)
        {
            PageRestoreOption option = (PageRestoreOption)Enum.Parse(typeof(PageRestoreOption), howToHandle, true);
            return Start(repo, rows, (job, row) =>
            {
                RecycleBinListingRowObject item = new RecycleBinListingRowObject(repo, row);
                RunToEnd(item.RestorePageAsync(row.ParentPath, option));
                job.Restored(item.EntryId, 0, null);
            });
        }

        public RecycleBinProgress GetProgress(Token token, WARepository repo)
        {
            return Find(token, repo).Progress();
        }

        /// <summary>Stops the job before its next row; what was done stays done.</summary>
        public RecycleBinProgress Cancel(Token token, WARepository repo)
        {
            Job job = Find(token, repo);
            job.Cancelled = true;
            return job.Progress();
        }

        private Job Find(Token token, WARepository repo)
        {
            Job job;
            if (!m_jobs.TryGetValue(token, out job) || job.SessionId != repo.ASPSessionID)
            {
                throw new ArgumentException(StringTable.GetString("UNKNOWN_ERROR"));
            }
            return job;
        }

        private Token Start(WARepository repo, RecycleBinRow[] rows, Action<Job, RecycleBinRow> work)
        {
            Token token = TokenFactory.NextToken();
            Job job = new Job(repo.ASPSessionID, rows ?? new RecycleBinRow[0]);
            m_jobs[token] = job;
            new ThreadPoolWrapper(delegate
            {
                job.Run(work, delegate
                {
                    if (job.RecentRestores.Count > 0)
                    {
                        RecentRestoreHelper.AddRecentRestores(repo, job.RecentRestores);
                    }
                });
            }, "RecycleBinJob", token, repo.ASPSessionID, ThreadPoolPriority.Normal).Start();
            return token;
        }

        private static void RunToEnd(LongOperation op)
        {
            using (op)
            {
                while (op.IsOpen && !op.IsCompleted)
                {
                    System.Threading.Thread.Sleep(250);
                    op.Refresh();
                }
                if (op.ErrorCode > 0)
                {
                    throw ErrorHandler.GetLongOperationException(op);
                }
            }
        }

        private class Job
        {
            private readonly object m_lock = new object();
            private readonly RecycleBinRow[] m_rows;
            private readonly List<int> m_folders = new List<int>();
            private readonly List<int> m_entries = new List<int>();
            private readonly List<string> m_errors = new List<string>();
            private int m_done;
            private RecycleState m_state = RecycleState.NOT_STARTED;

            public Job(string sessionId, RecycleBinRow[] rows)
            {
                SessionId = sessionId;
                m_rows = rows;
            }

            public string SessionId { get; private set; }
            public volatile bool Cancelled;
            public readonly List<RecentRestore> RecentRestores = new List<RecentRestore>();

            public void Restored(int entryId, int folderId, RecentRestore recent)
            {
                lock (m_lock)
                {
                    m_entries.Add(entryId);
                    if (folderId > 0 && !m_folders.Contains(folderId))
                    {
                        m_folders.Add(folderId);
                    }
                    if (recent != null)
                    {
                        RecentRestores.Add(recent);
                    }
                }
            }

            /// <summary>Works through the rows, then runs the job's last step before it reports its end.</summary>
            public void Run(Action<Job, RecycleBinRow> work, Action lastStep)
            {
                m_state = RecycleState.IN_PROGRESS;
                foreach (RecycleBinRow row in m_rows)
                {
                    if (Cancelled)
                    {
                        m_state = RecycleState.ABORTED;
                        return;
                    }
                    try
                    {
                        work(this, row);
                    }
                    catch (Exception ex)
                    {
                        lock (m_lock)
                        {
                            m_errors.Add(string.Format("{0}: {1}", row.Name, ErrorHandler.Standardize(ex).Message));
                        }
                    }
                    lock (m_lock)
                    {
                        m_done++;
                    }
                }
                lastStep();
                m_state = m_errors.Count > 0 ? RecycleState.FAILED : RecycleState.FINISHED;
            }

            public RecycleBinProgress Progress()
            {
                lock (m_lock)
                {
                    return new RecycleBinProgress
                    {
                        percent = m_rows.Length == 0 ? 100 : m_done * 100 / m_rows.Length,
                        state = m_state,
                        errorCode = m_errors.Count,
                        errorMessage = string.Join("\n", m_errors),
                        folders = new List<int>(m_folders),
                        entries = new List<int>(m_entries),
                    };
                }
            }
        }
    }
}
