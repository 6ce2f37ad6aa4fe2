// Stand-in for the repository's older COM API (LFSO91Lib): the write stream of an annotation's content (the file of an attachment)
using System;
using System.IO;

namespace LFSO91Lib
{
    internal sealed class AnnotationWriteStream : ILFWriteStream
    {
        readonly Action<byte[]> m_store;
        MemoryStream m_buffer;

        public AnnotationWriteStream(Action<byte[]> store)
        {
            m_store = store;
        }

        public void Open(long p0)
        {
            m_buffer = new MemoryStream();
        }
        public void Write(byte[] p0)
        {
            m_buffer.Write(p0, 0, p0.Length);
        }
        public void Close()
        {
            m_store(m_buffer.ToArray());
        }
    }
}
