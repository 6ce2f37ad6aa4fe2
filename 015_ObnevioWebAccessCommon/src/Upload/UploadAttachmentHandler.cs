/*
 * Accepts an attachment upload. It first removes any earlier upload named by the CurrentImageToken
 * request value. It then stores the first posted file through UploadManager under the session id
 * and writes a JSON text body. On success the body holds "files" with one entry whose url points
 * at the attachment helper page; on any exception it holds "errors" with the message instead.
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
using Obnevio.WebAccess.Resources;
using System.Web.Configuration;

namespace Obnevio.WebAccess.Common.Upload
{
    class UploadAttachmentHandler : IHttpHandler, IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState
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

            // Nothing is written when the client has already gone.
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
                    List<UploadedFile> uploadedFiles = new List<UploadedFile>();
                    
                    // token values
                    Token oldImageToken = Token.TryParse(context.Request["CurrentImageToken"]);

                    // Delete old image file
                    if (oldImageToken != null)
                    {
                        // The earlier upload is removed before the new file is stored, even if the
                        // new upload then fails.
                        UploadManager.RemoveFile(oldImageToken);
                    }

                    HttpFileCollection files = context.Request.Files;
                    if (files.Count > 0)
                    {                        
                        // Only the first posted file is taken; any others are ignored.
                        HttpPostedFile file = files[0];

                        // GetFileName keeps only the last path segment of the name the client
                        // sent.
                        var fileName = Path.GetFileName(file.FileName);
                        var extension = Path.GetExtension(fileName).ToLower();
                        
                        var fileToken = UploadManager.Put(file.InputStream, fileName, context.Session.SessionID, file.ContentType);
                        // The url's query string carries the token, plus the file name and MIME
                        // type URL-encoded.
                        uploadedFiles.Add(new UploadedFile()
                        {
                            name = fileName,
                            size = file.ContentLength,
                            token = fileToken.ToString(),
                            mime = file.ContentType,
                            url = "./Helper/AttachmentFile.aspx?token=" + fileToken + "&filename=" + HttpUtility.UrlEncode(fileName) + "&mime=" + HttpUtility.UrlEncode(file.ContentType)
                        });

                        resultDictionary["files"] = uploadedFiles;
                    }
                    else
                    {
                        throw new Exception(StringTable.GetString("FILE_NOT_FOUND_ERROR"));
                    }
                }
                catch (Exception e)
                {
                    // Every failure, including a request with no file, is logged and reported in
                    // the JSON body instead of propagating.
                    Logger.LogInformationalException(e);
                    resultDictionary["errors"] = new string[] { e.Message };
                }

                Response.Write(javaScriptSerializer.Serialize(resultDictionary));
            }
        }
    }

}
