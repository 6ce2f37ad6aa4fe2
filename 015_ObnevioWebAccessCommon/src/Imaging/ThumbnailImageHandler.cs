/*
 * Serves a PNG thumbnail of one document page for a request whose query string names the
 * repository, document ID, page number and optional version. BeginProcessRequest does all the work
 * before completing. GetThumbnailImage loads the page through the session's pages object, exports
 * a thumbnail or a rescaled full image, and stores the bytes in m_data. EndProcessRequest writes
 * m_data, substituting a general error text thumbnail when it is null or empty. Imageless pages,
 * text-related COM errors and general failures become text thumbnails, while connection, session
 * and oversized-image failures set a 500 status.
 */
namespace Obnevio.WebAccess.Common.Imaging
{
    using System;
    using System.IO;
    using System.Web;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;

    using LFSO91Lib;
    using DocumentProcessor91;
    using Obnevio.WebAccess.Resources;
    using System.Collections.Generic;
    using System.Diagnostics;

    using Obnevio.WebAccess.Common.Util;
    
    using System.Web.SessionState;
    using Obnevio.Imaging;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// m_data carries the result from BeginProcessRequest to EndProcessRequest, so one instance
    /// serves one request; IsReusable returns false and ProcessRequest throws, leaving only the
    /// asynchronous pair.
    /// </summary>
    class ThumbnailImageHandler : IHttpAsyncHandler, IReadOnlySessionState
    {
        #region constants
        /// <summary>
        /// Longest page text shown in a text thumbnail; longer text is cut to 150 characters plus
        /// "...", giving 153.
        /// </summary>
        private const int THUMB_CHARS = 150;
        /// <summary>
        /// Passed with IMGTHUMB_SIZE as the size of every text thumbnail rendered here.
        /// </summary>
        private const int THUMB_WIDTH = 100;
        private const int THUMB_HEIGHT = 120;
        private const int IMGTHUMB_SIZE = 120;
        #endregion

        // The data which we will send to client.
        private byte[] m_data;
        
        /// <summary>
        /// Gets a value indicating whether another request can use the
        /// <see cref="T:System.Web.IHttpHandler"/> instance.
        /// </summary>
        /// <value></value>
        /// <returns>true if the <see cref="T:System.Web.IHttpHandler"/> instance is reusable; otherwise, false.</returns>
        public bool IsReusable
        {
            get { return false; }
        }


        /// <summary>
        /// Process the http request
        /// </summary>
        /// <param name="context">the http context</param>
        public void ProcessRequest(HttpContext context)
        {
			// Synchronous processing isn't supported; callers must go through BeginProcessRequest
			// and EndProcessRequest.
			throw new InvalidOperationException();
        }
  
        
        /// <summary>
        /// Ends the process request.
        /// </summary>
        /// <param name="result">The result.</param>
        [DebuggerStepThrough]
        public void EndProcessRequest(IAsyncResult result)
        {
            // Processed after the async thumbnail retrival code is complete
            HttpResponse response = ((MyAsyncResult)result).Context.Response;

            // A disconnected client gets nothing written and the response isn't ended.
            if (!response.IsClientConnected)
            {
                return;
            }

            if (response.IsClientConnected)
            {
                // Write from written bytes.
                response.ContentType = "image/png";
                response.Expires = 120;// Cache-expire in 120 minutes

                // Don't use buffer.
                response.Buffer = false;
            }

            // Send no thumb and return if we get zero length data (causes subsequent error if length is null)
            if (m_data == null || m_data.Length == 0)
            {
                // m_data is null when GetThumbnailImage chose a 500 response. It is empty when
                // BeginProcessRequest caught an exception or when the page action returned early
                // (no cloned database or no pages). In both cases the general error text is sent
                // as a maroon thumbnail, alongside any 500 status already set.
                m_data = (new global::Web.Util.Thumbnail(THUMB_WIDTH, IMGTHUMB_SIZE)).RenderTextThumbnail(StringTable.GetString("EIC_GENERAL"), Color.Maroon);
            }

            if (m_data != null && m_data.Length > 0 && response.IsClientConnected)
            {
                response.BinaryWrite(m_data);
            }
            if (response.IsClientConnected)
            {
                response.End();
            }
        }

        /// <summary>
        /// start an async process request
        /// </summary>
        /// <param name="context">http context</param>
        /// <param name="cb">the call back</param>
        /// <param name="extraData">the extra data</param>
        /// <returns>the async result</returns>
        public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, object extraData) 
        {
            // The thumbnail is built synchronously here, before Complete is called, so m_data is
            // set before the async result is handed back.
            MyAsyncResult ret = new MyAsyncResult(context);
            try
            {
                m_data = GetThumbnailImage(context);
                return ret.Complete(cb, extraData);
            }
            catch (Exception e)
            {
                // An exception escaping GetThumbnailImage is logged at debug level and becomes
                // empty data, which EndProcessRequest replaces with the general error thumbnail. A
                // non-numeric documentId or versionNum is one such exception.
                Logger.LogMessage(Logger.LogLevel.Debug, e.Message);
                m_data = new byte[0];
                return ret.Complete(cb, extraData);
            }
        }

        /// <summary>
        /// extract thumbnail image from the url and store the result to the output stream
        /// </summary>
        /// <param name="context">the http context</param>
        /// <returns>an output stream as a byte array</returns>
        private byte[] GetThumbnailImage(HttpContext context)
        {
            // Starts empty rather than null, so an early return from the page action yields
            // zero-length data; null is returned only on the 500 paths below.
            byte[] data = new byte[0];

            // Get from http request the requires information
            string repoName = context.Request.QueryString["repoName"];
            // Convert.ToInt32 gives 0 for a missing documentId; a malformed value throws before
            // the try below.
            int documentId = Convert.ToInt32(context.Request.QueryString["documentId"]);
            string pageNum = context.Request.QueryString["pageNum"];
            string tmpVersionNum = context.Request.QueryString["versionNum"];
            // A missing or empty versionNum becomes 0; otherwise int.Parse must succeed or the
            // exception reaches BeginProcessRequest.
            int version = string.IsNullOrEmpty(tmpVersionNum) ? 0 : int.Parse(tmpVersionNum);

            
            WebAccessSession WASession = Obnevio.WebAccess.Common.Util.WebAccessSession.GetSessionObject(context.Session);            
            ConnectionManager cm = ConnectionManager.GetConnectionManager(context.Session);

            Repository repository = null;

            // The page work is a closure so RunActionWithReconnect can run it. It writes its
            // result into the captured data variable and sets the response content type. A plain
            // return leaves data as it was.
            Action reconnectAction = delegate
                                     {

                                         repository = cm.GetRepositoryByNameEx(repoName);
                                         // If the repository's database can't be cloned, the
                                         // action stops with data still empty.
                                         LFDatabase newDb = UtilClass.CloneDatabase(repository.DB);
                                         if (newDb == null)
                                         {
                                             return;
                                         }

                                         string entryId = this.makeUID(repoName, documentId);

                                         // Pages come from the session for this repository,
                                         // document and version; a null result also ends the
                                         // action with empty data.
                                         LFDocumentPages pages = WASession.GetPages(repoName, documentId, version);
                                         if (pages == null)
                                         {
                                             return;
                                         }
                                         // pages is passed by ref, so if RetrievePage reloads it,
                                         // the locks and export below use the reloaded object.
                                         LFPage page = RetrievePage(pageNum, ref pages, WASession, version);
                                         ILFImage image = page.Image;

                                         // Turn this on so that someone won't accidentally retrieve a gigantic thumbnail and crash the server
                                         bool isImageTooLarge = false;

                                         if (image.Height > 32768 || image.Width > 32768)
                                         {
                                             isImageTooLarge = true;
                                         }

                                         // is the image going to be very large
                                         long area = ((long) (image.Height) * (long) (image.Width));
                                         // A side over 32768 pixels or an area over 402653184
                                         // pixels is refused. 20000 × 20000 = 400,000,000 passes,
                                         // but 20000 × 20200 = 404,000,000 throws; the outer catch
                                         // turns that into a 500 with null data.
                                         if (area > 402653184)
                                         {
                                             isImageTooLarge = true;
                                         }

                                         if (isImageTooLarge)
                                         {
                                             throw new ImageExceedsResizeLimitsException();
                                         }

                                         // A page with no image becomes a text thumbnail. If the
                                         // page has text, up to THUMB_CHARS of it is drawn in
                                         // black; otherwise a localized no-text-or-image message
                                         // with the page number is drawn in maroon.
                                         if (image.IsEmpty)
                                         {
                                             context.Response.Clear();
                                             context.Response.ContentType = "image/png";

                                             bool show_text = false;
                                             // If there's no image, and there's text, then show the first 150 characters of text.
                                             // (without Image-based effects)
                                             string text = StringTable.GetString("THERE_IS_NO_TEXT_OR_IMAGE_FOR_PAGE") + " " +
                                                           pageNum;
                                             if (page.TextSize > 0)
                                             {
                                                 show_text = true;
                                                 ILFText ltext = page.Text;
                                                 text = ltext.Text;
                                                 if (text.Length > THUMB_CHARS)
                                                 {
                                                     text = text.Substring(0, THUMB_CHARS) + "...";
                                                 }
                                             }
                                             data = (new global::Web.Util.Thumbnail(THUMB_WIDTH, IMGTHUMB_SIZE)).RenderTextThumbnail(text, (show_text) ? Color.Black : Color.Maroon);
                                             return;
                                         }

                                         context.Response.ContentType = "image/png";

                                         // Assume we have an image, so get the thumbnail
                                         DocumentExporter exporter = new DocumentExporterClass();

                                         // Marking is state on the session's pages object, so
                                         // unmarking, marking and handing pages to the exporter
                                         // happen under a lock on it, as do the exports below.
                                         // Unmarking all pages first leaves only the requested
                                         // page marked.
                                         lock (pages)
                                         {
                                             pages.UnmarkAllPages();
                                             pages.MarkPage(page);
                                             exporter.AddSourcePages(pages);
                                         }

                                         // An image export with Thumbnail set is tried first;
                                         // fallback records whether a manual rescale is needed
                                         // afterwards.
                                         exporter.Format = Document_Format.Obnevio_Image;
                                         bool fallback = false;
                                         // We should always try to get the thumbnail from the exporter first
                                         // because whether JBIG2 or other ones, it knows better about
                                         // how to extract the thumbnail correctly.
                                         try
                                         {
                                             if (!fallback)
                                             {
                                                 exporter.Thumbnail = true;
                                                 lock (pages)
                                                 {
                                                     data = (byte[])exporter.Export();
                                                 }
                                             }
                                         }
                                         catch (COMException exception)
                                         {
                                             // Text-not-found, text-pending-deletion and
                                             // text-not-set errors show the COM message as a
                                             // maroon thumbnail and stop. Any other exception
                                             // switches to the manual path.
                                             if (ShouldShowText(exception))
                                             {
                                                 data = (new global::Web.Util.Thumbnail(THUMB_WIDTH, IMGTHUMB_SIZE)).RenderTextThumbnail(exception.Message, Color.Maroon);
                                                 return;
                                             }
                                             else
                                             {
                                                 fallback = true;
                                             }
                                         }
                                         catch (Exception)
                                         {
                                             fallback = true;
                                         }
                                         if (fallback)
                                         {
                                             // This means that either the page is a multi-layer tagged image (such as JBIG2)
                                             // OR, in the case where there are more than one image, only the first one is shown.
                                             // We have to resize manually.
                                             exporter.Thumbnail = false;  // Get the full image
                                             // For 90 or 270 degree rotation, width with height
                                             // and the two resolutions are swapped, so the sizes
                                             // below refer to the rotated page.
                                             bool rotated = image.Rotation == Rotation_Amount.RA_90degrees ||
                                                            (int) image.Rotation == 270;
                                             int act_h = rotated ? image.Width : image.Height;
                                             int act_w = rotated ? image.Height : image.Width;
                                             int xdpi = rotated ? image.YDotsPerInch : image.XDotsPerInch;
                                             int ydpi = rotated ? image.XDotsPerInch : image.YDotsPerInch;
                                             float dpiRatio = 1f;
                                             float stretch = 1f;
                                             // With known sizes and resolutions, the lower-DPI
                                             // axis is stretched by the DPI ratio, then the longer
                                             // side is scaled to 120 pixels. Example: an unrotated
                                             // 1700 × 1100 page at 200 × 100 DPI gives act_h =
                                             // 1100*200/100 = 2200 and stretch = dpiRatio = 2.
                                             // That gives scale = 120/2200 ≈ 0.0545, so Scale =
                                             // 545; the clamp below raises it to ceil(545*2) =
                                             // 1090.
                                             if (act_h != 0 && act_w != 0)
                                             {
                                                 if (xdpi != 0 && ydpi != 0)
                                                 {
                                                     if (xdpi < ydpi)
                                                     {
                                                         act_w = (act_w*ydpi/xdpi);
                                                         dpiRatio = (float) xdpi/ydpi;
                                                         stretch = (float) ydpi/xdpi;
                                                     }
                                                     else
                                                     {
                                                         act_h = (act_h*xdpi/ydpi);
                                                         dpiRatio = (float) xdpi/ydpi;
                                                         stretch = (float) xdpi/ydpi;
                                                     }
                                                 }
                                                 else
                                                 {
                                                     stretch = 1f;
                                                 }
                                                 double scale = 0.0;
                                                 if (act_h > act_w)
                                                 {
                                                     scale = (0.0 + 120)/act_h;
                                                 }
                                                 else
                                                 {
                                                     scale = (0.0 + 120)/act_w;
                                                 }
                                                 // Scale is in hundredths of a percent, so 10000 is
                                                 // full size and 0.04 becomes 400.
                                                 exporter.Scale = Convert.ToInt32(scale*100*100);
                                             }
                                             else
                                             {
                                                 // Without sizes from the image, a provisional 6%
                                                 // scale is set and the exporter is asked for the
                                                 // page's resolution and size. The same stretch and
                                                 // 120-pixel scale are then computed from those
                                                 // values.
                                                 exporter.Scale = 600; // 6% scale.
                                                 // Do initial scale to determine initial width and height
                                                 double initScale = 0.0;
                                                 int xres = exporter.get_ImageXResolution(page);
                                                 int yres = exporter.get_ImageYResolution(page);
                                                 act_w = exporter.get_ImageWidth(page);
                                                 act_h = exporter.get_ImageHeight(page);
                                                 if (xres != 0 && yres != 0 && act_w != 0 && act_h != 0)
                                                 {
                                                     if (xres < yres)
                                                     {
                                                         act_w = (act_w*yres/xres);
                                                         dpiRatio = (float) xres/yres;
                                                         stretch = (float) yres/xres;
                                                     }
                                                     else
                                                     {
                                                         act_h = (act_h*xres/yres);
                                                         dpiRatio = (float) xres/yres;
                                                         stretch = (float) xres/yres;
                                                     }
                                                     if (act_h > act_w)
                                                     {
                                                         initScale = (0.0 + 120)/act_h;
                                                     }
                                                     else
                                                     {
                                                         initScale = (0.0 + 120)/act_w;
                                                     }
                                                 }
                                                 exporter.Scale = Convert.ToInt32(initScale*100*100);
                                             }
                                             // Multiplies by stretch, rounds up and caps at 10000,
                                             // so the export is never larger than full size. For
                                             // example, a 100 × 80 page at equal DPI gives 120/100
                                             // → 12000, which is capped to 10000.
                                             exporter.Scale =
                                                 (int)
                                                 Math.Min(10000.0, Math.Ceiling((double) (exporter.Scale*stretch)));
                                             lock (pages)
                                             {
                                                 // Exports the full image at the computed scale; this
                                                 // output stays in data if the resize below fails.
                                                 data = (byte[])exporter.Export();
                                             }
                                             try
                                             {
                                                 using (
                                                     LfiWriteableBitmap decoder =
                                                         new LfiWriteableBitmap(data))
                                                 {
                                                     // With dpiRatio above 1, the width is divided by
                                                     // stretch and the height kept; otherwise the height
                                                     // is divided and the width kept. Equal resolutions
                                                     // give stretch 1 and no change.
                                                     int thumbWidth = dpiRatio > 1f
                                                                          ? (int) Math.Floor(decoder.PixelWidth/stretch)
                                                                          : decoder.PixelWidth;
                                                     int thumbHeight = dpiRatio > 1f
                                                                           ? decoder.PixelHeight
                                                                           : (int) Math.Floor(decoder.PixelHeight/stretch);
                                                     using (
                                                         LfiResizedBitmap resizedImage =
                                                             new LfiResizedBitmap(decoder, thumbWidth, thumbHeight,
                                                                                  LfiResizeOptions.KeepArRelativeToWidth))
                                                     {
                                                         LfiBitmapFrame frame = new LfiBitmapFrame(resizedImage);
                                                         // Use a PNG encoder since this is not a TIFF image.
                                                         var encoder = new LfiBitmapEncoder(LfiContainerFormat.Png);
                                                         encoder.Frames = new List<LfiBitmapFrame> { frame };

                                                         // Stream out PNG encoded data.
                                                         using (MemoryStream fs = new MemoryStream())
                                                         {
                                                             encoder.Save(fs);
                                                             data = fs.ToArray();
                                                         }
                                                     }
                                                 }
                                             }
                                             catch (Exception) 
                                             {
                                                 // Keep the exported image unresized.
                                             }
                                         }
                                     };

            try
            {
                // The repository is looked up by name for RunActionWithReconnect, which runs the
                // page action; exceptions it lets through land in the catch below.
                ConnectionManager.RunActionWithReconnect(cm.GetRepositoryByNameEx(repoName), context, reconnectAction);
            } 
            catch (Exception e)
            {
                COMException comException = e as COMException;

                if (comException != null)
                {
                    // Connection and session errors, after conversion by ErrorHandler, get a bare
                    // 500 and null data instead of an error image; other COM errors fall through
                    // to the error thumbnail.
                    int errorCode = ErrorHandler.ConvertToLfError(comException.ErrorCode);

                    if (errorCode == (int)LfErrorEnum.EIC_NO_CONNECTION_INFO ||
                        errorCode == (int)LfErrorEnum.EIC_NOT_IDENTIFIED ||
                        errorCode == (int)LfErrorEnum.EIC_INVALID_CONNECTION ||
                        errorCode == (int)LfErrorEnum.LFCR_E_INVALID_SESSION)
                    {
                        context.Response.Clear();
                        context.Response.StatusCode = 500;
                        try
                        {
                            // Asks IIS to keep this 500 response rather than substituting its
                            // custom error page.
                            context.Response.TrySkipIisCustomErrors = true;
                        }
                        catch (Exception)
                        {
                            //.NET 3.5 doesn't have TrySkipIisCustomErrors
                        }
                        return null;
                    }
                } 
                else if (e is ImageExceedsResizeLimitsException)
                {
                    // Images past the size limits get the same bare 500 handling.
                    context.Response.Clear();
                    context.Response.StatusCode = 500;
                    try
                    {
                        context.Response.TrySkipIisCustomErrors = true;
                    }
                    catch (Exception)
                    {
                        //.NET 3.5 doesn't have TrySkipIisCustomErrors
                    }
                    return null;

                }

                context.Response.Clear();
                context.Response.ContentType = "image/png";

                // Everything else becomes a maroon thumbnail. That one COM code gets the localized
                // formatter message with the page number; others get "Page n Error: message" from
                // the standardized exception.
                Exception error = ErrorHandler.Standardize(e);
                string message;
                if (comException != null && comException.ErrorCode == -2147418113)
                {
                    message = string.Format(StringTable.GetString("COULDNT_FIND_TEXT_OR_IMAGE_FORMATTER"), pageNum);
                }
                else
                {
                    message = string.Format("Page {0} Error: {1}", pageNum, error.Message);
                }
                data = ((new global::Web.Util.Thumbnail(THUMB_WIDTH, IMGTHUMB_SIZE)).RenderTextThumbnail(message, Color.Maroon));
            }

            return data;
        }

        /// <summary>
        /// Only the low 16 bits of the HRESULT are compared, so 0x8004243D masks to 0x243D = 9277
        /// and returns true.
        /// </summary>
        private static bool ShouldShowText(COMException comE)
        {
            int error = comE.ErrorCode;

            //The error codes are 0xFFFF & HRESULT
            int errorClean = (error) & (0xFFFF);
            if ((errorClean == 9277) //LFENTRY_E_TEXT_NOT_FOUND
                || (errorClean == 9130) //LFENTRY_E_TEXT_WILL_BE_DELETED
                ||  (errorClean == 9013)) //LFENTRY_E_TEXT_NOT_SET
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// extract the specified page out of the pages object
        /// will try to get SYNC error from the COM layer by retrying
        /// </summary>
        /// <param name="pageNum">page number</param>
        /// <param name="lfpages">document pages</param>
        /// <param name="version">document version</param>
        /// <returns>the result page</returns>
        private static LFPage RetrievePage(string pageNum, ref LFDocumentPages lfpages, WebAccessSession WASession, int version)
        {
            // One retry is allowed. The first failure clears the session's active pages, reloads
            // them and loops; continue re-checks the do-while condition, so the count goes 1 → 0
            // (retry) → -1 (log and rethrow).
            int numTimeToRetry = 1; // try once with the existing pages and once more with new pages
            LFPage page = null;
            do
            {
                try
                {
                    // pageNum is parsed on each pass, so a non-numeric value throws here and also
                    // uses up the retry.
                    page = lfpages[Convert.ToInt32(pageNum)];
                }
                catch (Exception e)
                {
                    WASession.ClearActivePages();
                    // Reloads by database name, document ID and the requested version.
                    lfpages = WASession.GetPages(lfpages.Database.Name, ((LFDocument)lfpages.Document).ID, version);

                    numTimeToRetry--;
                    if (numTimeToRetry < 0)
                    {
                        Logger.LogException(e);
                        throw;
                    }
                    continue;
                }
                break;
            } while (numTimeToRetry >= 0);

            if (page == null)
            {
                return null;
            }
            return page;
        }

        /// <summary>
        /// Joins the repository name and ID with a colon; "Main" and 42 give "Main:42".
        /// </summary>
        protected string makeUID(string repository, int id)
        {
            return repository + ":" + id;
        }
    }
}
