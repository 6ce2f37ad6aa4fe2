using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using Obnevio.WebAccess.Common.Export;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.Tests.Io
{
    /// <summary>
    /// The web app's export as its export dialog (ExportDisplay) starts a job and its download
    /// page (GetExportFile) reads the result, in a signed-in session of the web app.
    /// </summary>
    public sealed class ExportDomain : WebAccessDomain
    {
        /// <summary>Makes a document with an electronic file under the root folder; returns its id.</summary>
        public int AddDocument(string name, string mimeType, byte[] content)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            DocumentInfo doc = new DocumentInfo(repo.Session);
            doc.Create(Folder.GetRootFolder(repo.Session), name, "DEFAULT", EntryNameOption.AutoRename);
            using (Stream s = doc.WriteEdoc(mimeType, content.Length))
            {
                s.Write(content, 0, content.Length);
            }
            return doc.Id;
        }

        /// <summary>Makes a document whose pages have an image and the given text each; returns its id.</summary>
        public int AddPagedDocument(string name, params string[] pageTexts)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            DocumentInfo doc = new DocumentInfo(repo.Session);
            doc.Create(Folder.GetRootFolder(repo.Session), name, "DEFAULT", EntryNameOption.AutoRename);
            foreach (string text in pageTexts)
            {
                PageInfo page = doc.AppendPage();
                byte[] png;
                using (Bitmap bitmap = new Bitmap(425, 550))
                using (Graphics g = Graphics.FromImage(bitmap))
                using (MemoryStream ms = new MemoryStream())
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Black, 40, 40, 200, 20);
                    bitmap.SetResolution(50, 50);
                    bitmap.Save(ms, ImageFormat.Png);
                    png = ms.ToArray();
                }
                using (Stream s = page.WritePagePart(PagePart.Normal, png.Length))
                {
                    s.Write(png, 0, png.Length);
                }
                page.WriteTextData(text);
            }
            return doc.Id;
        }

        /// <summary>Stores one of the signed-in user's settings, as the options page does.</summary>
        public void SetUserSetting(string name, string value)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            var settings = repo.SettingsCache.GetUserSettings(repo, true);
            settings[name] = value;
            settings.Update();
        }

        /// <summary>
        /// Writes the e-mail message file of the basket's "open in my mail program" choice: an EML
        /// message with each document's electronic file attached, made by the message export job
        /// (ExportMsgEntry with EmlWriter, as the basket joins them); returns the job's token.
        /// </summary>
        public string ExportEmailMessage(string subject, string[] ids)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            ExportMsgEntry entry = new ExportMsgEntry(repo, Token.NewToken());
            EmlWriter writer = new EmlWriter { Subject = subject, Body = "<p>" + subject + "</p>" };
            foreach (string id in ids)
            {
                DocumentInfo doc = (DocumentInfo)Entry.GetEntryInfo(int.Parse(id), repo.Session);
                string path = TempFileManager.GetLocalTempFilePath();
                string mimeType;
                using (Stream edoc = doc.ReadEdoc(out mimeType))
                using (FileStream file = File.Create(path))
                {
                    edoc.CopyTo(file);
                }
                writer.AddAttachment(path, doc.Name + "." + doc.Extension, doc.Extension, mimeType, true);
            }
            entry.StartExportFunc(new ExportEntryArgs { Ids = ids, WARepository = repo }, writer, null);
            return entry.Token.ToString();
        }

        /// <summary>Starts the print of several documents as one PDF, as ExportDisplay does; returns the token.</summary>
        public string StartBatchPdf(string[] ids)
        {
            ExportServiceManager manager = ExportServiceManager.Instance;
            BeginRequest();
            try
            {
                Dictionary<string, object> options = new Dictionary<string, object> { { "Watermark", null }, { "PreferredSource", "Pdf" } };
                return manager.StartExportBatchPdf(WebAccessSite<ExportDomain>.Repository, ids, options, true).ToString();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Has the web app's PDF helper process (started as the web app starts it) make the PDF of
        /// a document, with the options PdfExportHelper.ConfigurePdfExporterOptions gives a
        /// licensed site without a demonstration licence; returns the PDF's bytes as base64.
        /// </summary>
        public string ExportPdfThroughHelper(int documentId, string pages)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            string output = TempFileManager.GetLocalTempFilePath();
            Dictionary<string, string> options = new Dictionary<string, string>
            {
                { "SuperCompression", "0" }, { "IncludeAnnotations", "0" }, { "IncludeText", "1" }, { "ApplyRedactions", "0" },
                { "PdfAnnotations", "0" }, { "PdfA", "0" }, { "Lossless", "0" }, { "ImageQuality", "75" }, { "MaxBitDepth", "0" },
                { "BlackoutCharacter", "X" }, { "DemoLicense", "0" }, { "DemoLicenseString", "" }, { "Pages", pages },
                { "Password", "" }, { "Watermark", "" }, { "WatermarkIntensity", "30" }, { "ServerFeatures", "" }, { "PreferredSource", "" },
            };
            bool cancel = false;
            try
            {
                PdfExportHelper.ExportPdfHelper(repo, null, documentId, 0, output, options, null, null, ref cancel);
                return Convert.ToBase64String(File.ReadAllBytes(output));
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
            finally
            {
                File.Delete(output);
            }
        }

        /// <summary>Ends the helper processes the web app started, as it does when it stops.</summary>
        public void ShutdownHelpers()
        {
            WebAccessHelperClient.ShutdownHelpers();
        }

        /// <summary>Starts an export job as ExportDisplay does for one type and the entries; returns its token.</summary>
        public string Start(int exportType, string[] ids, bool printing = false)
        {
            ExportServiceManager manager = ExportServiceManager.Instance;
            BeginRequest();
            try
            {
                return manager.StartExport(WebAccessSite<ExportDomain>.Repository, (ExportType)exportType, ids,
                    new List<int>[ids.Length], null, null, null, null, 0, true, null, printing, Listings.RecordsSubview.None, null).ToString();
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>Waits for the job to end; "STATE" or "FAILED: message".</summary>
        public string Wait(string token)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            DateTime until = DateTime.Now.AddSeconds(60);
            while (true)
            {
                ExportEntry entry = ExportServiceManager.Instance.GetExportEntry(Token.Parse(token), repo, true);
                ExportState state = entry.Status.State;
                if (state == ExportState.FAILED)
                {
                    return "FAILED: " + entry.Status.FailMsg;
                }
                if (state == ExportState.EXPORTED || state == ExportState.PARTIALLY_EXPORTED || DateTime.Now > until)
                {
                    return state.ToString();
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Has the session's streaming file manager (internal) make the local copy of a document's
        /// electronic file, as the streaming handler does to serve it (temp folder's Streaming made
        /// as the web app's start makes it): "copy: text", "copy missing", or the exception.
        /// </summary>
        public string CopyForStreaming(int documentId)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            Directory.CreateDirectory(WAConfigHelper.GetTempDirectoryPath() + "\\Streaming");
            object manager = typeof(WARepository).GetProperty("StreamingFileManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(repo);
            try
            {
                object file = manager.GetType().GetMethod("GetStreamingFile").Invoke(manager, new object[] { repo, documentId, 0, 0L, 0 });
                string path = (string)file.GetType().GetProperty("FilePath").GetValue(file);
                return File.Exists(path) ? "copy: " + File.ReadAllText(path) : "copy missing";
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                return ex.InnerException.GetType().Name + ": " + ex.InnerException.Message;
            }
        }

        /// <summary>
        /// Requests Dialogs/Export/GetExportFile.aspx?token=…&amp;repo=… in this session (the page's
        /// own code): "content type|content disposition|body as base64".
        /// </summary>
        public string DownloadThroughPage(string token)
        {
            return DownloadExport(token, WebAccessSite<ExportDomain>.Repository);
        }
    }

    /// <summary>
    /// The web app's store of export logs in an application domain of its own, hosted as a web
    /// server hosts the site: System.Web reads the settings of the site folder's web.config.
    /// </summary>
    public sealed class ExportLogDomain : MarshalByRefObject
    {
        /// <summary>
        /// Opens an export's warning log by its token as the export dialog's log page (LogDialog)
        /// does, in the site of the folder: "log: text", or the exception.
        /// </summary>
        public string ReadExportLog(string siteFolder, string logToken)
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", siteFolder + Path.DirectorySeparatorChar);
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Dialogs/LogDialog.aspx", "token=" + logToken), new HttpResponse(TextWriter.Null));
            try
            {
                string path = LogDataStore.GetLogDataStore().DownloadLog(Token.Parse(logToken));
                return File.Exists(path) ? "log: " + File.ReadAllText(path) : "no log";
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }
    }
}
