/*
 * Renders one page of an uploaded file, found by its upload token, as a PNG scaled to the
 * requested width and height. OnLoad reads the query string, then decodes the chosen frame,
 * resizes it, encodes it as PNG and writes it to the response. If any step throws, the error is
 * logged and a gray-on-white PNG carrying the exception message is written instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Obnevio.WebAccess.Common;
using System.IO;
using Obnevio.WebAccess.Common.Util;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using Obnevio.Imaging;
using Obnevio.Imaging.Core;


namespace Obnevio.WebAccess
{
    public class ImportPreview : ExpiringPage
    {
        protected Token m_token;
        protected string m_dbname;
        protected int m_pageNum;
        protected int m_width;
        protected int m_height;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // WriteImageData switches this to image/png once encoding starts.
            ContentType = "image/bmp";
            try
            {
                ProcessQueryString();
                // An Expires value of 0 minutes marks the response as already expired.
                Response.Expires = 0;
                WriteImageData(Response.OutputStream);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);

                // A failure while writing the error image is caught here and not rethrown, so the
                // request ends without an image.
                try
                {
                    Response.BinaryWrite(RenderErrorImage(ex.Message, Color.Gray));
                }
                catch (Exception innerEx)
                {
                    Logger.LogImportantException(ex);
                }
            }
        }

        /// <summary>
        /// Reads the upload token, page number and target size from the query string.
        /// </summary>
        protected void ProcessQueryString()
        {
            m_token = Token.Parse(HttpContext.Current.Request.QueryString["token"]);
            // All four values go through int.Parse, so a missing or non-numeric one throws and
            // ends in the error image.
            m_pageNum = int.Parse(HttpContext.Current.Request.QueryString["page"]);
            m_width = int.Parse(HttpContext.Current.Request.QueryString["width"]);
            m_height = int.Parse(HttpContext.Current.Request.QueryString["height"]);
        }

        protected void WriteImageData(Stream output)
        {
            using (Stream stream = UploadManager.OpenFileReadStream(m_token))
            {
                // The page number is 1-based: page=1 reads frame 0, while page=0 or a page past
                // the last frame throws and ends in the error image.
                using (var safeBitmap = new LfResizedBitmap(new LfiBitmapDecoder(stream, BitmapCreateOptions.None).Frames[m_pageNum-1].DecodeCoreBitmap(), m_width, m_height, LfiResizeOptions.CreateOriginalBitmapOnNoResize))
                {
                    var frame = new LfiBitmapFrame(safeBitmap);
                    var encoder = new LfiBitmapEncoder(LfiContainerFormat.Png);
                    ContentType = "image/png";
                    encoder.Frames = new List<LfiBitmapFrame>() { frame };

                    using (var finalStream = new MemoryStream())
                    {
                        encoder.Save(finalStream);
                        // ToArray copies the whole buffer, so the full encoded PNG is written.
                        output.Write(finalStream.ToArray(), 0, (int)finalStream.Length);
                    }
                }
            }
        }

        public byte[] RenderErrorImage(string textToWrite, Color brushColor)
        {
            // The error image is a fixed 400 by 800 canvas; text wraps inside a 390 by 790
            // rectangle inset 5 pixels from each edge.
            int width = 400;
            int height = 800;
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font("Open Sans", 14, FontStyle.Regular))
            using (SolidBrush brush = new SolidBrush(brushColor))
            {
                graphics.Clear(Color.White);
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
                graphics.DrawString(textToWrite, font, brush, new RectangleF(5, 5, width - 10, height - 10));

                using (var ms = new MemoryStream())
                {
                    bitmap.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }
    }
}
