/*
 * Accepts an image upload for a bitmap annotation. After removing any earlier upload named by
 * CurrentImageToken, it takes the first posted file. The file is accepted only with a known image
 * extension and a size of at most MAX_BYTES, then stored through UploadManager under the session
 * id. When the request value "stamp" is "1", the image is first converted by ConvertToBitonal. The
 * JSON text body holds "files" with the token and a BitmapAnnotation page url, or "errors" with
 * the message of any exception.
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
using Obnevio.Imaging;
using Obnevio.Imaging.Core;
using System.Web.Configuration;
using System.Windows.Media;


namespace Obnevio.WebAccess.Common.Upload
{
    class UploadBitmapHandler : IHttpHandler, IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Only separates a recognised extension from IMG_NONE; which member was chosen is not used
        /// further.
        /// </summary>
        protected enum IMG_TYPE
        {
            IMG_NONE,
            IMG_TIFF,
            IMG_GIF,
            IMG_PNG,
            IMG_JPG,
            IMG_BMP
        }

        /// <summary>
        /// 0x7FFFF is 524,287 bytes; a larger posted stream is rejected before any conversion.
        /// </summary>
        protected const int MAX_BYTES = 0x7FFFF;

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
                    List<UploadedFile> uploadedFiles = new List<UploadedFile>();
                    
                    // token values
                    Token oldImageToken = Token.TryParse(context.Request["CurrentImageToken"]);

                    // Delete old image file
                    if (oldImageToken != null)
                    {
                        UploadManager.RemoveFile(oldImageToken);
                    }


                    HttpFileCollection files = context.Request.Files;
                    // Stamp mode is on only for the exact value "1"; a missing value leaves it
                    // off.
                    bool stampMode = context.Request["stamp"] == "1";
                    if (files.Count > 0)
                    {
                        HttpPostedFile file = files[0];

                        var fileName = Path.GetFileName(file.FileName);
                        var extension = Path.GetExtension(fileName).ToLower();
                        // validate supported extensions for bitmap
                        IMG_TYPE imgType = IMG_TYPE.IMG_NONE;
                        // Matching is on the lower-cased extension, so "Photo.JPG" is accepted as
                        // JPG. A name with no extension falls to the default and is rejected.
                        switch (extension)
                        {
                            case ".tiff": case ".tif": imgType = IMG_TYPE.IMG_TIFF; break;
                            case ".gif": imgType = IMG_TYPE.IMG_GIF; break;
                            case ".png": imgType = IMG_TYPE.IMG_PNG; break;
                            case ".jpg": case ".jpeg": imgType = IMG_TYPE.IMG_JPG; break;
                            case ".bmp": imgType = IMG_TYPE.IMG_BMP; break;
                            default: break;
                        }
                        if (imgType == IMG_TYPE.IMG_NONE)
                        {
                            throw new Exception(StringTable.GetString("NOT_IMAGE_FILE_ERROR"));
                        }

                        // The size is measured on the posted stream, before any conversion.
                        if (file.InputStream.Length > MAX_BYTES)
                        {
                            throw new Exception(StringTable.GetString("SELECTED_IMAGE_TOO_LARGE"));
                        }
                        // convert the given bitmap to a bitonal tiff
                        Stream inputStream = stampMode ?
                            ConvertToBitonal(file.InputStream) :
                            file.InputStream;
                        // In stamp mode the stored MIME type is fixed to image/png in place of the
                        // one the client supplied.
                        string contentType = stampMode ? "image/png" : file.ContentType;

                        var fileToken = UploadManager.Put(inputStream, fileName, context.Session.SessionID, contentType);
                        uploadedFiles.Add(new UploadedFile()
                        {
                            name = fileName,
                            size = file.ContentLength,
                            token = fileToken.ToString(),
                            url = "./Helper/BitmapAnnotation.aspx?token=" + fileToken
                        });
                    }
                    else
                    {
                        throw new Exception(StringTable.GetString("FILE_NOT_FOUND_ERROR"));
                    }

                    // Reached only after one file was stored, since every other path throws.
                    resultDictionary["files"] = uploadedFiles;
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                    resultDictionary["errors"] = new string[] { e.Message };
                }

                Response.Write(javaScriptSerializer.Serialize(resultDictionary));
            }
        }

        /// <summary>
        /// Convert the given img stream to a bitonal TIFF img stream
        /// </summary>
        private static MemoryStream ConvertToBitonal(Stream imgStream)
        {
            // Decodes the input, converts it to the BlackWhite pixel format, and encodes that
            // single frame into a TIFF container in a new MemoryStream. The using blocks dispose
            // the bitmap objects; the returned stream is not disposed and belongs to the caller.
            using (LfBitmapSource originalBitmap = new LfWriteableBitmap(imgStream))
            using (LfBitmapSource bitonalBitmap = new LfFormatConvertedBitmap(originalBitmap, System.Windows.Media.PixelFormats.BlackWhite))
            {
                LfiBitmapFrame bitonalImgObj = new LfiBitmapFrame(bitonalBitmap);

                LfiBitmapEncoder encoder = new LfiBitmapEncoder(LfiContainerFormat.ContainerFormatTiff);
                encoder.Frames = new List<LfiBitmapFrame>() { bitonalImgObj };
                MemoryStream bitonalResultStream = new MemoryStream();
                encoder.Save(bitonalResultStream);
                // Rewinds so the caller reads the encoded image from its first byte.
                bitonalResultStream.Seek(0, SeekOrigin.Begin);

                return bitonalResultStream;
            }
        }
    }
}
