/*
 * Copies one document, document version or attachment annotation from the repository into a temp
 * file with a unique name so it can be streamed. A constructor records the source and its
 * identifying fields; Init then creates the file, registers its path with TempFileManager and
 * copies the content in chunks through a read wrapper that receives the shared lock object. A
 * ManualResetEvent holds readers of FilePath until Init has finished, whether it succeeded or
 * failed. Dispose marks the object disposed, releases the event and deletes the file, and a copy
 * still running writes nothing more once the flag is set.
 */
using Obnevio.RepositoryAccess;
using System;
using System.IO;

namespace Obnevio.WebAccess.Common.Streaming
{
    /// <summary>
    /// This class represents attachments written to temp files
    /// </summary>
    internal class StreamingFile : IDisposable
    {
        public readonly string Repository;
        public readonly int Id;
        public readonly int Version;
        public readonly string Extension;
        public readonly string ASPSessionId;
        public readonly DateTime LastChanged;
        public readonly string MimeType;

        private string m_filePath;
        private bool m_initialized;
        private bool m_disposed;
        /// <summary>
        /// Starts unsignalled, so FilePath blocks until Init or Dispose sets it; Dispose then nulls
        /// it, after which FilePath returns without waiting.
        /// </summary>
        private System.Threading.ManualResetEvent m_manualResetEvent = new System.Threading.ManualResetEvent(false);
        private object m_lockObject;

        private DocumentInfo m_document;
        private DocumentVersion m_documentVersion;
        private AttachmentAnnotation m_attachmentAnnotation;

        public string FilePath
        {
            get
            {
                if (!m_disposed && m_manualResetEvent != null)
                {
                    m_manualResetEvent.WaitOne();
                }
                return m_filePath;
            }
        }

        public bool Initialized
        {
            get
            {
                return m_initialized;
            }
        }

        public bool Disposed
        {
            get
            {
                return m_disposed;
            }
        }

        private StreamingFile(WARepository repo, object lockObject)
        {
            this.ASPSessionId = repo.ASPSessionID;
            this.Repository = repo.Name;
            m_lockObject = lockObject;
        }

        public StreamingFile(WARepository repo, DocumentInfo doc, int version, object lockObject)
            : this(repo, lockObject)
        {
            this.Id = doc.Id;
            this.Extension = doc.Extension;
            this.LastChanged = doc.LastModifiedTime;
            this.MimeType = doc.MimeType;
            this.Version = version;

            m_document = doc;
            // A version of 0 or less means the current document; only a positive version is looked
            // up in the version history, and Init then reads that version instead.
            if (version > 0)
            {
                m_documentVersion = repo.VersionHistoryCache.GetVersion(doc, version);
            }
        }

        public StreamingFile(WARepository repo, AttachmentAnnotation attachmentAnn, object lockObject)
            : this(repo, lockObject)
        {
            this.Id = attachmentAnn.EntryId;
            // Stored without the leading dot, e.g. "report.pdf" gives "pdf".
            this.Extension = Path.GetExtension(attachmentAnn.FileName).TrimStart('.');
            this.LastChanged = attachmentAnn.LastModified;
            this.MimeType = attachmentAnn.MimeType;

            m_attachmentAnnotation = attachmentAnn;
        }

        public void Init()
        {
            // Repeated calls return at once; m_initialized is set in the finally block, so a
            // failed Init also counts as done.
            if (m_initialized) return;
            try
            {
                long pageId = 0;
                int annotationId = 0;
                // A document has no page or annotation, so both stay 0 in the file name.
                if (m_attachmentAnnotation != null)
                {
                    pageId = m_attachmentAnnotation.PageId;
                    annotationId = m_attachmentAnnotation.ItemId;
                }

                string tempDirectoryPath = WAConfigHelper.GetTempDirectoryPath() + "\\Streaming";
                // The GUID makes each name unique even for the same entry and version, e.g. Id 12,
                // Version 3 and no annotation give "<guid>_12_3_0_0_<ticks>.TMP".
                string fileName = string.Format("{0}_{1}_{2}_{3}_{4}_{5}.TMP", Guid.NewGuid().ToString(), this.Id, this.Version, pageId, annotationId, this.LastChanged.Ticks);
                string filePath = Path.Combine(tempDirectoryPath, fileName);

                m_filePath = filePath;
                // The path is registered before the file is created, so it is recorded even if
                // creation or copying throws.
                TempFileManager.AddPath(m_filePath);
                using (FileStream fs = File.Create(m_filePath))
                {

                    ObnevioReadStreamWrapper lfWrapper;

                    // The source is the attachment if there is one, else the requested version,
                    // else the current document.
                    if (m_attachmentAnnotation != null)
                        lfWrapper = new ObnevioReadStreamWrapper(m_attachmentAnnotation, m_lockObject, -1);
                    else if (m_documentVersion != null)
                        lfWrapper = new ObnevioReadStreamWrapper(m_documentVersion, m_lockObject, -1);
                    else
                        lfWrapper = new ObnevioReadStreamWrapper(m_document, m_lockObject, -1);

                    StreamWrapperHelper.ReadStreamInChunks(lfWrapper, 0, -1, (data, offset, length) =>
                    {
                        // Once Dispose has run, the callback writes no further chunk and returns
                        // false instead of true.
                        if (m_disposed)
                            return false;
                        // Convert.ToInt32 throws an OverflowException if a chunk length exceeds
                        // the int range.
                        fs.Write(data, offset, Convert.ToInt32(length));
                        return true;
                    });
                }
            }
            catch
            {
                // On failure the file is marked disposed, so the finally block deletes the partial
                // copy, and the error goes on to the caller.
                this.Dispose();
                throw;
            }
            finally
            {
                // Done even on failure, so threads blocked in FilePath are released and later Init
                // calls return early.
                m_initialized = true;
                if (m_manualResetEvent != null)
                {
                    m_manualResetEvent.Set();
                }
                try
                {
                    // If Dispose ran while the file was still being written, the partial file is
                    // removed here, after the stream has been closed; a failed delete is only
                    // logged.
                    if (m_disposed && File.Exists(m_filePath))
                    {
                        File.Delete(m_filePath);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Set first, so a running copy stops writing and FilePath no longer waits, including
            // the FilePath reads at the end of this method.
            m_disposed = true;   

            if (disposing)
            {
                if (m_document != null)
                {
                    m_document = null;
                }
                if (m_attachmentAnnotation != null)
                {
                    m_attachmentAnnotation = null;
                }
                if (m_lockObject != null)
                {
                    m_lockObject = null;
                }
                if (m_manualResetEvent != null)
                {
                    // Signalled before disposal so any thread blocked in FilePath is released.
                    m_manualResetEvent.Set();
                    m_manualResetEvent.Dispose();
                    m_manualResetEvent = null;
                }
            }
            
            // Before Init the path is null, and File.Exists returns false for null, so nothing is
            // deleted.
            if (File.Exists(this.FilePath))
            {
                File.Delete(this.FilePath);
            }
        }
    }
}
