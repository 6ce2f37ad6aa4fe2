/*
 * Accepts one or more posted files, sent either whole or as byte-range chunks of a larger file. It
 * resolves the repository named by "repo" or the logged-in one, removes any earlier upload named
 * by CurrentFileToken, and works out each file's last-modified time and icon url. Each file is
 * stored through UploadManager under the session id. With a Content-Range header, each chunk is
 * stored with its start offset and its token is added to a WebStorage set keyed by the upload id.
 * Once the stored chunks add up to the declared total, they are joined in offset order into one
 * temp file, which is stored as the finished upload. The JSON text body lists finished files under
 * "files", or the exception message under "errors".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;
using System.IO;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Streaming;
using System.Linq;
using System.Net.Http.Headers;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Upload
{
    class UploadFileHandler : IHttpHandler, IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState
    {
        public bool IsReusable
        {
            get
            {
                return true;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpResponse Response = context.Response;

            if (!Response.IsClientConnected)
            {
                return;
            }

            if (Response.IsClientConnected)
            {
                context.Response.ContentType = "text/plain";
                context.Response.ContentEncoding = System.Text.Encoding.UTF8;

                JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
                var resultDictionary = new Dictionary<string, object>();
                try
                {
                    List<UploadedFileInfo> uploadedFiles = new List<UploadedFileInfo>();

                    Token oldFileToken = Token.TryParse(context.Request["CurrentFileToken"]);
                    string repoName = "";
                    if (context.Request["repo"] != null)
                    {
                        repoName = context.Request["repo"];
                    }
                    WARepository repository = null;
                    // Without a repo value, the logged-in repository and its name are used. The
                    // repository is used below only to hold the chunk sets of ranged uploads.
                    if (string.IsNullOrEmpty(repoName))
                    {
                        repository = ConnectionManager.GetLoggedInRepositoryHelper(HttpContext.Current.Session);
                        repoName = repository.Name;
                    }
                    else
                    {
                        repository = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repoName);
                    }
                    // Delete old file
                    if (oldFileToken != null)
                    {
                        // The earlier upload is removed before any new file is stored, even if the
                        // upload below then fails.
                        UploadManager.RemoveFile(oldFileToken);
                    }

                    HttpFileCollection files = context.Request.Files;
                    if (files.Count > 0)
                    {
                        DateTime[] modifiedDateTimes = null;
                        try {
                            // The form carries comma-separated lists with one entry per file:
                            // last-modified times in milliseconds since 1970, and time-zone
                            // offsets in minutes.
                            string modifiedDateTimesString = context.Request.Form["lastModified"];
                            string timezoneString = context.Request.Form["timezone"];
                            if (!string.IsNullOrEmpty(modifiedDateTimesString) && !string.IsNullOrEmpty(timezoneString))
                            {
                                var modifiedDatesAsStrings = modifiedDateTimesString.Split(',');
                                var timeZoneArray = timezoneString.Split(',');
                                // If the list lengths differ from the file count, or any entry
                                // fails to parse (caught below), every file gets
                                // DateTime.MinValue.
                                if (modifiedDatesAsStrings.Length == files.Count && modifiedDatesAsStrings.Length == timeZoneArray.Length) {
                                    // Subtracts the offset minutes times 60,000 ms from the
                                    // timestamp. For example, 86,400,000 with offset 60 gives
                                    // 86,400,000 − 3,600,000 = 82,800,000 ms, which is 23:00 on
                                    // the epoch day.
                                    modifiedDateTimes = modifiedDatesAsStrings.Select((s, idx) => new DateTime(1970, 1, 1).AddMilliseconds(long.Parse(s) - long.Parse(timeZoneArray[idx]) * 60 * 1000)).ToArray();
                                } else {
                                    modifiedDateTimes = null;
                                }
                            }
                        } catch {
                            modifiedDateTimes = null;
                        }

                        var uploadIdString = context.Request.Form["uploadId"];
                        string[] uploadIdStrings = null;
                        // Without uploadId values, each file's name serves as its upload id. A
                        // list shorter than the file count throws an index error, which is
                        // reported in the errors body.
                        if (!string.IsNullOrEmpty(uploadIdString)) {
                            uploadIdStrings = uploadIdString.Split(',');
                        }

                        for (int idx = 0; idx < files.Count; idx++)
                        {
                            HttpPostedFile file = files[idx];

                            var fileName = Path.GetFileName(file.FileName);
                            var extension = Path.GetExtension(fileName).ToLower().Replace(".", "");
                            DateTime lastModified = modifiedDateTimes == null ? DateTime.MinValue : modifiedDateTimes[idx];
                            // The icon is chosen by the lower-cased extension without its dot, so
                            // "Report.PDF" looks for edocs/pdf.png. It falls back to noimage.png
                            // when no such file exists on disk.
                            var iconUrl = "assets/images/icons/edocs/" + extension + ".png";
                            if (!File.Exists(context.Server.MapPath("~/" + iconUrl)))
                            {
                                iconUrl = "assets/images/icons/edocs/noimage.png";
                            }

                            var uploadId = uploadIdStrings == null ? fileName : uploadIdStrings[idx];

                            // The header belongs to the whole request, so every file in the loop
                            // is handled with the same range.
                            string contentRange = context.Request.Headers["Content-Range"];

                            var ownerSessionId = context.Session.SessionID;

                            if (!string.IsNullOrEmpty(contentRange)) {
                                ContentRangeHeaderValue contentRangeParsed = ContentRangeHeaderValue.Parse(contentRange);
                                if (!contentRangeParsed.HasLength || !contentRangeParsed.HasRange) {
                                    throw new ArgumentException("Invalid Content-Range: " + contentRange);
                                }
                                // The range is inclusive, so "bytes 1024-2047/5000" requires
                                // exactly 1024 bytes in the posted file.
                                if (contentRangeParsed.To.Value + 1 - contentRangeParsed.From.Value != file.InputStream.Length) {
                                    throw new ArgumentException("Invalid Content-Range length");
                                }
                                // The start offset is stored with the chunk so that GetChunkRange
                                // can report From and Size when the file is assembled.
                                var tokenForPart = UploadManager.Put(file.InputStream, fileName, ownerSessionId, file.ContentType, lastModified, contentRangeParsed.From.Value);
                                // The completion check below counts every token in this set,
                                // including those added by earlier requests with the same upload
                                // id.
                                ISet<string> uploadParts = repository.WebStorage.GetSet("PartialUploads/" + uploadId);
                                uploadParts.Add(tokenForPart.ToString());
                                try {
                                    // Check if completed file upload
                                    long totalBytes = 0;
                                    var uploadChunkRanges = new Dictionary<long, Token>();
                                    // Chunks are indexed by start offset for the in-order copy
                                    // below, while every chunk's size is added to totalBytes.
                                    foreach (Token partToken in uploadParts.Select((string tokenString) => Token.Parse(tokenString)).ToList()) {
                                        var partDetails = UploadManager.GetChunkRange(partToken);
                                        if (partDetails == null) {
                                            throw new Exception("Upload chunk not found");
                                        }
                                        totalBytes += partDetails.Size;
                                        uploadChunkRanges[partDetails.From] = partToken;
                                        TempFileManager.PingPath(UploadManager.GetReadOnlyFilePath(partToken));
                                    }
                                    // The upload is complete only when the chunk sizes sum to the
                                    // declared total, e.g. 2048 + 2048 + 904 = 5000 for "/5000".
                                    // Until then, this file adds nothing to the files list.
                                    if (totalBytes == contentRangeParsed.Length.GetValueOrDefault()) {
                                        // Assemble file
                                        string localTempFilePath = TempFileManager.GetLocalTempFilePath();
                                        byte[] buffer = new byte[1024 * 512];
                                        long currentOffset = 0;
                                        long totalCopied = 0;
                                        // Each chunk must start exactly where the previous one
                                        // ended. After copying 0-2047, currentOffset is 2048, and
                                        // the next chunk is looked up by that key; a gap throws.
                                        while (totalCopied < totalBytes) {
                                            if (!uploadChunkRanges.ContainsKey(currentOffset)) {
                                                throw new Exception("Error assembling file pieces (missing chunk)");
                                            }
                                            var currentToken = uploadChunkRanges[currentOffset];
                                            string currentFile = UploadManager.GetReadOnlyFilePath(currentToken);
                                            if (string.IsNullOrEmpty(currentFile))
                                            {
                                                throw new Exception(StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                                            }
                                            
                                            using (FileStream sourceStream = File.OpenRead(currentFile)) {
                                                // Append mode creates the temp file for the first
                                                // chunk and adds each later chunk to its end; the
                                                // stream is reopened for each chunk.
                                                using (FileStream writeStream = new FileStream(localTempFilePath, FileMode.Append, FileAccess.Write, System.IO.FileShare.None)) {
                                                    int bytesRead;
                                                    while ((bytesRead = sourceStream.Read(buffer, 0, buffer.Length)) > 0) {
                                                        writeStream.Write(buffer, 0, bytesRead);
                                                        currentOffset += bytesRead;
                                                        totalCopied += bytesRead;
                                                    }
                                                }
                                            }
                                            // Each chunk is deleted and taken out of the set once
                                            // it is copied, so a later failure only cleans up
                                            // chunks not yet consumed.
                                            UploadManager.RemoveFile(currentToken);
                                            uploadParts.Remove(currentToken.ToString());
                                        }
                                        // The loop stops once totalCopied reaches totalBytes, so a
                                        // mismatch means the chunk files held more data than their
                                        // recorded sizes.
                                        if (totalCopied != totalBytes) {
                                            throw new Exception("Error assembling file pieces (size mismatch)");
                                        }
                                        var fileToken = UploadManager.Put(localTempFilePath, fileName, context.Session.SessionID, false, file.ContentType, lastModified);
                                        uploadedFiles.Add(new UploadedFileInfo()
                                        {
                                            name = fileName,
                                            size = totalBytes,
                                            token = fileToken.ToString(),
                                            mime = file.ContentType,
                                            iconUrl = iconUrl
                                        });
                                    }
                                } catch (Exception) {
                                    // An error occurred - cleanup
                                    try {
                                        // On any failure in the completion check or assembly,
                                        // every chunk still listed is deleted and the set is
                                        // cleared before rethrowing, so the whole upload must
                                        // start over. Cleanup errors are ignored, so the original
                                        // exception is the one reported. The Content-Range checks
                                        // above fail before this block and leave earlier chunks in
                                        // place.
                                        foreach (Token partToken in uploadParts.Select((string tokenString) => Token.Parse(tokenString)).ToList()) {
                                            UploadManager.RemoveFile(partToken);
                                        }
                                    } catch {
                                        // Ignore errors during cleanup
                                    }
                                    uploadParts.Clear();
                                    throw;
                                }
                            } else {
                                // Normal Upload
                                var fileToken = UploadManager.Put(file.InputStream, fileName, context.Session.SessionID, file.ContentType, lastModified);
                                // A file sent without Content-Range is stored straight from the
                                // posted stream, with its size taken from the ContentLength the
                                // client sent.
                                uploadedFiles.Add(new UploadedFileInfo()
                                {
                                    name = fileName,
                                    size = file.ContentLength,
                                    token = fileToken.ToString(),
                                    mime = file.ContentType,
                                    iconUrl = iconUrl
                                });
                            }
                        }

                        resultDictionary["files"] = uploadedFiles;
                    }
                    else
                    {
                        throw new Exception(StringTable.GetString("FILE_NOT_FOUND_ERROR"));
                    }
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                    resultDictionary["errors"] = new string[] { e.Message };
                }

                Response.Write(javaScriptSerializer.Serialize(resultDictionary));
            }
        }
    }

    /// <summary>
    /// The entry shape written under "files" by the attachment and bitmap handlers.
    /// JavaScriptSerializer uses these lower-case field names as the JSON property names, and the
    /// bitmap handler leaves mime unset.
    /// </summary>
    public class UploadedFile
    {
        public string name;
        public string token;
        public int size;
        public string url;
        public string mime;
    }
}
