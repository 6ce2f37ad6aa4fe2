using System;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// A lock on a key of web storage, held from construction until ReleaseLock (or Dispose).
    /// </summary>
    abstract class LockBase : IDisposable
    {
        protected IStateServer m_webStorage;
        protected string m_lockKey;
        protected bool m_ownsLock;

        public abstract void ReleaseLock();

        public void Dispose()
        {
            ReleaseLock();
        }
    }
}
