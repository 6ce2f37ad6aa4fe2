using System;
using System.Threading;

namespace Web.Util
{
    /// <summary>
    /// Read, upgradeable-read and write locks of a ReaderWriterLockSlim for the span of a using
    /// block.
    /// </summary>
    public static class Lock
    {
        public static IDisposable GetReaderLock(ReaderWriterLockSlim rwLock)
        {
            rwLock.EnterReadLock();
            return new Releaser(rwLock.ExitReadLock);
        }

        public static IDisposable GetUpgradeableReaderLock(ReaderWriterLockSlim rwLock)
        {
            rwLock.EnterUpgradeableReadLock();
            return new Releaser(rwLock.ExitUpgradeableReadLock);
        }

        public static IDisposable GetWriterLock(ReaderWriterLockSlim rwLock)
        {
            rwLock.EnterWriteLock();
            return new Releaser(rwLock.ExitWriteLock);
        }

        private sealed class Releaser : IDisposable
        {
            private Action m_release;

            public Releaser(Action release)
            {
                m_release = release;
            }

            public void Dispose()
            {
                Action release = Interlocked.Exchange(ref m_release, null);
                if (release != null)
                {
                    release();
                }
            }
        }
    }
}
