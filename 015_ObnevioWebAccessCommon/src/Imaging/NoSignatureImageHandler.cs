namespace Obnevio.WebAccess.Common.Imaging
{
    using System;
    using System.IO;
    using System.Web;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Web.SessionState;
    using Obnevio.WebAccess.Resources;    

    /// <summary>
    /// reports a thumbnails error
    /// </summary>
    public class NoSignatureImageHandler : IHttpAsyncHandler, IReadOnlySessionState
    {
        #region Private Members

        /// <summary>
        /// The placeholder is drawn at a fixed 192 by 96 pixels; the dashed border is drawn just
        /// inside this size.
        /// </summary>
        private const int THUMBNAIL_WIDTH = 192;
        private const int THUMBNAIL_HEIGHT = 96;
        
        /// <summary>
        /// Set in BeginProcessRequest and read in EndProcessRequest, so each request needs its own
        /// instance, which IsReusable returning false provides.
        /// </summary>
        private byte[] m_data;

        #endregion

        #region Class Properties

        /// <summary>
        /// Gets a value indicating whether another request can use the
        /// <see cref="T:System.Web.IHttpHandler"/> instance.
        /// </summary>
        /// <value></value>
        /// <returns>true if the <see cref="T:System.Web.IHttpHandler"/> instance is reusable; otherwise, false.</returns>
        public bool IsReusable
        {
            get	
            {
                return false; 
            }
        }
        #endregion
        #region Class Methods

        /// <summary>
        /// Process the http request
        /// </summary>
        /// <param name="context">the http context</param>
        public void ProcessRequest(HttpContext context)
        { 
            // Only the asynchronous Begin/End pair is supported; a synchronous call always throws.
            throw new InvalidOperationException(); 
        }

        
        
        /// <summary>
        /// Ends the process request.
        /// </summary>
        /// <param name="result">The result.</param>
        public void EndProcessRequest(IAsyncResult result)
        {
            HttpResponse response = ((MyAsyncResult)result).Context.Response;

            if (!response.IsClientConnected)
            {
                return;
            }

            // Headers are set only while the client is still connected, because writing to a
            // dropped connection does no good.
            if (response.IsClientConnected)
            {
                // Write from written bytes.
                response.ContentType = "image/png";
                // Zero minutes, so the browser asks again each time instead of keeping a cached
                // placeholder.
                response.Expires = 0;// Cache-expire immediately

                // Don't use buffer.
                response.Buffer = false;
            }

            // An empty array, left behind when rendering fails, sends no body, only the PNG
            // headers.
            if (m_data.Length > 0 && response.IsClientConnected)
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
            MyAsyncResult ret = new MyAsyncResult(context);
            try
            {
                // The picture is rendered in full here on the calling thread, so the returned
                // result is already complete when handed back.
                m_data = GetSignatureImage(context);
                return ret.Complete(cb, extraData);
            }
            catch (Exception e)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, e.Message);
                // A failure leaves an empty array rather than null, so the Length check in
                // EndProcessRequest cannot throw.
                m_data = new byte[0];
                return ret.Complete(cb, extraData);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Builds the "no image" picture for the requestor
        /// </summary>
        /// <param name="context"></param>
        private byte[] GetSignatureImage(HttpContext context) 
        {
            byte[] ret = null;

            try
            {                    
                // Any failure here is swallowed and null is returned, which would make the Length
                // check in EndProcessRequest throw.
                ret = NoSignatureImageHandler.GetNoImageBitmapBytes(StringTable.GetString("NO_IMAGE"), false);                    
            }
            catch (Exception)
            { 
            }

            return ret;
        }

        /// <summary>
        /// Writes the rendered text for the image to the output stream.
        /// </summary>
        /// <param name="output">The stream to which to write the data.</param>  
        protected void WriteNoImageData(Stream output)
        {
            string renderedText = StringTable.GetString("NO_IMAGE");
            bool isPreview = false;
            Bitmap b = GetNoImageBitmap(renderedText, isPreview);
            using (MemoryStream bitmapBytes = new MemoryStream())
            {
                using (b)
                {
                    b.Save(bitmapBytes, ImageFormat.Png);

                    // Save the Response.
                    bitmapBytes.WriteTo(output);
                }
            }
        }

        public static byte[] GetNoImageBitmapBytes(string renderedText, bool isPreview)
        {
            Bitmap b = GetNoImageBitmap(renderedText, isPreview);
            MemoryStream bitmapBytes = new MemoryStream();
            b.Save(bitmapBytes, ImageFormat.Png);
            return bitmapBytes.ToArray();
        }

        private static Bitmap GetNoImageBitmap(string renderedText, bool isPreview)
        {
            float fontSize = 12.0f;

            if ( isPreview )
            {                
                // If the string does not parse, TryParse sets fontSize to 0 rather than keeping
                // 12.
                float.TryParse(StringTable.GetString("_FONT_SIZE_SIG_NO_IMAGE_PREVIEW"), out fontSize );
            }

            Bitmap thumb = new Bitmap(THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT);
            Graphics g = Graphics.FromImage(thumb);
            Font f = new Font("Arial", fontSize, FontStyle.Regular);
            SolidBrush gray = new SolidBrush(Color.Gray);
            g.Clear(Color.White);
            g.TextRenderingHint = TextRenderingHint.SystemDefault;

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // The width and height are one less than the bitmap so that the right and bottom edges
            // of the rectangle fall inside the image.
            Rectangle r = new Rectangle(0, 0, THUMBNAIL_WIDTH - 1, THUMBNAIL_HEIGHT - 1);
            g.DrawString(renderedText, f, gray, r, sf);

            Pen p = new Pen(Color.Gray, 1.0f);
            p.DashStyle = DashStyle.Dash;
            g.DrawRectangle(p, r);

            return thumb;
        }
        #endregion
    }
}
