/*
 * Web methods that manage uploaded files through UploadManager. They remove uploads or keep them
 * alive by token, register file metadata, and hand the client cloud upload URLs, either as a
 * multipart session or as one signed PUT. They also track external imports into a repository
 * folder and store base64-encoded scanned pages. A multipart upload runs in order:
 * BeginCloudUpload returns the file token, upload id and part 1 URL, GetCloudUploadUrl serves
 * later parts, and EndCloudUpload closes the session with the part etags. Every method records a
 * trace call first and rethrows any exception as ErrorHandler.Standardize's result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Upload;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// IReadOnlySessionState gives the handler read-only session access in ASP.NET, so it takes no
    /// exclusive session lock and concurrent requests from one session are not serialized behind
    /// it.
    /// </summary>
    public class UploadService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IUploadService
    {
        #region IUploadService Members

        [WAWebMethod]
        public void RemoveUploadedFile(string token)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                // A token string that Token.Parse rejects surfaces to the caller only as the
                // standardized error.
                UploadManager.RemoveFile(Token.Parse(token));
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public void RemoveUploadedFiles(string[] tokens)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                // Removal stops at the first token that fails, and files removed before it stay
                // removed. A null array also fails here and is standardized.
                for (int i = 0; i < tokens.Length; i++)
                {
                    UploadManager.RemoveFile(Token.Parse(tokens[i]));
                }
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public MultipartUploadInfo BeginCloudUpload(
            string filename,
            String mimeType,
            long fileSize,
            long lastModifiedTime)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                // A fresh token is drawn before any metadata exists, so every later call in this
                // upload is keyed by it.
                Token fileToken = TokenFactory.NextToken();
                // The client time is in milliseconds since the Unix epoch, 1970-01-01 UTC. So 1500
                // ms becomes 1.5 s after that origin.
                UploadManager.AddFileInfo(filename, null, mimeType, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(lastModifiedTime), fileSize, fileToken);
                // The upload id names the cloud multipart session and must accompany every later
                // part URL request and the final EndCloudUpload call.
                String uploadId = UploadManager.BeginCloudUpload(fileToken, mimeType);
                // The part 1 URL is returned up front so the client can start sending data without
                // another round trip.
                return new MultipartUploadInfo()
                {
                    fileToken = fileToken.ToString(),
                    uploadId = uploadId,
                    url = UploadManager.GetCloudUploadUrl(fileToken, uploadId, 1)
                };
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// This class represents a multipart upload to cloud storage, including the file token, cloud session
        /// token, and the URL for the first part.
        /// </summary>
        public class MultipartUploadInfo
        {
            /// <summary>
            /// The public fields form the reply object, so renaming them changes what the client
            /// receives.
            /// </summary>
            public string fileToken;
            public string uploadId;
            public string url;
        }

        [WAWebMethod]
        public String GetCloudUploadUrl(String fileToken, String uploadId, int partNumber)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                // Part numbers are passed through unchanged. Part 1's URL was already issued by
                // BeginCloudUpload, so clients normally ask here from part 2 on.
                return UploadManager.GetCloudUploadUrl(Token.Parse(fileToken), uploadId, partNumber);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public void EndCloudUpload(String fileToken, String uploadId, String[] partEtags)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                // The etag array is forwarded exactly as the client sent it, with no reordering or
                // checking here.
                UploadManager.EndCloudUpload(Token.Parse(fileToken), uploadId, partEtags);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public CloudTargetResponse GetCloudUploadTarget(
            String filename,
            String mimeType,
            long fileSize,
            long lastModifiedTime)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                Token fileToken = TokenFactory.NextToken();
                // The same Unix-epoch millisecond conversion as BeginCloudUpload is used here. Both
                // upload paths must stay consistent.
                UploadManager.AddFileInfo(filename, null, mimeType, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(lastModifiedTime), fileSize, fileToken);
                // This path yields one signed URL for the whole file and no upload id, so no end
                // call follows it.
                return new CloudTargetResponse()
                {
                    url = UploadManager.GetSignedUploadUrl(fileToken, mimeType),
                    token = fileToken.ToString()
                };
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// This class represents a URL for a PUT upload to cloud storage, and the token of the upload.
        /// </summary>
        public class CloudTargetResponse
        {
            /// <summary>
            /// The token is the file token string that later remove and ping calls take.
            /// </summary>
            public String url;
            public String token;
        }

        [WAWebMethod]
        public void PingUploadedFiles(string[] tokens)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                for (int i = 0; i < tokens.Length; i++)
                {
                    // Each token's retention timer is extended in array order. A failing token
                    // aborts the rest of the loop.
                    UploadManager.ExtendFileTimer(Token.Parse(tokens[i]));
                    // In persistent storage mode, every token from index 51 on is followed by a 50
                    // ms pause. For example, 100 tokens give 49 pauses, about 2.45 s of added
                    // delay.
                    if (WebStorageUtil.PersistentStorageMode() && i > 50)
                    {
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public ExternalImportInitInfo BeginExternalImport(
            String repoName,
            int folderId,
            String importType)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                var initInfo = new ExternalImportInitInfo();
                // The import token is registered against the session ID, so GetExternalImportInfo
                // only finds it when called from the same session.
                initInfo.ImportToken = UploadManager.RegisterCloudImport(context.Session.SessionID, repoName, folderId);

                var connectionManager = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
                // The repository is looked up by the same name that the import was registered
                // with.
                var repo = connectionManager.GetRepositoryByName(repoName, false);

                // The sharing key for that repository is returned alongside the import token.
                initInfo.SharingKey = connectionManager.MakeAvailableForSharing(repo);
                return initInfo;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public ExternalImportCompletionInfo GetExternalImportInfo(
            String repoName,
            String importToken)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                ExternalImportCompletionInfo info = new ExternalImportCompletionInfo();
                info.ImportToken = importToken;
                Token token = Token.Parse(importToken);
                // Folder id and file tokens are both read back with the session ID used at
                // registration.
                info.FolderId = UploadManager.GetCloudImportFolderId(context.Session.SessionID, token);
                Token[] fileTokens = UploadManager.GetCloudImportFileTokens(context.Session.SessionID, token);
                List<UploadedFileInfo> files = new List<UploadedFileInfo>();
                for (var i = 0; i < fileTokens.Length; i++)
                {
                    // Each name lookup has its own try, so one failing file is logged and left out
                    // while the others are still returned.
                    try
                    {
                        var file = new UploadedFileInfo()
                        {
                            token = fileTokens[i].ToString(),
                            name = UploadManager.GetFileName(fileTokens[i])
                        };
                        files.Add(file);
                    }
                    catch (Exception exception)
                    {
                        Logger.LogImportantException(exception);
                    }
                }

                // Files are ordered by name with string.CompareTo before being returned.
                files.Sort((file1, file2) => file1.name.CompareTo(file2.name));
                info.Files = files.ToArray();
                return info;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
        [WAWebMethod]
        public Obnevio.WebAccess.Common.Upload.UploadedFileInfo UploadScannedImage(
            String repoName,
            String multiPageGroupID,
            int multiPageGroupRank,
            String filename,
            String mimeType,
            String pageData)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                var repoHelper = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // throws an exception if we are not connected
                repoHelper.CheckConnected();

                // The extension is lowercased and its dot removed. For example, "Page1.PNG" gives
                // "png" and the icon path "Assets/images/icons/edocs/png.png".
                String extension = Path.GetExtension(filename).ToLower().Replace(".", "");
                String icon = "Assets/images/icons/edocs/" + extension + ".png";
                // The icon path is mapped under the site root. When no such file exists on disk,
                // the generic noimage icon is used instead.
                if (!File.Exists(context.Server.MapPath("~/" + icon)))
                {
                    icon = "Assets/images/icons/edocs/noimage.png";
                }

                // The page arrives base64-encoded, and malformed input throws here before anything
                // is stored.
                byte[] data = Convert.FromBase64String(pageData);
                // The decoded bytes are stored under the helper's ASP session ID together with the
                // multi-page group id and rank.
                Token token = UploadManager.Put(data, filename, repoHelper.ASPSessionID, mimeType, multiPageGroupID, multiPageGroupRank, "png");
                // The size reported is the length of the base64 string rather than the decoded
                // byte count. For example, a 3000-byte page arrives as 4000 characters and is
                // reported as 4000.
                return new Obnevio.WebAccess.Common.Upload.UploadedFileInfo()
                {
                    name = filename,
                    size = pageData.Length,
                    token = token.ToString(),
                    mime = mimeType,
                    iconUrl = icon,
                    multiPageGroupID = multiPageGroupID,
                    multiPageGroupRank = multiPageGroupRank
                };
            }
            catch (Exception e)
            {
                // OWASP mitigation | throw generic error instead of lower level exception
                throw ErrorHandler.Standardize(e);
            }
        }
        #endregion IUploadService Members
    }
}
