using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Obnevio.WebAccess.Common.OutlookImport
{
    /// <summary>
    /// Reads a mail file (.eml, RFC 5322 with MIME parts) into an Eml: sender, recipients, subject,
    /// dates and priority from its headers, and its body parts, of which the attachments.
    /// </summary>
    public class EmlParser
    {
        public IEmail Parse(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                return Parse(fs);
            }
        }

        public IEmail Parse(Stream stream)
        {
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    lines.Add(line);
            }

            Eml eml = new Eml();
            LineReader lineReader = new LineReader(lines);
            eml.Headers.AddRange(EmlHeaderParser.ParseHeaders(lineReader));
            int bodyStart = lines.Count - Remaining(lineReader);
            ReadHeaders(eml);

            List<string> body = lines.Skip(bodyStart + 1).ToList();
            EmailHeader contentType = Find(eml.Headers, "Content-Type");
            string boundary = contentType == null ? null : contentType.ParsedProperties.Where(p => p.First.Trim().Equals("boundary", StringComparison.OrdinalIgnoreCase)).Select(p => p.Second).FirstOrDefault();
            if (string.IsNullOrEmpty(boundary) || !contentType.ParsedValue.Trim().StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
            {
                eml.Parts.Add(MailPart.Raw(body));
                return eml;
            }

            // Each part keeps the boundary line in front of it, so Save writes the file back as it was.
            List<string> current = new List<string>();
            bool inPart = false;
            foreach (string line in body)
            {
                string trimmed = line.TrimEnd();
                if (trimmed == "--" + boundary || trimmed == "--" + boundary + "--")
                {
                    eml.Parts.Add(inPart ? MailPart.Parse(current, 1) : MailPart.Raw(current));
                    current = new List<string>();
                    inPart = trimmed == "--" + boundary;
                }
                current.Add(line);
            }
            eml.Parts.Add(inPart ? MailPart.Parse(current, 1) : MailPart.Raw(current));
            return eml;
        }

        private static int Remaining(LineReader reader)
        {
            int count = 0;
            while (!reader.AtEnd)
            {
                reader.Pop();
                count++;
            }
            return count;
        }

        private static EmailHeader Find(IEnumerable<EmailHeader> headers, string name)
        {
            return headers.FirstOrDefault(h => string.Equals(h.Name.Trim(), name, StringComparison.OrdinalIgnoreCase));
        }

        private static void ReadHeaders(Eml eml)
        {
            List<IRecipient> recipients = new List<IRecipient>();
            foreach (EmailHeader header in eml.Headers)
            {
                string value = DecodeWords(header.RawValue);
                DateTime date;
                switch (header.Name.Trim().ToLowerInvariant())
                {
                    case "subject":
                        eml.Subject = value;
                        break;
                    case "from":
                        EmlAddress from = EmlAddress.ParseAddress(value);
                        eml.From = from.DisplayName;
                        eml.FromEmail = from.Email;
                        break;
                    case "to":
                        recipients.AddRange(Recipients(value, RecipientType.To));
                        break;
                    case "cc":
                        recipients.AddRange(Recipients(value, RecipientType.CC));
                        break;
                    case "bcc":
                        recipients.AddRange(Recipients(value, RecipientType.BCC));
                        break;
                    case "delivered-to":
                        eml.ReceivedByEmail = eml.ReceivedByEmail ?? EmlAddress.ParseAddress(value).Email;
                        break;
                    case "date":
                        if (EmailHeader.TryParseDate(value, out date))
                            eml.TimeSent = date;
                        break;
                    case "received":
                        // The first Received header is the last hop: its date, after the last ';', is when the mail arrived.
                        if (eml.TimeReceived == DateTime.MinValue && value.Contains(";") && EmailHeader.TryParseDate(value.Substring(value.LastIndexOf(';') + 1).Trim(), out date))
                            eml.TimeReceived = date;
                        break;
                    case "x-priority":
                        eml.XPriority = header.ParsedValue.Trim().Split(' ')[0];
                        break;
                }
            }
            eml.Recipients = recipients;
            if (eml.TimeReceived == DateTime.MinValue)
                eml.TimeReceived = eml.TimeSent;
            if (eml.ReceivedByEmail == null)
                eml.ReceivedByEmail = recipients.Where(r => r.Type == RecipientType.To).Select(r => r.Email).FirstOrDefault();
        }

        private static IEnumerable<IRecipient> Recipients(string list, RecipientType type)
        {
            List<EmlAddress> addresses = EmlAddress.ParseList(list);
            foreach (EmlAddress address in addresses)
                address.Type = type;
            return addresses.Cast<IRecipient>();
        }

        private static readonly Regex s_encodedWord = new Regex(@"=\?([^?]+)\?([BbQq])\?([^?]*)\?=");

        /// <summary>Undoes RFC 2047 encoded words (=?charset?B|Q?text?=) of a header value.</summary>
        public static string DecodeWords(string value)
        {
            if (value == null)
                return null;
            return s_encodedWord.Replace(Regex.Replace(value, @"\?=\s+=\?", "?==?"), m =>
            {
                try
                {
                    Encoding encoding = Encoding.GetEncoding(m.Groups[1].Value);
                    byte[] bytes = m.Groups[2].Value.ToUpperInvariant() == "B"
                        ? Convert.FromBase64String(m.Groups[3].Value)
                        : DecodeQuotedPrintable(m.Groups[3].Value.Replace('_', ' '));
                    return encoding.GetString(bytes);
                }
                catch (ArgumentException)
                {
                    return m.Value;
                }
                catch (FormatException)
                {
                    return m.Value;
                }
            });
        }

        public static byte[] DecodeQuotedPrintable(string text)
        {
            text = Regex.Replace(text, "=\r?\n", "");
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '=' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
                {
                    bytes.Add(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    bytes.AddRange(Encoding.UTF8.GetBytes(text[i].ToString()));
                }
            }
            return bytes.ToArray();
        }
    }
}
