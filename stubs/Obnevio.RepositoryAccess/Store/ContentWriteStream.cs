// Stand-in for the repository server: a stream collecting written content, stored when it is closed.
using System;
using System.IO;

namespace Obnevio.RepositoryAccess.Store
{
    internal sealed class ContentWriteStream : MemoryStream
    {
        readonly Action<byte[]> m_commit;
        bool m_done;

        public ContentWriteStream(Action<byte[]> commit)
        {
            m_commit = commit;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !m_done)
            {
                m_done = true;
                m_commit(ToArray());
            }
            base.Dispose(disposing);
        }
    }
}
