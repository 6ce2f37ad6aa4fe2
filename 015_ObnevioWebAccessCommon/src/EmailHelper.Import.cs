using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    public static partial class EmailHelper
    {
        /// <summary>
        /// Fills the import page's preview of an uploaded mail (ext "msg" or "eml"): sender,
        /// received time, To and CC recipients, subject and the body cut to maxLength characters.
        /// </summary>
        public static void GetEmailPreview(WARepository repo, Stream stream, string ext, int maxLength, ref Dictionary<string, string> emailObj)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + ext);
            try
            {
                using (FileStream file = File.Create(path))
                {
                    stream.CopyTo(file);
                }
                using (IEmail mail = Email.OpenEmail(path, "." + ext, repo.SettingsCache.GetUserSettings(repo, true)))
                {
                    emailObj["from"] = string.IsNullOrEmpty(mail.FromEmail) ? mail.From : mail.From + " <" + mail.FromEmail + ">";
                    emailObj["received"] = mail.TimeReceived == DateTime.MinValue ? "" : mail.TimeReceived.ToString("u", CultureInfo.InvariantCulture);
                    emailObj["to"] = string.Join(", ", mail.Recipients.Where(r => r.Type == RecipientType.To).Select(r => r.DisplayName));
                    emailObj["cc"] = mail.RecipientsCC;
                    emailObj["subject"] = mail.Subject;
                    string body = mail.BodyText;
                    emailObj["body"] = maxLength >= 0 && body.Length > maxLength ? body.Substring(0, maxLength) : body;
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
