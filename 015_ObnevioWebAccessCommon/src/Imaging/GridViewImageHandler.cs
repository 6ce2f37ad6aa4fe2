using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;
using System.Web.SessionState;

namespace Obnevio.WebAccess.Common.Imaging
{
    /// <summary>
    /// Serves a small image for a grid cell: a page thumbnail if one exists, else the image file
    /// scaled down.
    /// </summary>
    internal class GridViewImageHandler : System.Web.IHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        /// <summary>
        /// Largest side in pixels for a scaled image.
        /// </summary>
        const int GridSize = 112;
        const int MaxThumbnailScan = 10; // only scan up to this number of pages for thumbnail

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(System.Web.HttpContext context)
        {
            var repoName = context.Request["repo"];
            // A missing or non-numeric id throws instead of returning an error status.
            if (!int.TryParse(context.Request["id"], out var id)) { throw new Exception("Invalid entry ID"); }
            WARepository repo = ConnectionManager.GetConnectionManager(context.Session).GetRepositoryByName(repoName, false);
            Obnevio.RepositoryAccess.EntryInfo entry = null;
            try
            {
                entry = Obnevio.RepositoryAccess.Entry.GetEntryInfo(id, repo.Session);
                // A shortcut is followed once to its target; the shortcut entry is disposed first.
                if (entry.EntryType == Obnevio.RepositoryAccess.EntryType.Shortcut)
                {
                    var newid = ((Obnevio.RepositoryAccess.ShortcutInfo)entry).TargetId;
                    entry.Dispose();
                    entry = Obnevio.RepositoryAccess.Entry.GetEntryInfo(newid, repo.Session);
                }
                var doc = entry as Obnevio.RepositoryAccess.DocumentInfo;
                // Without ViewContents rights the response is left empty, with no error status.
                if ((entry.GetEffectiveRights() & Obnevio.RepositoryAccess.Rights.ViewContents) != Obnevio.RepositoryAccess.Rights.ViewContents)
                {
                    return;
                }

                //If actual thumbnail exists, send it over.
                if (doc != null && doc.PageCount > 0)
                {
                    //Get up to MaxThumbnailScan pages of the document, or as many as there are.
                    Obnevio.RepositoryAccess.PageRange pages = new Obnevio.RepositoryAccess.PageRange(1, Math.Min(MaxThumbnailScan, doc.PageCount));

                    int retry = 0;
                    bool hasImages = doc.GetPageInfos(pages).Any(p => p.HasImage);
                    // Up to 5 attempts while some page has an image but no thumbnail comes back;
                    // waits 100, 200, 300, 400 and 500 ms.
                    while (hasImages && retry < 5)
                    {
                        using (var localEnumerator = doc.GetThumbnails(pages))
                        {
                            var thumbnail = localEnumerator.FirstOrDefault();
                            if (thumbnail != null)
                            {
                                Obnevio.Imaging.LfiImageConverter converter = new Obnevio.Imaging.LfiImageConverter() { Append = true, Quality = 100 };
                                var pageInfo = doc.GetPageInfos(pages).FirstOrDefault(pg => pg.PageId == thumbnail.PageId);
                                // On a matching ETag the status is set to 304 and nothing is written.
                                if (CheckIfResponseIsCached(pageInfo.ImageETag, context))
                                {
                                    return;
                                }
                                int rotation = 0;
                                if (pageInfo != null)
                                {
                                    rotation = ThumbnailHelper.PageRotationDegrees(pageInfo);
                                }

                                var data = ThumbnailHelper.ProcessThumbnail(thumbnail, rotation, converter);

                                context.Response.BinaryWrite(data);
                                context.Response.ContentType = "image/png";
                                return;
                            }
                        }
                        retry++;
                        Thread.Sleep(retry * 100);
                    }
                }

                // Images with no thumbnail are read whole and scaled to fit the grid cell.
                if (doc != null && IsSupportedImageType(doc.Extension))
                {
                    if (CheckIfResponseIsCached(doc.ETag, context))
                    {
                        return;
                    }
                    using (var stream = doc.ReadEdoc(out var _))
                    using (ImageProcessor processor = new ImageProcessor())
                    {
                        processor.LoadBitmapFromStream(stream);

                        processor.GetImageDimensions(out var width, out var height);
                        if ((height > GridSize) || (width > GridSize))
                        {
                            // Keeps the aspect ratio: 448 by 224 becomes 112 by 56.
                            int maxSide = Math.Max(height, width);

                            int scaledHeight = height * GridSize / maxSide;
                            int scaledWidth = width * GridSize / maxSide;

                            processor.Resize(scaledWidth, scaledHeight, true);
                        }
                        context.Response.BinaryWrite(processor.GetData());
                        context.Response.ContentType = "image/png";
                        return;
                    }
                }
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions.
                if (entry != null)
                {
                    entry.Dispose();
                    entry = null;
                }
            }
        }

        /// <summary>
        /// Returns whether the extension, given the file extension, is one of the compatible image types
        /// </summary>
        /// <param name="ext">file extension including "."</param>
        /// <returns>bool</returns>
        private static bool IsSupportedImageType(string ext)
        {
            if (string.IsNullOrEmpty(ext))
            {
                return false;
            }
            // Dots are trimmed and case lowered, so ".JPG" and "jpg" both match.
            ext = ext.Trim(new char[] { '.' }).ToLowerInvariant();
            List<string> imageTypes = new List<string>
            {
                // .jpg
                "jpg", "jpeg", "jfif", "pjpeg", "pjp",
                // .bmp
                "bmp",
                // .gif
                "gif",
                // .ico
                "ico",
                // .png
                "png", "apng",
                // .svg
                "svg",
                // .tiff
                "tif", "tiff"
            };
            if (imageTypes.Contains(ext))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Allow for browser caching of the response by setting the If-None-Match header to the eTag query
        /// If the eTag is the same, return Not Modified for the response so that the browser can load it from cache.
        /// </summary>
        /// <param name="eTag">ETag of the document or document page, depending on the thumbnail</param>
        /// <param name="context">The HttpContext of the current request</param>
        /// <returns>true when the response is Not Modified and nothing more is to be written</returns>
        private static bool CheckIfResponseIsCached(string eTag, System.Web.HttpContext context)
        {
            // The comparison is exact, so a weak or quoted-differently ETag never matches.
            if (context.Request.Headers["If-None-Match"] == eTag)
            {
                context.Response.StatusCode = 304;
                context.Response.StatusDescription = "Not Modified";
                return true;
            }
            context.Response.Headers["ETag"] = eTag;
            return false;
        }
    }
}
