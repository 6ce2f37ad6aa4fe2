using System;
using System.Threading;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Reads, once after sign-in, what the first pages of a session need anyway (the user's
    /// settings and the repository's fields), so that the first requests find it read.
    /// Abort stops it between steps.
    /// </summary>
    public class RepositoryPreloadThread
    {
        private readonly WARepository m_repo;
        private int m_aborted;

        public RepositoryPreloadThread(WARepository repo)
        {
            m_repo = repo;
        }

        public void Preload()
        {
            Action[] steps =
            {
                () => m_repo.SettingsCache.GetUserSettings(m_repo, true),
                () => m_repo.FieldCache.CheckMatchingSession(m_repo),
                () => m_repo.FieldCache.GetFieldId(m_repo, ""),
            };
            foreach (Action step in steps)
            {
                if (Volatile.Read(ref m_aborted) != 0 || m_repo.IsNullSession())
                {
                    return;
                }
                try
                {
                    step();
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                    return;
                }
            }
        }

        public void Abort()
        {
            Interlocked.Exchange(ref m_aborted, 1);
        }
    }
}
