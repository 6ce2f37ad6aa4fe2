using System;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Runs an update only while a state is not current, and lets one thread at a time check and
    /// update, so concurrent callers do not repeat the same work.
    /// </summary>
    [Serializable]
    public class SingleComputationLock
    {
        private readonly object m_lock = new object();

        public void Synchronize(Func<bool> isCurrent, Action update)
        {
            if (isCurrent())
            {
                return;
            }
            lock (m_lock)
            {
                if (!isCurrent())
                {
                    update();
                }
            }
        }
    }
}
