/*
 * Serves a repository document, one of its versions, or an attachment annotation over HTTP, with
 * byte-range support and headers that stop browser caching. Each request first asks the streaming
 * file manager whether an on-disk copy exists; if so that file is sent directly, otherwise content
 * is read from the repository under a per-item lock object from the manager. After content has
 * been served from the repository, a background task asks the manager for the streaming file when
 * it reports none yet. The GetContentType overloads are virtual hooks a subclass can override to
 * change the reported MIME type.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using RepoConnManager = Obnevio.WebAccess.Common.ConnectionManager;
using ByteRangeHelper = Obnevio.WebAccess.Common.Streaming.ByteRangeHelper;

namespace Obnevio.WebAccess.Common.Streaming
{
    public class StreamingHandler : IHttpHandler, IReadOnlySessionState
    {
        /// <summary>
        /// Returns whether the instance of the handler can be 
        /// reused for more than a single request.
        /// </summary>
        public virtual bool IsReusable
        {
            get { return true; }
        }

        /// <summary>
        /// The base version returns the stored MIME type as is; the extension is there for
        /// overrides.
        /// </summary>
        public virtual string GetContentType(string extension, string mimeType)
        {
            return mimeType;
        }

        public virtual string GetContentType(RepositoryAccess.DocumentInfo doc)
        {
            return doc.MimeType;
        }

        public virtual string GetContentType(RepositoryAccess.DocumentVersion docVersion)
        {
            return docVersion.MimeType;
        }

        public virtual string GetContentType(RepositoryAccess.AttachmentAnnotation attachmentAnn)
        {
            return attachmentAnn.MimeType;
        }

        /// <summary>
        /// Query string: r names the repository, id is the document id (missing or non-numeric
        /// throws and ends in the 500 path), v is the version, and pid with annid pick an
        /// annotation.
        /// </summary>
        public virtual void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            HttpSessionState session = context.Session;

            try
            {
                if (!response.IsClientConnected)
                    return;

                // process request
                string repoId = request.QueryString["r"];
                int docId = Int32.Parse(request.QueryString["id"]);
                int version = 0;
                // A missing or invalid v leaves version at 0, which below selects the current
                // version.
                Int32.TryParse(request.QueryString["v"], out version);
                long pageId = 0;
                int annId = 0;
                // Both pid and annid must be present; with only one, both stay 0 and the document
                // path is used.
                if (!string.IsNullOrEmpty(request.QueryString["pid"]) && !string.IsNullOrEmpty(request.QueryString["annid"]))
                {
                    pageId = Int64.Parse(request.QueryString["pid"]);
                    annId = Int32.Parse(request.QueryString["annid"]);
                }

                // get file info
                WARepository repo = RepoConnManager.GetRepositoryHelper(session, repoId);

                string rangeBytes = request.Headers["Range"];

                StreamingFileManager manager = repo.StreamingFileManager;

                // spoof these headers so IE won't cache
                response.AddHeader("Pragma", "no-cache");
                // Set before any branch, so every response, cached or not, ranged or whole, tells
                // the browser not to keep it.
                response.Cache.SetExpires(DateTime.Now);
                response.Cache.SetCacheability(HttpCacheability.NoCache);
                response.Cache.SetMaxAge(new TimeSpan(0));
                response.Cache.SetNoStore();

                if (rangeBytes != null && rangeBytes.StartsWith("bytes="))
                {
                    // With an on-disk copy, ranges are served straight from its file path.
                    if (manager.IsStreamingCached(repo, docId, version, pageId, annId, true))
                    {
                        StreamingFile streamingFileInfo = manager.GetStreamingFile(repo, docId, version, pageId, annId);
                        string physicalPath = streamingFileInfo.FilePath;
                        string mimeType = GetContentType(streamingFileInfo.Extension, streamingFileInfo.MimeType);

                        if (new ByteRangeHelper().SendRequestedRanges(rangeBytes, mimeType, physicalPath, response))
                            return;

                        response.AddHeader("Accept-Ranges", "bytes");
                        // The ETag joins docId plus 95 with the RFC 1123 form of the last change;
                        // docId 7 gives a tag starting with 102 followed by that time.
                        string ETag = (docId + 95).ToString() + streamingFileInfo.LastChanged.ToString("r");
                        response.AppendHeader("ETag", "\"" + ETag + "\"");
                        response.ContentType = mimeType;

                        response.TransmitFile(physicalPath);
                    }
                    else
                    {
                        // The same lock object is handed to the length check and to every stream
                        // wrapper opened for this item.
                        object streamLock = manager.GetObnevioReadStreamLockObject(repo, docId, version, pageId, annId);

                        string mimeType;
                        DateTime lastModified;
                        // The length is worked out before any range is answered and passed to the
                        // range helper as the item's total size.
                        long length = CalculateStreamLength(repo, docId, version, pageId, annId, streamLock);
                        // The annotation path needs both ids positive; otherwise the document or
                        // one of its versions is read.
                        if (pageId > 0 && annId > 0)
                        {
                            // if there is a page and annotation id, open the annotation
                            RepositoryAccess.AttachmentAnnotation attachmentAnn = (RepositoryAccess.AttachmentAnnotation)RepositoryAccess.Annotation.GetInfo(docId, pageId, annId, repo.Session);
                            mimeType = GetContentType(attachmentAnn);
                            lastModified = attachmentAnn.LastModified;

                            if (new ByteRangeHelper().SendRequestedRanges(rangeBytes, mimeType, attachmentAnn, streamLock, response, length))
                            {
                                // After a successful range reply from the repository, fetching the
                                // on-disk copy is queued so later requests can take the
                                // cached-file branch.
                                AsyncCacheStreamingFile(repo, docId, version, pageId, annId);
                                return;
                            }
                        }
                        else
                        {
                            // open document for current version with "UseCached"
                            RepositoryAccess.DocumentInfo doc = (RepositoryAccess.DocumentInfo)repo.OpenEntries.GetEntry(docId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                            bool asyncCacheFile = false;
                            // A positive version reads that historical version from the version
                            // history cache; 0 reads the current one.
                            if (version > 0)
                            {
                                // get that version
                                RepositoryAccess.DocumentVersion docVersion = repo.VersionHistoryCache.GetVersion(doc, version);
                                mimeType = GetContentType(docVersion);
                                lastModified = docVersion.ElecDocumentLastModifiedUtc;

                                if (new ByteRangeHelper().SendRequestedRanges(rangeBytes, mimeType, docVersion, streamLock, response, length))
                                    asyncCacheFile = true;
                            }
                            else
                            {
                                // Only opening the current version records it among recent
                                // entries; version requests do not.
                                EntryHelper.RecordRecentEntry(repo, doc, RecentOpenType.Edoc);

                                // get current version
                                mimeType = GetContentType(doc);
                                lastModified = doc.LastModifiedTime;

                                if (new ByteRangeHelper().SendRequestedRanges(rangeBytes, mimeType, doc, streamLock, response, length))
                                    asyncCacheFile = true;

                            }

                            if (asyncCacheFile)
                            {
                                AsyncCacheStreamingFile(repo, docId, version, pageId, annId);
                                return;
                            }
                        }

                        // Reached when the range helper sent nothing; the whole item is streamed
                        // from the repository with an ETag built from its own last-modified time.
                        response.AddHeader("Accept-Ranges", "bytes");
                        string ETag = (docId + 95).ToString() + lastModified.ToString("r");
                        response.AppendHeader("ETag", "\"" + ETag + "\"");
                        response.ContentType = mimeType;
                        WriteLFStreamData(repo, docId, version, pageId, annId, streamLock, response);
                    }
                }
                else
                {
                    // Without a byte Range header the whole item is sent, from the cached file
                    // when there is one.
                    if (manager.IsStreamingCached(repo, docId, version, pageId, annId, true))
                    {
                        StreamingFile streamingFileInfo = manager.GetStreamingFile(repo, docId, version, pageId, annId);
                        string physicalPath = streamingFileInfo.FilePath;
                        string mimeType = GetContentType(streamingFileInfo.Extension, streamingFileInfo.MimeType);

                        // set ETag header to revision ID and modified date to that version
                        string ETag = (docId + 95).ToString() + streamingFileInfo.LastChanged.ToString("r");
                        response.AppendHeader("ETag", "\"" + ETag + "\"");
                        response.ContentType = mimeType;
                        response.AppendHeader("Accept-Ranges", "bytes");
                        response.TransmitFile(physicalPath);
                    }
                    else
                    {
                        // No cached copy yet, so the item is read from the repository under its
                        // lock object.
                        object streamLock = manager.GetObnevioReadStreamLockObject(repo, docId, version, pageId, annId);

                        DateTime lastModified;
                        if (pageId > 0 && annId > 0)
                        {
                            // if there is a page and annotation id, open the annotation
                            RepositoryAccess.AttachmentAnnotation attachmentAnn = (RepositoryAccess.AttachmentAnnotation)RepositoryAccess.Annotation.GetInfo(docId, pageId, annId, repo.Session);
                            response.ContentType = GetContentType(attachmentAnn);
                            lastModified = attachmentAnn.LastModified;
                        }
                        else
                        {
                            // open document for current version with "UseCached"
                            RepositoryAccess.DocumentInfo doc = (RepositoryAccess.DocumentInfo)repo.OpenEntries.GetEntry(docId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                            if (version > 0)
                            {
                                // get that version
                                RepositoryAccess.DocumentVersion docVersion = repo.VersionHistoryCache.GetVersion(doc, version);
                                response.ContentType = GetContentType(docVersion);
                                lastModified = docVersion.ElecDocumentLastModifiedUtc;
                            }
                            else
                            {
                                EntryHelper.RecordRecentEntry(repo, doc, RecentOpenType.Edoc);

                                // get current version
                                response.ContentType = GetContentType(doc);
                                lastModified = doc.LastModifiedTime;
                            }
                        }

                        // set ETag header to revision ID and modified date to that version
                        string ETag = (docId + 95).ToString() + lastModified.ToString("r");
                        response.AppendHeader("ETag", "\"" + ETag + "\"");
                        response.AppendHeader("Accept-Ranges", "bytes");
                        // Streams the whole item and then queues fetching the on-disk copy.
                        WriteLFStreamData(repo, docId, version, pageId, annId, streamLock, response);
                    }
                }
            }
            catch (Exception e)
            {
                // Parse errors, repository lookups and streaming failures all end here as a 500
                // with the exception text.
                ErrorHandler.Standardize(e);
                try
                {
                    // Setting the status after output has been flushed throws, so this is wrapped
                    // to keep the error path from throwing again.
                    response.Write(e.Message);
                    response.StatusCode = 500;
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens a fresh reader using the same selection rules as ProcessRequest: annotation when
        /// both ids are positive, else the given version or the current document. Each call fetches
        /// the entry again, so the length check and the full write each get their own wrapper.
        /// </summary>
        private ObnevioReadStreamWrapper GetStreamWrapper(WARepository repo, int docid, int version, long pageId, int annId, object lockObject)
        {
            ObnevioReadStreamWrapper stream;
            if (pageId > 0 && annId > 0)
            {
                // if there is a page and annotation id, open the annotation
                RepositoryAccess.AttachmentAnnotation attachmentAnn = (RepositoryAccess.AttachmentAnnotation)RepositoryAccess.Annotation.GetInfo(docid, pageId, annId, repo.Session);
                stream = new ObnevioReadStreamWrapper(attachmentAnn, lockObject, -1);
            }
            else
            {
                // open document for current version with "UseCached"
                RepositoryAccess.DocumentInfo doc = (RepositoryAccess.DocumentInfo)repo.OpenEntries.GetEntry(docid, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                if (version > 0)
                {
                    stream = new ObnevioReadStreamWrapper(repo.VersionHistoryCache.GetVersion(doc, version), lockObject, -1);
                }
                else
                {
                    stream = new ObnevioReadStreamWrapper(doc, lockObject, -1);
                }
            }
            return stream;
        }

        /// <summary>
        /// Writes the whole item to the response and then queues fetching the on-disk copy, so the
        /// caller only sets headers first.
        /// </summary>
        private void WriteLFStreamData(WARepository repo, int docid, int version, long pageId, int annId, object lockObject, HttpResponse response)
        {
            ObnevioReadStreamWrapper stream = GetStreamWrapper(repo, docid, version, pageId, annId, lockObject);

            // Don't buffer the output, so we can support larger documents
            response.BufferOutput = false;

            // Each chunk is written and flushed at once, so the client gets data as it is read
            // rather than after the whole item.
            StreamWrapperHelper.ReadStreamInChunks(stream, 0, -1, (data, offset, length) =>
            {
                response.OutputStream.Write(data, offset, length);
                response.OutputStream.Flush();
                return true;

            });

            AsyncCacheStreamingFile(repo, docid, version, pageId, annId);
        }

        /// <summary>
        /// The stored length is checked by reading its last byte. Exactly one byte back means the
        /// length is right. No bytes back means it overstates, so the stream is counted from its
        /// start. More than one byte means it understates, so the rest
        /// of the stream is read to its end.
        /// </summary>
        private long CalculateStreamLength(WARepository repo, int docid, int version, long pageId, int annId, object lockObject)
        {
            ObnevioReadStreamWrapper stream = GetStreamWrapper(repo, docid, version, pageId, annId, lockObject);
            // A stored length of 1000 asks for positions 999 through 1000.
            long startPosition = stream.DataLength - 1;
            long endPosition = stream.DataLength;
            byte[] data = stream.ReadAll(startPosition, endPosition);
            if (data.Length == 1)
                return stream.DataLength;
            else if (data.Length == 0)
            {
                // The readable bytes are counted from the start of the stream.
                startPosition = 0;
                long streamLength = 0;
                // Counts from position 0 by summing the size of every chunk read.
                StreamWrapperHelper.ReadStreamInChunks(stream, startPosition, Int64.MaxValue, (dataRead, bufferOffset, amountRead) =>
                {
                    streamLength += amountRead;
                    return true;
                });

                return streamLength;
            }
            else
            {
                // A stored length of 1000 starts reading at 1001; if 50 more bytes come back
                // before Read returns 0, 1051 is returned.
                startPosition = stream.DataLength + 1;

                using (Stream fileStream = stream.Open(startPosition, Int64.MaxValue))
                {
                    byte[] buffer = new byte[1024 * 128];
                    while (true)
                    {
                        int bytesRead = fileStream.Read(buffer, 0, buffer.Length);
                        if (bytesRead == 0)
                            break;
                        startPosition = startPosition + bytesRead;
                    }
                    return startPosition;
                }
            }
        }

        /// <summary>
        /// Queues a background fetch of the streaming file only when the manager reports no copy
        /// yet; the request thread does not wait for it.
        /// </summary>
        private void AsyncCacheStreamingFile(WARepository repo, int docid, int version, long pageId, int annId)
        {
            StreamingFileManager manager = repo.StreamingFileManager;
            if (!manager.IsStreamingCached(repo, docid, version, pageId, annId, false))
            {
                ThreadPoolWrapper threadPool = new ThreadPoolWrapper(delegate
                {
                    // Exceptions are swallowed because nothing on the background thread can reach
                    // the client; a failed fetch leaves later requests on the repository path.
                    try
                    {
                        manager.GetStreamingFile(repo, docid, version, pageId, annId);
                    }
                    catch { }
                },
                "GetStreamingFile", Token.NewToken(), repo.ASPSessionID, Obnevio.WebAccess.Common.Util.ThreadPoolPriority.Normal);
                threadPool.Start();
            }
        }
    }
}
