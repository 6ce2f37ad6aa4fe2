/*
 * Adapters for reading content. FileStreamWrapper exposes a file on disk through IStream, with its
 * length captured once when it is built, and DocumentInfoWrapper lets a document and one of its
 * versions be read through the same ReadEdoc call by binding the method of whichever object it was
 * built from.
 */
using Obnevio.RepositoryAccess;
using System.IO;

namespace Obnevio.WebAccess.Common.Streaming
{
    // wrap filestream
    class FileStreamWrapper : IStream
    {
        string m_physicalPath;
        long m_length;

        public FileStreamWrapper(string physicalPath)
        {
            m_physicalPath = physicalPath;
            // Length is taken once here, so later changes to the file do not show in DataLength.
            m_length = new FileInfo(physicalPath).Length;
        }

        public byte[] ReadAll(long start, long end)
        {
            // The end position is inclusive: start 10 and end 19 give a 10-byte buffer.
            byte[] data = new byte[(end - start + 1)];
            using (Stream fileStream = File.OpenRead(m_physicalPath))
            {
                fileStream.Seek(start, SeekOrigin.Begin);
                fileStream.Read(data, 0, data.Length);
            }

            return data;
        }

        public Stream Open(long start, long end)
        {
            FileStream fileStream = File.OpenRead(m_physicalPath);
            fileStream.Seek(start, SeekOrigin.Begin);
            return fileStream;
        }

        public long DataLength
        {
            get { return m_length; }
        }
    }

    // wrap the ObnevioReadStream for DocumentInfo and DocumentVersion
    class DocumentInfoWrapper
    {
        ReadEdocDelegate m_readEdocDelegate;

        public DocumentInfoWrapper(DocumentInfo doc)
        {
            m_readEdocDelegate = doc.ReadEdoc;
        }

        public DocumentInfoWrapper(DocumentVersion docVersion)
        {
            m_readEdocDelegate = docVersion.ReadEdoc;
        }

        /// <summary>
        /// Forwards to the bound ReadEdoc of the document or version, so callers need not know
        /// which one they hold.
        /// </summary>
        public ObnevioReadStream ReadEdoc(StreamRange range, out string contentType)
        {
            return m_readEdocDelegate(range, out contentType);
        }

        private delegate ObnevioReadStream ReadEdocDelegate(StreamRange range, out string contentType);
    }
}
