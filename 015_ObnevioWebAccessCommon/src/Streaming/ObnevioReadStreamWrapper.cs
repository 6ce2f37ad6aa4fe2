using System;
using System.IO;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Streaming
{
    /// <summary>
    /// The content of a repository object (a document's electronic file, a kept version's, or an
    /// attachment annotation's file) read in byte ranges. Reads of one object share a lock object,
    /// so one session reads it one request at a time.
    /// </summary>
    internal class ObnevioReadStreamWrapper : IStream
    {
        private readonly Func<Stream> m_open;
        private readonly object m_lockObject;
        private long m_length;

        /// <param name="streamLength">The content's length when known, else -1 (it is then measured).</param>
        public ObnevioReadStreamWrapper(AttachmentAnnotation attachment, object lockObject, long streamLength)
            : this(attachment.GetAttachmentReader, lockObject, streamLength)
        {
        }

        public ObnevioReadStreamWrapper(DocumentVersion version, object lockObject, long streamLength)
            : this(() => { string mimeType; return version.ReadEdoc(out mimeType); }, lockObject, streamLength)
        {
        }

        public ObnevioReadStreamWrapper(DocumentInfo document, object lockObject, long streamLength)
            : this(() => { string mimeType; return document.ReadEdoc(out mimeType); }, lockObject, streamLength)
        {
        }

        private ObnevioReadStreamWrapper(Func<Stream> open, object lockObject, long streamLength)
        {
            m_open = open;
            m_lockObject = lockObject ?? new object();
            m_length = streamLength;
        }

        public long DataLength
        {
            get
            {
                if (m_length < 0)
                {
                    long length = 0;
                    StreamWrapperHelper.ReadStreamInChunks(this, 0, -1, (data, offset, count) => { length += count; return true; });
                    m_length = length;
                }
                return m_length;
            }
        }

        /// <summary>The content from start on (end is not used); the caller disposes the stream.</summary>
        public Stream Open(long start, long end)
        {
            Stream stream;
            lock (m_lockObject)
            {
                stream = m_open();
            }
            if (stream.CanSeek)
            {
                stream.Seek(start, SeekOrigin.Begin);
            }
            else
            {
                byte[] skip = new byte[StreamWrapperHelper.ChunkSize];
                while (start > 0)
                {
                    int read = stream.Read(skip, 0, (int)Math.Min(skip.Length, start));
                    if (read == 0)
                    {
                        break;
                    }
                    start -= read;
                }
            }
            return stream;
        }

        /// <summary>The bytes from start to end inclusive; fewer when the content ends before end.</summary>
        public byte[] ReadAll(long start, long end)
        {
            using (MemoryStream result = new MemoryStream())
            {
                StreamWrapperHelper.ReadStreamInChunks(this, start, end, (data, offset, count) => { result.Write(data, offset, count); return true; });
                return result.ToArray();
            }
        }
    }
}
