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
