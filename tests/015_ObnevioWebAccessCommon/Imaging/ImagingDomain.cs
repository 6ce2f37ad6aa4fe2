using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;

namespace Obnevio.Tests.Imaging
{
    /// <summary>The document viewer's side of a signed-in browser session: documents made in the repository, and requests to the viewer's handlers.</summary>
    public sealed class ImagingDomain : WebAccessDomain
    {
        /// <summary>Gives the web app's settings a temp folder (page images are cached there) under its install folder, and reads them again.</summary>
        public void UseTempFolder(string installPath)
        {
            string path = Path.Combine(installPath, "Config", "WebAccessConfig.xml");
            System.Xml.XmlDocument config = new System.Xml.XmlDocument();
            config.Load(path);
            config.DocumentElement.SetAttribute("TempPath", Path.Combine(installPath, "temp"));
            config.DocumentElement.SetAttribute("CachePath", Path.Combine(installPath, "cache"));
            config.Save(path);
            Obnevio.WebAccess.Common.Configuration.SetConfiguration(new Obnevio.WebAccess.Common.WAConfiguration(installPath));
        }

        /// <summary>A document in the root folder with pages of the size and resolution given (a black frame on white) and their text; its id.</summary>
        public int AddDocument(string name, int pages, int width, int height, int dpi)
        {
            Session session = (Session)Repository(WebAccessSite<ImagingDomain>.Repository).Session;
            DocumentInfo doc = new DocumentInfo(session);
            doc.Create(Folder.GetFolderInfo(1, session), name, "DEFAULT", EntryNameOption.None);
            for (int i = 1; i <= pages; i++)
            {
                PageInfo page = doc.AppendPage();
                byte[] image = PageImage(width, height, dpi);
                using (Stream s = page.WritePagePart(PagePart.Normal, image.Length))
                    s.Write(image, 0, image.Length);
                page.WriteTextData("Text of page " + i);
            }
            return doc.Id;
        }

        private static byte[] PageImage(int width, int height, int dpi)
        {
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                bitmap.SetResolution(dpi, dpi);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.DrawRectangle(new Pen(Color.Black, 4), 10, 10, width - 20, height - 20);
                }
                using (MemoryStream png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    return png.ToArray();
                }
            }
        }

        /// <summary>Runs one of the web app library's handlers (by class name) on a GET request: "status content-type WxH" of the picture, or the body's text.</summary>
        public string Get(string handlerClass, string query)
        {
            Type type = typeof(Obnevio.WebAccess.Common.ConnectionManager).Assembly.GetType(handlerClass, true);
            IHttpHandler handler = (IHttpHandler)Activator.CreateInstance(type, true);
            HandlerRequest response = HandlerRequest.Run(handler, Session, "GET", "http://localhost/" + query);
            string contentType;
            response.ResponseHeaders.TryGetValue("Content-Type", out contentType);
            return response.Status + " " + contentType + " " + Describe(response.Body);
        }

        private static string Describe(byte[] body)
        {
            try
            {
                using (Bitmap bitmap = new Bitmap(new MemoryStream(body)))
                {
                    return bitmap.Width + "x" + bitmap.Height;
                }
            }
            catch (ArgumentException)
            {
                return System.Text.Encoding.UTF8.GetString(body);
            }
        }
    }
}
