using System;
using System.Threading;

namespace Web.Util
{
    /// <summary>
    /// Holds a monitor lock on an object for the span of a using block.
    /// </summary>
    public sealed class LockWrapper : IDisposable
    {
        private readonly object m_lockObject;
        private bool m_taken;

        public LockWrapper(object lockObject)
        {
            m_lockObject = lockObject;
            Monitor.Enter(m_lockObject, ref m_taken);
        }

        public void Dispose()
        {
            if (m_taken)
            {
                m_taken = false;
                Monitor.Exit(m_lockObject);
            }
        }
    }
}
