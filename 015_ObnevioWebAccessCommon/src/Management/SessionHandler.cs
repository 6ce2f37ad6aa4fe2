/*
 * Reports on and manages the repository's live sessions for the management interface, using the
 * session of the WARepository given to the constructor. It counts sessions as retrieval or
 * full-featured, builds a WebConnection per session with user, client, idle time, license and
 * pending-work details, and ends sessions by id.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Management
{
    using Repository = Obnevio.RepositoryAccess.Repository;
    internal class SessionHandler : ISession
    {
        private WARepository m_repo;

        internal SessionHandler(WARepository repo)
        {
            m_repo = repo;
        }
        public SessionCounts GetSessionCounts()
        {
            SessionCounts counts = new SessionCounts();
            counts.FullFeatured = 0;
            counts.Retrieval = 0;

            // Each session lands in exactly one bucket, chosen by IsReadOnly.
            using (SessionInfoReader reader = Obnevio.RepositoryAccess.Repository.EnumSessions(m_repo.Session))
            {
                foreach (SessionInfo sInfo in reader)
                {
                    if (sInfo.IsReadOnly)
                    {
                        counts.Retrieval++;
                    }
                    else
                    {
                        counts.FullFeatured++; 
                    }
                }
            }
            return counts;
        }

        public WebConnection[] GetCurrentConnections()
        {
            List<WebConnection> wcList = new List<WebConnection>();
            // Only the Basic field set is requested, which is enough for the values copied below.
            using (SessionInfoReader reader = Repository.EnumSessions(SessionInfoFields.Basic, m_repo.Session))
            {
                foreach (SessionInfo info in reader)
                {
                        WebConnection wc = new WebConnection();
                        wc.ID = info.SessionId;
                        // This marks the session making this call, by comparing its id with the
                        // adapter's own session id.
                        wc.IsCurrent = m_repo.SessionAdapter.Id == info.SessionId;
                        wc.UserName = info.UserName;
                        // A user name ending in "$", such as "HOST01$", is flagged as a system
                        // account.
                        wc.IsSystemUser = info.UserName.EndsWith("$");
                        // Both times are UTC, so the idle span is not skewed by the local time
                        // zone.
                        wc.InactiveDuration = DateTime.Now.ToUniversalTime().Subtract(info.LastActivityUtc);
                        // The number of tasks left decides the reported operation: none gives
                        // None, one gives that task's own type cast to WebOperationType, and two
                        // or more give Multiple.
                        LongOperation[] tasks = info.Tasks.SkipWhile(l => l.IsCompleted).ToArray();
                        if (tasks.Length == 0)
                        {
                            wc.LongOperation = WebOperationType.None;
                        }
                        else if (tasks.Length == 1)
                        {
                            wc.LongOperation = (WebOperationType)tasks[0].Type;
                        }
                        else
                        {
                            wc.LongOperation = WebOperationType.Multiple;
                        }
                        wc.ClientMachine = info.ClientHostName;
                        if (info.IsReadOnly)
                        {
                            wc.LicenseType = WebLicenseType.ReadOnly;
                        }
                        else
                        {
                            wc.LicenseType = WebLicenseType.FullUser;
                        }
                        wc.Application = info.ApplicationName;
                        wcList.Add(wc);
                }
            }
            return wcList.ToArray();
        }

        public void TerminateConnection(int[] ids)
        {
            // Sessions are ended one at a time in array order. If one call throws, the ids after
            // it are not processed.
            foreach (int id in ids)
            {
                Repository.TerminateSession(id, m_repo.Session);
            }
        }
    }
}
