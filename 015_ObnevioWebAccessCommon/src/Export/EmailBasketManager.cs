using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The e-mail basket of a signed-in repository in the session: the documents put into it, and
    /// the choices of the send dialog. The message is made with each document's electronic file and
    /// page text (one by one or in one zip file), or with links or paths to the documents; it is
    /// sent through the web app's mail settings, or written as a message file for the user's own
    /// mail program by the message export job. Page images are not converted here: an item that
    /// asks only for them is counted as not attached.
    /// </summary>
    public class EmailBasketManager
    {
        private readonly ConcurrentDictionary<string, EmailAttachmentInfo> m_attachments = new ConcurrentDictionary<string, EmailAttachmentInfo>();
        private readonly Dictionary<string, int> m_auditReasons = new Dictionary<string, int>();
        private readonly Dictionary<string, string> m_auditComments = new Dictionary<string, string>();

        public EmailAttachmentType AttachmentType { get; set; } = EmailAttachmentType.SEPARATE_PDFS;
        public WA_Document_Format DocumentFormat { get; set; } = WA_Document_Format.DOCUMENT_FORMAT_PDF;
        /// <summary>The password of the zip file; none when null.</summary>
        public string Password { get; set; }
        public string SerializedSelectedWatermarks { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }

        public void ClearAuditReasons()
        {
            m_auditReasons.Clear();
            m_auditComments.Clear();
        }

        /// <summary>The audit reason picked for the entry (by its id).</summary>
        public void SetAuditReason(string entryId, int reasonId)
        {
            m_auditReasons[entryId] = reasonId;
        }

        public void SetAuditComment(string entryId, string comment)
        {
            m_auditComments[entryId] = comment;
        }

        /// <summary>The basket of the repository in this session, made on first use.</summary>
        public static EmailBasketManager GetManager(WARepository repo)
        {
            lock (repo)
            {
                return repo.m_emailBasket ?? (repo.m_emailBasket = new EmailBasketManager());
            }
        }

        /// <summary>The items of the basket by their attachment id; removing one takes it out of the basket.</summary>
        public static IDictionary<string, EmailAttachmentInfo> GetAttachments(WARepository repo)
        {
            return GetManager(repo).m_attachments;
        }

        /// <summary>
        /// Puts the entries into the basket. With clear the basket is emptied first; with merge an
        /// entry already in it (same repository, document, electronic file choice and version) takes
        /// the new page range instead of being added again; with attachLinkGroup the documents
        /// linked to each entry go in too. Entries that are neither documents nor folders are left out.
        /// </summary>
        public static void UpdateAttachmentList(WARepository repo, AttachmentListUpdateInfo[] items, bool clear, bool merge, bool attachLinkGroup)
        {
            IDictionary<string, EmailAttachmentInfo> basket = GetAttachments(repo);
            if (clear)
            {
                basket.Clear();
            }
            foreach (AttachmentListUpdateInfo item in items)
            {
                WARepository itemRepo = item.repo ?? repo;
                Add(basket, itemRepo, item.entryId, item.pageRange, item.isEdoc, item.version, merge);
                if (attachLinkGroup)
                {
                    foreach (IEntryLinkInfo link in EntryLink.GetEntryLinks(item.entryId, itemRepo.Session))
                    {
                        int other = link.SourceId == item.entryId ? link.TargetId : link.SourceId;
                        Add(basket, itemRepo, other, null, true, 0, true);
                    }
                }
            }
        }

        private static void Add(IDictionary<string, EmailAttachmentInfo> basket, WARepository repo, int entryId, string pageRange, bool isEdoc, int version, bool merge)
        {
            EntryInfo entry = EntryHelper.GetRealEntry(Entry.GetEntryInfo(entryId, repo.Session));
            DocumentInfo doc = entry as DocumentInfo;
            if (doc == null && entry.EntryType != EntryType.Folder)
            {
                return;
            }
            AttachmentParts parts = AttachmentParts.None;
            if (doc != null)
            {
                if (isEdoc && doc.IsElectronicDocument)
                    parts = AttachmentParts.Edoc;
                else if (doc.GetPageInfos().Any(p => !string.IsNullOrEmpty(p.ReadTextData())))
                    parts = AttachmentParts.Image | AttachmentParts.Text;
                else if (doc.PageCount > 0)
                    parts = AttachmentParts.Image;
            }
            EmailAttachmentInfo info = new EmailAttachmentInfo(repo.Name, entryId, parts)
            {
                repo = repo,
                entryName = entry.Name,
                entryPath = entry.Path,
                isFolder = doc == null,
                imagePages = new int[0],
                pageCount = doc != null ? doc.PageCount : 0,
                pageRange = string.IsNullOrEmpty(pageRange) && doc != null && doc.PageCount > 0 ? "1-" + doc.PageCount : pageRange,
                versionSelected = version,
            };
            info.pagesSelected = GetPages(info).Count;
            EmailAttachmentInfo existing = merge ? basket.Values.FirstOrDefault(a => a.Equals(info)) : null;
            if (existing != null)
            {
                existing.pageRange = info.pageRange;
                existing.pagesSelected = info.pagesSelected;
                return;
            }
            basket[info.attachmentID.ToString()] = info;
        }

        /// <summary>The pages of the item's range ("1-3,5"); none for an electronic file or folder.</summary>
        private static List<int> GetPages(EmailAttachmentInfo info)
        {
            List<int> pages = new List<int>();
            if (info.attachEDoc || string.IsNullOrEmpty(info.pageRange))
            {
                return pages;
            }
            foreach (string range in info.pageRange.Split(','))
            {
                string[] ends = range.Split('-');
                int first = int.Parse(ends[0].Trim());
                int last = ends.Length > 1 ? int.Parse(ends[1].Trim()) : first;
                for (int page = first; page <= last && page <= info.pageCount; page++)
                {
                    if (!pages.Contains(page))
                        pages.Add(page);
                }
            }
            return pages;
        }

        /// <summary>The bytes the basket's files come to: electronic files and the chosen pages' text.</summary>
        public static long GetAttachmentSize(WARepository repo)
        {
            long size = 0;
            foreach (EmailAttachmentInfo info in GetAttachments(repo).Values)
            {
                DocumentInfo doc = EntryHelper.GetRealEntry(Entry.GetEntryInfo(info.emailEntryID, (info.repo ?? repo).Session)) as DocumentInfo;
                if (doc == null)
                    continue;
                if (info.attachEDoc)
                {
                    size += info.versionSelected > 0 ? doc.GetVersion(info.versionSelected).GetStatistics().ElecDocumentSize : doc.ElecDocumentSize;
                }
                else if (info.attachText)
                {
                    size += GetPages(info).Sum(p => (long)Encoding.UTF8.GetByteCount(doc.GetPageInfo(p).ReadTextData() ?? ""));
                }
            }
            return size;
        }

        /// <summary>
        /// The link to a document of the basket: its electronic file page when the item sends the
        /// electronic file, else the document viewer (at the first page of the range).
        /// </summary>
        public static LinkUrlObject GetLinkUrlObject(EmailAttachmentInfo info, EntryInfo entry, string basePath, WAUserSettings settings)
        {
            LinkUrlObject link = new LinkUrlObject();
            DocumentInfo doc = entry as DocumentInfo;
            info.openBrowser = !(info.attachEDoc && doc != null && doc.IsElectronicDocument);
            string version = info.versionSelected > 0 ? "&version=" + info.versionSelected : "";
            string db = WebUtility.UrlEncode(info.repositoryName);
            if (info.openBrowser)
            {
                link.baseUrl = string.Format("{0}DocView.aspx?db={1}&docid={2}{3}", basePath, db, entry.Id, version);
                List<int> pages = GetPages(info);
                if (pages.Count > 0 && pages[0] > 1)
                {
                    link.hashValue = "#?page=" + pages[0];
                }
            }
            else
            {
                link.baseUrl = string.Format("{0}ElectronicFile.aspx?db={1}&id={2}{3}", basePath, db, entry.Id, version);
            }
            return link;
        }

        /// <summary>
        /// Starts the message export job that writes the basket as a message file (.eml) for the
        /// user's mail program, then empties the basket; returns the job's token (the file is
        /// downloaded from GetExportFile.aspx). errorCount: the items that could not be attached.
        /// </summary>
        public static Token GenerateMsgFile(WARepository repo, EmailBasketManager manager, HttpRequest request, out int errorCount)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            string scratch = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), Path.GetRandomFileName());
            StringBuilder body = new StringBuilder(settings.DefaultEmailMessage ?? "");
            List<BasketFile> files = WriteFiles(repo, manager, request, scratch, body, out errorCount);

            EmlWriter writer = new EmlWriter
            {
                Subject = manager.Subject ?? (files.Count > 0 ? files[0].Name : StringTable.GetString("EMAIL_BASKET_TITLE")),
                Body = WebUtility.HtmlEncode(body.ToString()).Replace("\n", "<br/>"),
            };
            foreach (BasketFile file in files)
            {
                writer.AddAttachment(file.Path, file.Name, Path.GetExtension(file.Name), file.MimeType, false);
            }
            ExportEntryArgs args = new ExportEntryArgs { ExportType = ExportType.Download, Ids = GetIds(repo), WARepository = repo };
            Token token = ExportServiceManager.Instance.StartMessageExport(new ExportMsgEntry(repo, Token.NewToken()), args, writer, scratch);
            GetAttachments(repo).Clear();
            return token;
        }

        /// <summary>
        /// Sends the basket to the manager's recipients through the web app's mail server (its
        /// mail settings), from the settings' reply address, then empties the basket. Returns null:
        /// nothing is left to download. errorCount: the items that could not be attached.
        /// </summary>
        public static Token SendEmail(WARepository repo, HttpRequest request, out int errorCount)
        {
            EmailBasketManager manager = GetManager(repo);
            string[] recipients = (manager.To ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r.Trim()).Where(r => r.Length > 0).ToArray();
            if (recipients.Length == 0)
            {
                throw new Exception(StringTable.GetString("EMPTY_EMAIL_DESTINATION"));
            }
            MailSettings mailSettings = WAConfigHelper.GetConfiguration().MailSettings;
            if (!EmailHelper.IsValidMailSetings(mailSettings.Host, mailSettings.ReplyEmail))
            {
                throw new Exception(StringTable.GetString("EMAIL_UNAVAILABLE_FOR_INSTALLATION_ERROR"));
            }
            if (!SecurityUtil.CalculateAllowExport(repo, GetIds(repo)))
            {
                throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
            }
            string scratch = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), Path.GetRandomFileName());
            StringBuilder body = new StringBuilder(manager.Message ?? "");
            try
            {
                List<BasketFile> files = WriteFiles(repo, manager, request, scratch, body, out errorCount);
                using (MailMessage message = new MailMessage())
                using (SmtpClient client = new SmtpClient(mailSettings.Host))
                {
                    message.From = string.IsNullOrEmpty(mailSettings.ReplyDisplayName) ? new MailAddress(mailSettings.ReplyEmail) : new MailAddress(mailSettings.ReplyEmail, mailSettings.ReplyDisplayName);
                    foreach (string recipient in recipients)
                    {
                        message.To.Add(recipient);
                    }
                    message.Subject = manager.Subject ?? "";
                    message.Body = body.ToString();
                    foreach (BasketFile file in files)
                    {
                        message.Attachments.Add(new Attachment(file.Path, file.MimeType) { Name = file.Name });
                    }
                    if (mailSettings.Port != 0)
                        client.Port = mailSettings.Port;
                    if (mailSettings.Timeout != 0)
                        client.Timeout = mailSettings.Timeout;
                    client.EnableSsl = mailSettings.UseSSL;
                    if (!string.IsNullOrEmpty(mailSettings.User))
                    {
                        client.UseDefaultCredentials = false;
                        client.Credentials = new NetworkCredential(mailSettings.User, mailSettings.Password);
                    }
                    client.Send(message);
                }
            }
            finally
            {
                if (Directory.Exists(scratch))
                    Directory.Delete(scratch, true);
            }
            GetAttachments(repo).Clear();
            return null;
        }

        /// <summary>
        /// Shares the basket's files with the recipients through the file share service (a link
        /// mailed to each, valid for the days chosen), audits each document, then empties the
        /// basket; returns the share operation's token.
        /// </summary>
        internal static Token Share(WARepository repo, FileShare.DirectShareEmailParams shareParams)
        {
            EmailBasketManager manager = GetManager(repo);
            manager.Password = shareParams.password;
            manager.SerializedSelectedWatermarks = shareParams.selectedWatermarks;
            manager.ClearAuditReasons();
            foreach (KeyValuePair<string, int> reason in shareParams.auditReasonDict ?? new Dictionary<string, int>())
                manager.SetAuditReason(reason.Key, reason.Value);
            foreach (KeyValuePair<string, string> comment in shareParams.auditCommentDict ?? new Dictionary<string, string>())
                manager.SetAuditComment(comment.Key, comment.Value);
            manager.AttachmentType = EmailAttachmentType.SEPARATE_PDFS;
            if (!SecurityUtil.CalculateAllowExport(repo, GetIds(repo)))
            {
                throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
            }
            WAConfiguration config = WAConfigHelper.GetConfiguration();
            string scratch = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), Path.GetRandomFileName());
            StringBuilder body = new StringBuilder(shareParams.emailMessage ?? "");
            try
            {
                int errorCount;
                List<BasketFile> files = WriteFiles(repo, manager, HttpContext.Current != null ? HttpContext.Current.Request : null, scratch, body, out errorCount);
                new FileShare.FileShareClient(repo, config).ShareFiles(
                    files.Select(f => new FileShare.DataObjects.ShareFileProperties { FileName = f.Name, FileSize = new FileInfo(f.Path).Length, MimeType = f.MimeType }).ToList(),
                    files.Select(f => f.Path).ToList(), shareParams.shareExpirationInDays, config.FileShareSettings.FileShareAccountId,
                    shareParams.emailSenderAddress, repo.TrusteeInfo.Sid.ToString(), shareParams.emailDestinations, shareParams.password,
                    shareParams.emailSubject, body.ToString(), repo.TrusteeInfo.AccountName, EntryHelper.ServerPath);
            }
            finally
            {
                if (Directory.Exists(scratch))
                    Directory.Delete(scratch, true);
            }
            GetAttachments(repo).Clear();
            return Token.NewToken();
        }

        private static string[] GetIds(WARepository repo)
        {
            return GetAttachments(repo).Values.Select(a => a.emailEntryID.ToString()).Distinct().ToArray();
        }

        private class BasketFile
        {
            public string Path;
            public string Name;
            public string MimeType;
        }

        /// <summary>
        /// Writes the files of the basket's documents into the scratch folder as the attachment
        /// type asks (or adds their links or paths to the body), and audits each document sent.
        /// </summary>
        private static List<BasketFile> WriteFiles(WARepository repo, EmailBasketManager manager, HttpRequest request, string scratch, StringBuilder body, out int errorCount)
        {
            errorCount = 0;
            Directory.CreateDirectory(scratch);
            List<BasketFile> files = new List<BasketFile>();
            foreach (EmailAttachmentInfo info in GetAttachments(repo).Values.OrderBy(a => a.added).ThenBy(a => a.attachmentID))
            {
                WARepository itemRepo = info.repo ?? repo;
                EntryInfo entry = EntryHelper.GetRealEntry(Entry.GetEntryInfo(info.emailEntryID, itemRepo.Session));
                DocumentInfo doc = entry as DocumentInfo;
                if (manager.AttachmentType == EmailAttachmentType.COMBINED_PDF_LINK)
                {
                    LinkUrlObject link = GetLinkUrlObject(info, entry, GetBasePath(request), null);
                    body.Append("\n").Append(entry.Name).Append(": ").Append(link.baseUrl + link.hashValue);
                }
                else if (manager.AttachmentType == EmailAttachmentType.PATH)
                {
                    body.Append("\n").Append(entry.Name).Append(": ").Append(OperationMode.Mode == Mode.AurigmaInternetApp ? entry.Path : itemRepo.Name + entry.Path);
                }
                else
                {
                    int before = files.Count;
                    string name = StringUtil.RemoveIllegalFileNameChar(info.versionSelected > 0 ? StringUtil.GetNameWithVersion(entry.Name, info.versionSelected) : entry.Name);
                    if (doc != null && info.attachEDoc)
                    {
                        IDocumentContents contents = info.versionSelected > 0 ? (IDocumentContents)doc.GetVersion(info.versionSelected) : doc;
                        string mimeType;
                        using (Stream edoc = contents.ReadEdoc(out mimeType))
                        {
                            string extension = info.versionSelected > 0 ? doc.GetVersion(info.versionSelected).Extension : doc.Extension;
                            files.Add(WriteFile(scratch, name + (string.IsNullOrEmpty(extension) ? "" : "." + extension.TrimStart('.')), mimeType, edoc));
                        }
                    }
                    else if (doc != null && info.attachText)
                    {
                        string text = string.Join("\r\n", GetPages(info).Select(p => doc.GetPageInfo(p).ReadTextData() ?? ""));
                        files.Add(WriteFile(scratch, name + ".txt", "text/plain", new MemoryStream(Encoding.UTF8.GetBytes(text))));
                    }
                    if (files.Count == before)
                    {
                        // Folders, and page images in the chosen format, are not attached here.
                        errorCount++;
                        continue;
                    }
                }
                if (doc != null)
                {
                    Audit(manager, itemRepo, doc);
                }
            }
            if (manager.AttachmentType == EmailAttachmentType.COMBINED_PDF_ZIPPED && files.Count > 0)
            {
                string zipPath = Path.Combine(scratch, Path.GetRandomFileName());
                ZipUtil.ZipFiles(files.Select(f => f.Path).ToList(), zipPath, manager.Password);
                files = new List<BasketFile> { new BasketFile { Path = zipPath, Name = StringTable.GetString("DOCUMENTS") + ".zip", MimeType = "application/zip" } };
            }
            return files;
        }

        private static BasketFile WriteFile(string scratch, string name, string mimeType, Stream content)
        {
            string path = Path.Combine(scratch, name);
            for (int i = 2; File.Exists(path); i++)
            {
                path = Path.Combine(scratch, Path.GetFileNameWithoutExtension(name) + " (" + i + ")" + Path.GetExtension(name));
            }
            using (FileStream file = File.Create(path))
            {
                content.CopyTo(file);
            }
            return new BasketFile { Path = path, Name = Path.GetFileName(path), MimeType = string.IsNullOrEmpty(mimeType) ? "application/octet-stream" : mimeType };
        }

        /// <summary>Reports the document as copied out of the repository, with the reason and comment picked for it.</summary>
        private static void Audit(EmailBasketManager manager, WARepository repo, DocumentInfo doc)
        {
            AuditEvent auditEvent = new AuditEvent(AuditEventType.CopiedOutOfRepository, repo.Session);
            int reason;
            if (manager.m_auditReasons.TryGetValue(doc.Id.ToString(), out reason))
                auditEvent.AuditReasonId = reason;
            string comment;
            if (manager.m_auditComments.TryGetValue(doc.Id.ToString(), out comment))
                auditEvent.Comment = comment;
            auditEvent.ReportAuditEvent(doc);
        }

        /// <summary>The web app's address from the request (scheme, host and application path), ending in "/".</summary>
        private static string GetBasePath(HttpRequest request)
        {
            string basePath = request != null ? request.Url.Scheme + "://" + request.Url.Authority + request.ApplicationPath : EntryHelper.ServerPath ?? "";
            return basePath.EndsWith("/") ? basePath : basePath + "/";
        }
    }
}
