/*
 * Returns the image of a bitmap annotation over HTTP, loading it either from an upload that
 * UploadManager holds under a token or from a repository annotation identified by document, page
 * and annotation number. OnLoad sets a default content type, fills the fields from the query
 * string and hands the response stream to WriteBitmapData. That method produces one of several
 * outputs: a rotated image, a thumbnail no larger than 30 pixels on a side when both the lv and
 * all flags are given, a PNG conversion, or the raw bytes. WriteAsPng encodes through a memory
 * buffer and switches the content type to image/png, replacing whatever was set before.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI;
using Obnevio.Imaging;
using Obnevio.Imaging.Core;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess
{
    public class BitmapAnnotation : ExpiringPage
    {
        protected static Color m_transparentColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);


        protected Token m_token;
        protected string m_dbname;
        protected int m_docid;
        protected int m_pageNum;
        protected long m_pageId;
        protected int m_annotid;
        protected int m_rotation;
        protected bool m_inListView;
        protected bool m_inAllListView;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // image/bmp is only the starting value; both the PNG writer and the raw-upload
                // branch replace it.
                this.ContentType = "image/bmp";
                this.ProcessQueryString();
                Response.Expires = 0;

                this.WriteBitmapData(Response.OutputStream);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        protected void ProcessQueryString()
        {
            if (!string.IsNullOrEmpty(this.Request.QueryString["token"]))
            {
                m_token = Token.Parse(HttpContext.Current.Request.QueryString["token"]);

                // ro is parsed with int.Parse only when present, so an absent value leaves the
                // rotation at 0 while a non-numeric value throws.
                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["ro"]))
                    m_rotation = int.Parse(HttpContext.Current.Request.QueryString["ro"]);

                // Any non-empty lv or all value sets its flag, and thumbnails are produced only
                // when both flags are set.
                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["lv"]))
                    m_inListView = true;

                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["all"]))
                    m_inAllListView = true;
            }
            else
            {
                m_dbname = HttpContext.Current.Request.QueryString["r"];
                // In the repository path, d and i must be valid integers. The p and pid values
                // fall back to 0 through TryParse, and WriteBitmapData then looks the annotation
                // up by page number.
                m_docid = int.Parse(HttpContext.Current.Request.QueryString["d"]);

                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["ro"]))
                    m_rotation = int.Parse(HttpContext.Current.Request.QueryString["ro"]);

                int.TryParse(HttpContext.Current.Request.QueryString["p"], out m_pageNum);
                long.TryParse(HttpContext.Current.Request.QueryString["pid"], out m_pageId);
                m_annotid = int.Parse(HttpContext.Current.Request.QueryString["i"]);

                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["lv"]))
                    m_inListView = true;

                if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["all"]))
                    m_inAllListView = true;
            }
        }

        /// <summary>
        /// Writes data to the specified stream
        /// </summary>
        /// <param name="output">output stream where the data will be output</param>
        protected void WriteBitmapData(Stream output)
        {
            if (m_token != null) // if there is a token in the query string then load the image from memory
            {
                string contentType;
                byte[] data = UploadManager.GetBytes(m_token, out contentType);

                // Set the content type:
                this.ContentType = UploadManager.GetMimeType(m_token);

                // if the image needs to be rotated, do so before writing it out.
                if (m_rotation != 0)
                {
                    using (LfBitmapSource uncroppedImage = new LfWriteableBitmap(data))
                    {
                        using (LfBitmapSource croppedImage = new LfRotatedBitmap(uncroppedImage, m_rotation))
                        {
                            LfBitmapSource resizedImage = null;

                            if (m_inListView && m_inAllListView)
                            {
                                // The size test reads the unrotated image, while the target size
                                // comes from the rotated one. Math.Max keeps the short side at
                                // least 1 pixel: for example, an image 10 wide and 1000 high gives
                                // 10 * 30 / 1000 = 0.3, which becomes 1.
                                if (uncroppedImage.Height > 30.0 || uncroppedImage.Width > 30.0)
                                {
                                    if (croppedImage.Height >= croppedImage.Width)
                                    {
                                        double scaleWidth = Math.Max(1, croppedImage.Width * 30.0 / croppedImage.Height);
                                        resizedImage = new LfResizedBitmap(croppedImage, scaleWidth, 30.0);
                                    }
                                    else
                                    {
                                        double scaleHeight = Math.Max(1, croppedImage.Height * 30.0 / croppedImage.Width);
                                        resizedImage = new LfResizedBitmap(croppedImage, 30.0, scaleHeight);
                                    }
                                }
                            }

                            // The thumbnail is written when one was made, otherwise the rotated
                            // image is. The thumbnail is disposed here, while the rotated and
                            // original bitmaps are disposed by their using blocks.
                            this.WriteAsPng(resizedImage ?? croppedImage, output);

                            if (resizedImage != null) resizedImage.Dispose();
                        }
                    }
                }
                else if (contentType != null && contentType.StartsWith("image/tif", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Rendering a Tiff image into a browser is hard.  So we take the file and convert it to a png
                    using (LfBitmapSource image = new LfWriteableBitmap(data))
                    {
                        WriteAsPng(image, output);
                    }
                }
                else
                {
                    // All other uploads are sent byte for byte under the MIME type set above.
                    new BinaryWriter(output).Write(data);
                }
            }
            else
            {

                WARepository repository = WASession.ConnectionManager.GetRepositoryByName(m_dbname);
                Obnevio.RepositoryAccess.BitmapAnnotation bitmapAnno;
                if (m_pageId > 0)
                {
                    bitmapAnno = (Obnevio.RepositoryAccess.BitmapAnnotation)Obnevio.RepositoryAccess.Annotation.GetInfo(m_docid, m_pageId, m_annotid, repository.Session);
                }
                else
                {
                    bitmapAnno = (Obnevio.RepositoryAccess.BitmapAnnotation)Obnevio.RepositoryAccess.Annotation.GetInfo(m_docid, m_pageNum, m_annotid, repository.Session);
                }

                byte[] data = bitmapAnno.ImageData;

                // Reduces the rotation to less than a full turn: 450 becomes 90, and 360 becomes
                // 0, which skips rotation. A negative value keeps its sign in C#, so -90 stays
                // -90.
                m_rotation = m_rotation % 360;

                // if the image needs to be rotated, do so before writing it out.
                if (m_rotation != 0)
                {
                    using (LfBitmapSource unCroppedImage = new LfWriteableBitmap(data))
                    {
                        LfBitmapSource croppedImage = null;
                        LfBitmapSource resizedImage = null;
                        try
                        {
                            // Only multiples of 90 produce a rotated bitmap. For any other angle,
                            // such as 45, croppedImage stays null and the unrotated image is used
                            // for both the thumbnail and the output.
                            if (m_rotation % 90 == 0)
                            {
                                croppedImage = new LfRotatedBitmap(unCroppedImage, m_rotation);
                            }


                            if (m_inListView && m_inAllListView)
                            {
                                // For example, a source 100 wide and 200 high has height >= width,
                                // so scaleWidth = max(1, 100 * 30 / 200) = 15 and the thumbnail is
                                // 15 by 30.
                                LfBitmapSource sourceImage = croppedImage ?? unCroppedImage;
                                if (sourceImage.Height > 30.0 || sourceImage.Width > 30.0)
                                {
                                    if (sourceImage.Height >= sourceImage.Width)
                                    {
                                        double scaleWidth = Math.Max(1, sourceImage.Width * 30.0 / sourceImage.Height);
                                        resizedImage = new LfResizedBitmap(sourceImage, scaleWidth, 30.0);
                                    }
                                    else
                                    {
                                        double scaleHeight = Math.Max(1, sourceImage.Height * 30.0 / sourceImage.Width);
                                        resizedImage = new LfResizedBitmap(sourceImage, 30.0, scaleHeight);
                                    }
                                }
                            }

                            this.WriteAsPng(resizedImage ?? croppedImage ?? unCroppedImage, output);
                            return;
                        }
                        finally
                        {
                            // The finally block disposes the derived bitmaps on both the normal
                            // return and an exception; the original bitmap is released by its
                            // using block.
                            if (resizedImage != null)
                                resizedImage.Dispose();
                            if (croppedImage != null)
                                croppedImage.Dispose();
                        }
                    }
                }
                else
                {
                    int imageHeight;
                    int imageWidth;
                    // The System.Drawing bitmap is opened only to read the dimensions and is
                    // disposed at once.
                    using (Bitmap bitmap = new Bitmap(new MemoryStream(data)))
                    {
                        imageHeight = bitmap.Height;
                        imageWidth = bitmap.Width;
                    }

                    if (m_inListView && m_inAllListView) //want 30x30px images for listview as thumbnails
                    {
                        // Images already within 30 by 30 skip resizing and fall through to the
                        // full-size PNG write below.
                        if (imageHeight > 30 || imageWidth > 30)
                        {
                            LfBitmapSource bitmapSource = new LfWriteableBitmap(data);
                            LfResizedBitmap resizedBitmap;

                            // determine new size
                            if (bitmapSource.Height >= bitmapSource.Width)
                            {
                                // For example, height 60 and width 120 take the else branch,
                                // giving scaleHeight = 30 * 60 / 120 = 15 and a thumbnail 30 wide
                                // by 15 high.
                                double scaleWidth = 30.0 * bitmapSource.Width / bitmapSource.Height;
                                resizedBitmap = new LfResizedBitmap(bitmapSource, scaleWidth, 30.0);
                            }
                            else
                            {
                                double scaleHeight = 30.0 * bitmapSource.Height / bitmapSource.Width;
                                resizedBitmap = new LfResizedBitmap(bitmapSource, 30.0, scaleHeight);
                            }

                            this.WriteAsPng(resizedBitmap, output);
                            return;
                        }
                    }

                    using (LfBitmapSource bitmapSource = new LfWriteableBitmap(data))
                    {
                        this.WriteAsPng(bitmapSource, output);
                    }
                }
            }
        }

        /// <summary>
        /// Encodes a single frame into a memory stream first, then copies the whole buffer to the
        /// output. The content type is set to image/png before any bytes are written.
        /// </summary>
        private void WriteAsPng(LfBitmapSource image, Stream output)
        {
            LfiBitmapFrame frame = new LfiBitmapFrame(image);
            LfiBitmapEncoder encoder = new LfiBitmapEncoder(LfiContainerFormat.Png);
            this.ContentType = "image/png";

            encoder.Frames = new System.Collections.Generic.List<LfiBitmapFrame> { frame };
            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);
                output.Write(ms.ToArray(), 0, (int)ms.Length);
            }
        }

        private static double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        static Bitmap cropImage(Bitmap inImage, System.Drawing.Rectangle cropArea)
        {
            try
            {
                return inImage.Clone(cropArea, System.Drawing.Imaging.PixelFormat.Undefined);
            }
            catch (Exception)
            {
                return inImage;
            }
        }
    }
}
