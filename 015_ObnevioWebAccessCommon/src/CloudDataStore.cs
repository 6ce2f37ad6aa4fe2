/*
 * Stores documents as S3 objects keyed by token and keeps local copies for reading. Uploads either
 * go straight from a local file, by one PutObject or a chunked TransferUtility upload, or come
 * from a client through pre-signed URLs. A multipart client upload needs BeginCloudUpload, then
 * one part URL per part, then EndCloudUpload with the part ETags in order. Reads compare the ETag
 * held in a static token-to-ETag map with S3 and download only when it differs, so writes store
 * the new ETag and deletes remove it. Public entry points wrap the private work in stats,
 * performance, trace and timer scopes.
 */
using Amazon.S3;
using Amazon.S3.Model;
using App.Metrics.Timer;
using static Obnevio.WebAccess.Common.Metrics.AppMetrics;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    [Serializable]
    class CloudDataStore : WADataStore
    {
        /// <summary>
        /// Shared by every instance: the ETag S3 reported for the copy now at each token's local
        /// path. GetLocalFileInternal sends it as If-None-Match, writes store the new ETag, and
        /// AbandonData removes it.
        /// </summary>
        protected static ConcurrentDictionary<Token, string> localFileEtags = new ConcurrentDictionary<Token, string>();
        private string storagePrefix; // key prefix to partition cached documents.
        /// <summary>
        /// Chunk size in bytes (2^30, 1 GiB), used for ranged downloads and as the multipart part
        /// size; uploads larger than this go through TransferUtility.
        /// </summary>
        private const int DATA_CHUNK_SIZE = 1073741824;

        public CloudDataStore(string localPrefix, string storagePrefix)
        {
            this.localPrefix = localPrefix;
            this.storagePrefix = storagePrefix;
        }

        /// <summary>
        /// Returns a URL that lets a client PUT the whole object straight to S3 for 15 minutes of
        /// local time; the upload must use the same Content-Type, which is signed into the URL.
        /// </summary>
        public override string GetSignedUploadUrl(Token token, string mimeType)
        {
            using (var s3Client = ConnectToS3())
            {
                var fileKey = MakeS3Key(token);
                var request = new GetPreSignedUrlRequest()
                {
                    Key = fileKey,
                    BucketName = GetBucketName(),
                    ContentType = mimeType,
                    Expires = DateTime.Now.AddMinutes(15),
                    Verb = HttpVerb.PUT,
                };
                return s3Client.GetPreSignedURL(request);
            }
        }

        /// <summary>
        /// Starts an S3 multipart upload for the token's key and returns the upload id that
        /// GetCloudUploadUrl and EndCloudUpload need; no data is sent here.
        /// </summary>
        public override string BeginCloudUpload(Token fileToken, string mimeType)
        {
            using (var s3Client = ConnectToS3())
            {
                var fileKey = MakeS3Key(fileToken);

                var req = new InitiateMultipartUploadRequest()
                {
                    Key = fileKey,
                    BucketName = GetBucketName(),
                    ContentType = mimeType,
                };

                var initResponse = s3Client.InitiateMultipartUpload(req);
                return initResponse.UploadId;
            }
        }

        /// <summary>
        /// Completes the multipart upload from the client's part ETags, with part numbers taken
        /// from array order: partEtags[0] becomes part 1, partEtags[1] part 2. The array must
        /// therefore follow the numbering used in GetCloudUploadUrl. The local ETag map is not
        /// updated here.
        /// </summary>
        public override void EndCloudUpload(Token fileToken, string uploadId, string[] partEtags)
        {
            using (var s3Client = ConnectToS3())
            {
                var fileKey = MakeS3Key(fileToken);

                var req = new CompleteMultipartUploadRequest()
                {
                    Key = fileKey,
                    PartETags = (partEtags.Select((et, idx) => new PartETag(idx + 1, et))).ToList(),
                    UploadId = uploadId,
                    BucketName = GetBucketName(),
                };

                s3Client.CompleteMultipartUpload(req);
            }
        }

        /// <summary>
        /// Pre-signs a PUT for one part of an upload begun by BeginCloudUpload, valid for 15
        /// minutes; S3 part numbers start at 1.
        /// </summary>
        public override string GetCloudUploadUrl(Token fileToken, string uploadId, int partNumber)
        {
            using (var s3Client = ConnectToS3())
            {
                var fileKey = MakeS3Key(fileToken);
                var request = new GetPreSignedUrlRequest()
                {
                    Key = fileKey,
                    BucketName = GetBucketName(),
                    PartNumber = partNumber,
                    Expires = DateTime.Now.AddMinutes(15),
                    Verb = HttpVerb.PUT,
                    UploadId = uploadId
                };
                return s3Client.GetPreSignedURL(request);
            }
        }

        /// <summary>
        /// Returns the local path of the token's content, downloaded or revalidated against S3, or
        /// null if the object is not in S3. The using scopes end when the method returns, so the
        /// timers cover the whole download.
        /// </summary>
        public override string GetLocalFile(IStoredContent entry)
        {
            var ctx = GetOperationContext(entry);
            using var webStatsWrapper = new WebStatsWrapper(WebStats.RequestHandlerType.S3, ctx.RepositoryName, "CloudDataStore.GetLocalFile");
            using var wrapper = new PerformanceWrapper("S3", "CloudDataStore.GetLocalFile", ctx);
            using var traceWrapper = new PerformanceTraceWrapper("S3", "CloudCustomSource.GetLocalFile", ctx);
            using TimerContext? context = WebClientAppMetrics.Time(
                    WebClientAppMetrics.CreateTimer("S3 CloudCustomSource GetLocalFile", App.Metrics.Unit.Requests, App.Metrics.TimeUnit.Milliseconds, App.Metrics.TimeUnit.Milliseconds));
            {
                return GetLocalFileInternal(entry);
            }
        }

        private string GetLocalFileInternal(IStoredContent entry)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "CloudDataStore.GetLocalFile {0}", entry.Token.ToString());
            bool keepCachedCopy = false; // we will keep a cached copy of the file only if the operation succeeds
            string localPath = GetLocalPath(entry.Token);
            try
            {
                // A HEAD request that returns size and ETag; with a conditional ETag set, S3
                // answers 304 instead when nothing changed.
                GetObjectMetadataRequest metadataRequest = new GetObjectMetadataRequest
                {
                    BucketName = GetBucketName(),
                    Key = MakeS3Key(entry.Token)
                };
                string cachedEtag = null;
                // The condition is sent only while the local file still exists; otherwise a
                // matching ETag would leave the caller with a path to no file.
                if (localFileEtags.TryGetValue(entry.Token, out cachedEtag) && File.Exists(localPath))
                {
                    metadataRequest.EtagToNotMatch = cachedEtag;
                }

                try
                {
                    using (AmazonS3Client client = ConnectToS3())
                    {
                        GetObjectMetadataResponse response = client.GetObjectMetadata(metadataRequest);
                        cachedEtag = response.ETag;
                        long contentLength = response.ContentLength;
                        // An empty object is created locally without a GET, since a byte range
                        // over zero bytes cannot be requested.
                        if (contentLength == 0)
                        {
                            File.Create(localPath).Close();
                            TempFileManager.AddPath(localPath);
                        }
                        else
                        {
                            long offset = 0;
                            while (offset < contentLength)
                            {
                                // ByteRange ends are inclusive. For 2,684,354,560 bytes (2.5 GiB)
                                // the ranges are 0..1,073,741,823, then
                                // 1,073,741,824..2,147,483,647, then 2,147,483,648..2,684,354,559,
                                // after which offset equals the length and the loop stops.
                                long byteLength = Math.Min(offset + DATA_CHUNK_SIZE, contentLength) - 1;
                                GetObjectRequest request = new GetObjectRequest
                                {
                                    BucketName = GetBucketName(),
                                    Key = MakeS3Key(entry.Token),
                                    ByteRange = new ByteRange(offset, byteLength)
                                };

                                using (GetObjectResponse s3response = client.GetObject(request))
                                {
                                    // The first chunk overwrites any existing file and later
                                    // chunks append, because offset > 0 is passed as the append
                                    // flag.
                                    s3response.WriteResponseStreamToFile(localPath, offset > 0);
                                    TempFileManager.AddPath(localPath);
                                }

                                offset = byteLength + 1;
                            }
                        }

                        keepCachedCopy = true;
                        // Recorded only after every chunk is written, so a failed download never
                        // leaves an ETag for a partly written file.
                        localFileEtags[entry.Token] = cachedEtag;
                        return localPath;
                    }
                }
                catch (AmazonS3Exception ex)
                {
                    // S3 reports an unchanged object (HTTP 304 for the If-None-Match condition) as
                    // an exception with this error code.
                    if (ex.ErrorCode.Equals("NotModified"))
                    {
                        keepCachedCopy = true; // local copy is still valid
                        return localPath;
                    }
                    else
                    {
                        Logger.LogInformationalException(ex);
                        // AmazonS3Exception derives from AmazonServiceException, so this rethrow
                        // reaches the outer catch below, where a 404 becomes a null result.
                        throw;
                    }
                }
            }
            catch (Amazon.Runtime.AmazonServiceException ex)
            {
                Logger.LogDebugException(ex);
                // A missing object yields null, and the finally block still deletes any local copy
                // for that token.
                if (ex.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    return null;
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Any failure, including a 404 or a partial chunked download, removes the local
                // file, so a later read finds no file and sends no ETag condition.
                if ((!keepCachedCopy) && (localPath != null))
                {
                    File.Delete(localPath);
                }
            }
        }

        public override void SetFileContents(IStoredContent entry, string path, bool keepOrig)
        {
            var ctx = GetOperationContext(entry);
            using var webStatsWrapper = new WebStatsWrapper(WebStats.RequestHandlerType.S3, ctx.RepositoryName, "CloudDataStore.SetFileContents");
            using var wrapper = new PerformanceWrapper("S3", "CloudDataStore.SetFileContents", ctx);
            using var traceWrapper = new PerformanceTraceWrapper("S3", "CloudCustomSource.SetFileContents", ctx);
            using TimerContext? context = WebClientAppMetrics.Time(
                    WebClientAppMetrics.CreateTimer("S3 CloudCustomSource SetFileContents", App.Metrics.Unit.Requests, App.Metrics.TimeUnit.Milliseconds, App.Metrics.TimeUnit.Milliseconds));
            {
                SetFileContentsInternal(entry, path, keepOrig);
            }
        }
        /// <summary>
        /// Uploads the file at path to the token's key and records the resulting ETag. It then puts
        /// the same bytes at the local cache path, so the next GetLocalFile can revalidate instead
        /// of downloading. A file of exactly DATA_CHUNK_SIZE bytes still takes the single PutObject
        /// path, because the size test is strictly greater.
        /// </summary>
        private void SetFileContentsInternal(IStoredContent entry, string path, bool keepOrig)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "CloudDataStore.SetFileContents {0}", entry.Token.ToString());
            using (AmazonS3Client client = ConnectToS3())
            {
                string bucketName = GetBucketName();
                string s3Key = MakeS3Key(entry.Token);
                FileInfo fi = new FileInfo(path);
                string fileEtag = null;
                if (fi.Length > DATA_CHUNK_SIZE)
                {
                    using (var utility = new Amazon.S3.Transfer.TransferUtility(client))
                    {
                        var req = new Amazon.S3.Transfer.TransferUtilityUploadRequest()
                        {
                            BucketName = bucketName,
                            FilePath = path,
                            PartSize = DATA_CHUNK_SIZE,
                            Key = s3Key,
                            ContentType = entry.MimeType,
                        };

                        // TransferUtility splits the file into 1 GiB parts. Its result carries no
                        // ETag, so a metadata request follows to fetch the one S3 assigned.
                        utility.Upload(req);
                    }

                    var metadataReq = new GetObjectMetadataRequest()
                    {
                        BucketName = bucketName,
                        Key = s3Key,
                    };

                    var metadata = client.GetObjectMetadata(metadataReq);
                    fileEtag = metadata.ETag;
                }
                else
                {
                    PutObjectRequest request = new PutObjectRequest
                    {
                        BucketName = bucketName,
                        Key = s3Key,
                        FilePath = path,
                        ContentType = entry.MimeType
                    };

                    var res = client.PutObject(request);
                    fileEtag = res.ETag;
                }

                localFileEtags[entry.Token] = fileEtag;

                var localFilePath = GetLocalPath(entry.Token);
                // keepOrig keeps the caller's file. Otherwise it is moved into the cache location.
                // Either way a copy cached by an earlier read is replaced, so it matches the new ETag.
                if (keepOrig)
                {
                    File.Copy(path, localFilePath, true);
                }
                else
                {
                    File.Delete(localFilePath);
                    File.Move(path, localFilePath);
                }

                // Registered with TempFileManager like downloaded copies.
                TempFileManager.AddPath(localFilePath);
            }
        }

        /// <summary>
        /// Writes the bytes to a new temp file and stores it through the path-based overload.
        /// </summary>
        public override void SetFileContents(IStoredContent entry, byte[] data)
        {
            var tempPath = TempFileManager.GetLocalTempFilePath();
            File.WriteAllBytes(tempPath, data);
            SetFileContents(entry, tempPath);
        }

        public override void AbandonData(Token t)
        {
            var ctx = GetOperationContext();
            using var webStatsWrapper = new WebStatsWrapper(WebStats.RequestHandlerType.S3, ctx.RepositoryName, "CloudDataStore.AbandonData");
            using var wrapper = new PerformanceWrapper("S3", "CloudDataStore.AbandonData", ctx);
            using var traceWrapper = new PerformanceTraceWrapper("S3", "CloudCustomSource.AbandonData", ctx);
            using TimerContext? context = WebClientAppMetrics.Time(
                   WebClientAppMetrics.CreateTimer("S3 CloudCustomSource AbandonData", App.Metrics.Unit.Requests, App.Metrics.TimeUnit.Milliseconds, App.Metrics.TimeUnit.Milliseconds));
            {
                AbandonDataInternal(t);
            }
        }
        /// <summary>
        /// Drops the local copy and its ETag before deleting the S3 object, so a later read cannot
        /// send a stale If-None-Match. If the delete then fails, the local state is already gone.
        /// </summary>
        private void AbandonDataInternal(Token t)
        {
            AbondonLocalData(t);

            string v;
            localFileEtags.TryRemove(t, out v); // remove cached ETag

            using (AmazonS3Client client = ConnectToS3())
            {
                DeleteObjectRequest deleteItem = new DeleteObjectRequest
                {
                    BucketName = GetBucketName(),
                    Key = MakeS3Key(t)
                };

                client.DeleteObject(deleteItem);
            }
        }

        /// <summary>
        /// Keys have the form DataStore/{storagePrefix}/{token text}. Every S3 call in this class
        /// builds its key here, so content under different storage prefixes stays apart.
        /// </summary>
        internal string MakeS3Key(Token t)
        {
            return "DataStore/" + storagePrefix + "/" + t.ToString();
        }


        /// <summary>
        /// Reads the S3Bucket app setting on first use and caches it in a static field for the life
        /// of the process; a missing or empty setting falls back to the built-in name.
        /// </summary>
        public static string GetBucketName()
        {
            if (S3BucketName == null)
            {
                string waSettings = System.Configuration.ConfigurationManager.AppSettings["S3Bucket"];
                if (string.IsNullOrEmpty(waSettings))
                {
                    S3BucketName = "webaccessdatastore";
                }
                else
                {
                    S3BucketName = waSettings;
                }
            }

            return S3BucketName;
        }

        private static string S3BucketName = null;

        /// <summary>
        /// Builds a new client on each call, using the AWSRegion app setting; callers dispose it
        /// with using. The custom config sets the user agent.
        /// </summary>
        public static AmazonS3Client ConnectToS3()
        {
            string regionName = System.Configuration.ConfigurationManager.AppSettings["AWSRegion"];
            LfAmazonS3Config s3Config = new LfAmazonS3Config();
            s3Config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(regionName);

            return new AmazonS3Client(s3Config);
        }

        /// <summary>
        /// The session id comes from the entry when it has one, else from the current HTTP session;
        /// outside a request or without session state that lookup can throw, which is ignored. The
        /// repository name is looked up only for a non-empty id, and the id is always passed
        /// through SafeSessionId.
        /// </summary>
        private OperationContext GetOperationContext(IStoredContent entry = null)
        {
            var ret = new OperationContext();
            var sessionId = "";
            if (entry is not null && entry.SessionId is not null)
            {
                sessionId = entry.SessionId;
            }

            if (string.IsNullOrEmpty(sessionId))
            {
                try
                {
                    if (System.Web.HttpContext.Current is not null)
                    {
                        sessionId = System.Web.HttpContext.Current.Session.SessionID;
                    }
                }
                catch (Exception)
                {
                    // Do Nothing
                }
            }

            if (!string.IsNullOrEmpty(sessionId))
            {
                ret.RepositoryName = WebAccessSessionInfo.LoggedInRepoFromSessionId(sessionId);
            }
            ret.SessionID = StringUtil.SafeSessionId(sessionId);

            return ret;
        }
    }
}
