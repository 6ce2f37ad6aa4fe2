using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.Tests.IoImport
{
    /// <summary>The web app's import side in a signed-in session of the web app.</summary>
    public sealed class ImportDomain : WebAccessDomain
    {
        /// <summary>
        /// Opens an uploaded mail file as the import does (Email.OpenEmail, by the upload's
        /// extension) and saves its attachments as the import extracts them; returns what it read,
        /// one "name: value" a line.
        /// </summary>
        public string ReadEmail(string fileName, byte[] content)
        {
            WARepository repo = Repository(WebAccessSite<ImportDomain>.Repository);
            Token token = UploadManager.Put(new MemoryStream(content), fileName, Session.SessionID, "");
            string folder = Path.Combine(Path.GetTempPath(), "eml-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (IEmail mail = Email.OpenEmail(UploadManager.GetReadOnlyFilePath(token), UploadManager.GetFileExt(token), repo.SettingsCache.GetUserSettings(repo, true)))
                {
                    string text = "Subject: " + mail.Subject + "\nFrom: " + mail.From + " <" + mail.FromEmail + ">"
                        + "\nTo: " + string.Join(", ", mail.Recipients.Where(r => r.Type == RecipientType.To).Select(r => r.DisplayName + " <" + r.Email + ">"))
                        + "\nCC: " + mail.RecipientsCC + "\nSent: " + mail.TimeSent.ToString("u") + "\nPriority: " + mail.XPriority;
                    foreach (IGenericAttachment attachment in mail.Attachments)
                    {
                        string path = Path.Combine(folder, attachment.Filename);
                        attachment.Save(path);
                        text += "\nAttachment: " + attachment.Filename + " (" + attachment.ContentType + ") " + File.ReadAllText(path);
                    }
                    using (MemoryStream kept = new MemoryStream())
                    {
                        mail.Save(kept, true, new bool[mail.AttachmentCount]);
                        text += "\nWithout attachments: " + new Email2(kept.ToArray()).AttachmentCount;
                    }
                    return text;
                }
            }
            finally
            {
                Directory.Delete(folder, true);
                UploadManager.RemoveFile(token);
            }
        }

        /// <summary>
        /// Keeps a file the upload page received (moved out of its temp path) as the page does, and
        /// returns "type size name left", the import type by the user's conversion list.
        /// </summary>
        public string Upload(string fileName, byte[] content)
        {
            WARepository repo = Repository(WebAccessSite<ImportDomain>.Repository);
            string received = Path.Combine(Path.GetTempPath(), "uploadfile_" + Path.GetRandomFileName());
            File.WriteAllBytes(received, content);
            Token token = UploadManager.Put(received, fileName, Session.SessionID, false, "", DateTime.MinValue);
            try
            {
                string type = UploadManager.GetFileType(token, repo.SettingsCache.GetUserSettings(repo, true).ImportConversionList);
                return type + " " + UploadManager.GetFileSize(token) + " " + UploadManager.GetFileName(token) + " " + (File.Exists(received) ? "left" : "moved");
            }
            finally
            {
                UploadManager.RemoveFile(token);
            }
        }

        /// <summary>Makes a document with an electronic file under the root folder; returns its id.</summary>
        public int AddDocument(string name, string mimeType, byte[] content)
        {
            WARepository repo = Repository(WebAccessSite<ImportDomain>.Repository);
            DocumentInfo doc = new DocumentInfo(repo.Session);
            doc.Create(Folder.GetRootFolder(repo.Session), name, "DEFAULT", EntryNameOption.AutoRename);
            using (Stream s = doc.WriteEdoc(mimeType, content.Length))
            {
                s.Write(content, 0, content.Length);
            }
            return doc.Id;
        }

        /// <summary>Makes a volume of the repository (as its administration does); returns its id.</summary>
        public int AddVolume(string name)
        {
            WARepository repo = Repository(WebAccessSite<ImportDomain>.Repository);
            VolumeInfo volume = new VolumeInfo { Session = (Session)repo.Session, Name = name };
            volume.Save();
            return Volume.GetInfo(name, repo.Session).Id;
        }

        /// <summary>The name of the volume the entry's contents are kept in.</summary>
        public string VolumeOf(int entryId)
        {
            return Entry.GetEntryInfo(entryId, Repository(WebAccessSite<ImportDomain>.Repository).Session).VolumeName;
        }

        /// <summary>
        /// Moves the entries to the volume as the migrate dialog's service (MigrateEntries) starts it,
        /// then polls GetMigrateProgress as the progress dialog does; returns the last state read
        /// ("state percent: error message").
        /// </summary>
        public string Migrate(string entryIds, int volumeId)
        {
            WARepository repo = Repository(WebAccessSite<ImportDomain>.Repository);
            HttpContext.Current = Context;
            try
            {
                Token token = MigrateServiceManager.Instance.StartMigrate(repo, entryIds, volumeId);
                MigrateReturnInfo info = null;
                for (int i = 0; i < 200; i++)
                {
                    info = MigrateServiceManager.Instance.GetMigrateProgress(token, repo);
                    if (info.State == (int)MigrateState.FINISHED || info.State == (int)MigrateState.FAILED)
                        break;
                    Thread.Sleep(50);
                }
                return (MigrateState)info.State + " " + info.Percent + ": " + info.ErrorMessage + " / again: " + (MigrateServiceManager.Instance.GetMigrateProgress(token, repo) == null ? "gone" : "kept");
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Generates a document's text through the text extraction service (GenerateText, which
        /// picks the PDF job for a PDF and the text extractor for any other file), polls the job the
        /// method names until it ends (CheckCompletionStatus; the PDF job's progress), and returns
        /// "method state: page texts".
        /// </summary>
        public string GenerateText(int documentId)
        {
            HttpContext.Current = Context;
            try
            {
                var service = new WebAccessServices.HttpHandlers.TextExtractService();
                var started = service.GenerateText(WebAccessSite<ImportDomain>.Repository, documentId);
                string method = (string)started["method"], token = (string)started["token"], state = "";
                for (int i = 0; i < 200; i++)
                {
                    if (method == "ifilter")
                    {
                        ExtractProgress progress = service.CheckCompletionStatus(WebAccessSite<ImportDomain>.Repository, token);
                        state = progress.importState + (progress.errMessage != null ? " " + progress.errMessage : "");
                        if (progress.importState != ExtractState.IN_PROGRESS && progress.importState != ExtractState.UNKNOWN)
                            break;
                    }
                    else
                    {
                        PdfImportProgress progress = PdfImporterManager.GetProgress(Repository(WebAccessSite<ImportDomain>.Repository), Token.Parse(token));
                        state = progress.State + " " + progress.Message;
                        if (progress.State != PdfImportState.IN_PROGRESS)
                            break;
                    }
                    Thread.Sleep(50);
                }
                WARepository repo = Repository(WebAccessSite<ImportDomain>.Repository);
                DocumentInfo doc = Document.GetDocumentInfo(documentId, repo.Session);
                return method + " " + state.Trim() + ": " + string.Join(" | ", doc.GetPageInfos().Select(p => p.ReadTextData().Trim()));
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Starts text generation of a text document (GenerateText) and, while it runs, cancels it as
        /// the service's CancelTextExtract does, or fails it with the message (FailExtract); once the
        /// job's thread has ended, returns what the next poll reads: "state message".
        /// </summary>
        public string StopTextGeneration(int documentId, string failMessage)
        {
            HttpContext.Current = Context;
            try
            {
                var service = new WebAccessServices.HttpHandlers.TextExtractService();
                string token = (string)service.GenerateText(WebAccessSite<ImportDomain>.Repository, documentId)["token"];
                while (TextExtractManager.Instance.GetCompletionStatus(token).importState == ExtractState.UNKNOWN)
                    Thread.Sleep(1);
                if (failMessage == null)
                    service.CancelTextExtract(WebAccessSite<ImportDomain>.Repository, token);
                else
                    TextExtractManager.Instance.FailExtract(token, failMessage);
                var threads = (System.Collections.Generic.Dictionary<string, Thread>)typeof(TextExtractManager)
                    .GetField("m_threadMap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                threads[token].Join();
                ExtractProgress progress = service.CheckCompletionStatus(WebAccessSite<ImportDomain>.Repository, token);
                return progress.importState + " " + progress.errMessage;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>Starts OCR of the document as the OCR dialog does (TextExtractService.StartOcrJob): "started", or the error the service answers.</summary>
        public string StartOcr(int documentId)
        {
            BeginRequest();
            try
            {
                return Try(() =>
                {
                    new WebAccessServices.HttpHandlers.TextExtractService().StartOcrJob(documentId.ToString(), WebAccessSite<ImportDomain>.Repository);
                    return "started";
                });
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        private sealed class Email2
        {
            public readonly int AttachmentCount;

            public Email2(byte[] saved)
            {
                using (IEmail mail = new Obnevio.WebAccess.Common.OutlookImport.EmlParser().Parse(new MemoryStream(saved)))
                {
                    AttachmentCount = mail.AttachmentCount;
                }
            }
        }
    }
}
