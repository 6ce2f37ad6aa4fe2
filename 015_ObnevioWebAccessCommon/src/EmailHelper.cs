using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;

namespace Obnevio.WebAccess.Common
{
    /// <summary>Checks on the web app's mail settings.</summary>
    public static partial class EmailHelper
    {
        /// <summary>
        /// Whether mail can be sent with these settings: a mail server is named and the reply
        /// address is a well-formed e-mail address.
        /// </summary>
        public static bool IsValidMailSetings(string host, string replyEmail)
        {
            if (string.IsNullOrWhiteSpace(host) || string.IsNullOrWhiteSpace(replyEmail))
            {
                return false;
            }
            try
            {
                return new MailAddress(replyEmail).Address == replyEmail.Trim();
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// The message as an RFC 822 message file (headers, then a MIME body; the text and each
        /// attachment base64 encoded, names and subject as encoded words), all in ASCII. Blind
        /// copies are not written.
        /// </summary>
        public static MemoryStream RawMessage(MailMessage msg)
        {
            StringBuilder sb = new StringBuilder();
            if (msg.From != null)
            {
                sb.Append("X-Sender: ").Append(msg.From.Address).Append("\r\n");
                sb.Append("From: ").Append(FormatAddress(msg.From)).Append("\r\n");
            }
            if (msg.To.Count > 0)
            {
                sb.Append("To: ").Append(string.Join(", ", msg.To.Select(FormatAddress))).Append("\r\n");
            }
            if (msg.CC.Count > 0)
            {
                sb.Append("Cc: ").Append(string.Join(", ", msg.CC.Select(FormatAddress))).Append("\r\n");
            }
            string zone = DateTime.Now.ToString("zzz", CultureInfo.InvariantCulture).Replace(":", "");
            sb.Append("Date: ").Append(DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss ", CultureInfo.InvariantCulture)).Append(zone).Append("\r\n");
            sb.Append("Subject: ").Append(EncodeWord(msg.Subject ?? "")).Append("\r\n");
            sb.Append("MIME-Version: 1.0\r\n");
            string bodyType = (msg.IsBodyHtml ? "text/html" : "text/plain") + "; charset=utf-8";
            byte[] body = Encoding.UTF8.GetBytes(msg.Body ?? "");
            if (msg.Attachments.Count == 0)
            {
                AppendPart(sb, bodyType, null, body);
            }
            else
            {
                string boundary = "--boundary_" + Guid.NewGuid().ToString("N");
                sb.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");
                sb.Append("--").Append(boundary).Append("\r\n");
                AppendPart(sb, bodyType, null, body);
                foreach (Attachment attachment in msg.Attachments)
                {
                    Stream content = attachment.ContentStream;
                    if (content.CanSeek)
                    {
                        content.Position = 0;
                    }
                    MemoryStream data = new MemoryStream();
                    content.CopyTo(data);
                    sb.Append("--").Append(boundary).Append("\r\n");
                    AppendPart(sb, attachment.ContentType.MediaType, attachment.Name, data.ToArray());
                }
                sb.Append("--").Append(boundary).Append("--\r\n");
            }
            return new MemoryStream(Encoding.ASCII.GetBytes(sb.ToString()));
        }

        private static void AppendPart(StringBuilder sb, string contentType, string fileName, byte[] data)
        {
            sb.Append("Content-Type: ").Append(contentType);
            if (fileName != null)
            {
                sb.Append("; name=\"").Append(EncodeWord(fileName)).Append("\"");
            }
            sb.Append("\r\nContent-Transfer-Encoding: base64\r\n");
            if (fileName != null)
            {
                sb.Append("Content-Disposition: attachment; filename=\"").Append(EncodeWord(fileName)).Append("\"\r\n");
            }
            sb.Append("\r\n").Append(Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks)).Append("\r\n\r\n");
        }

        private static string FormatAddress(MailAddress address)
        {
            return string.IsNullOrEmpty(address.DisplayName) ? address.Address : EncodeWord(address.DisplayName) + " <" + address.Address + ">";
        }

        /// <summary>Text with other than printable ASCII (or quotes) as a UTF-8 encoded word.</summary>
        private static string EncodeWord(string text)
        {
            return text.All(c => c >= 32 && c < 127 && c != '"')
                ? text
                : "=?utf-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) + "?=";
        }
    }
}
