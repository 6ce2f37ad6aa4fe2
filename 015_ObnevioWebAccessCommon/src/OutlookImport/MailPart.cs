using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Obnevio.WebAccess.Common.OutlookImport
{
    /// <summary>
    /// One part of a mail's body as it stands in the file (its boundary line, headers and content
    /// lines, kept so the mail can be written back), with what its headers tell: content type,
    /// transfer encoding and, for an attachment, the file name.
    /// </summary>
    sealed class MailPart : IGenericAttachment
    {
        public readonly List<string> SourceLines = new List<string>();
        internal readonly List<EmailHeader> Headers = new List<EmailHeader>();
        private readonly List<string> m_content = new List<string>();

        /// <summary>A part of the file that is no mail part: the text before the first boundary or the closing boundary.</summary>
        public static MailPart Raw(IEnumerable<string> lines)
        {
            MailPart part = new MailPart();
            part.SourceLines.AddRange(lines);
            return part;
        }

        /// <summary>A part read from its lines: the headers up to the first blank line, then its content.</summary>
        public static MailPart Parse(IList<string> lines, int headerStart)
        {
            MailPart part = new MailPart();
            part.SourceLines.AddRange(lines);
            LineReader reader = new LineReader(lines.Skip(headerStart).ToList());
            part.Headers.AddRange(EmlHeaderParser.ParseHeaders(reader));
            reader.Pop();
            while (!reader.AtEnd)
                part.m_content.Add(reader.Pop());
            return part;
        }

        internal EmailHeader Header(string name)
        {
            return Headers.FirstOrDefault(h => string.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal string HeaderProperty(string header, string property)
        {
            EmailHeader h = Header(header);
            return h == null ? null : h.ParsedProperties.Where(p => string.Equals(p.First.Trim(), property, StringComparison.OrdinalIgnoreCase)).Select(p => p.Second).FirstOrDefault();
        }

        public string ContentType
        {
            get
            {
                EmailHeader h = Header("Content-Type");
                return h == null ? "text/plain" : h.ParsedValue.Trim();
            }
        }

        public string Filename
        {
            get
            {
                string name = HeaderProperty("Content-Disposition", "filename") ?? HeaderProperty("Content-Type", "name");
                return name == null ? null : EmlParser.DecodeWords(name);
            }
        }

        /// <summary>Attached: marked so by its disposition, or carrying a file name.</summary>
        public bool IsAttachment
        {
            get
            {
                EmailHeader disposition = Header("Content-Disposition");
                if (disposition != null && disposition.ParsedValue.Trim().Equals("attachment", StringComparison.OrdinalIgnoreCase))
                    return true;
                return Headers.Count > 0 && !string.IsNullOrEmpty(Filename);
            }
        }

        /// <summary>The decoded content (base64 and quoted-printable are undone).</summary>
        public byte[] GetContent()
        {
            EmailHeader encodingHeader = Header("Content-Transfer-Encoding");
            string encoding = encodingHeader == null ? "" : encodingHeader.ParsedValue.Trim().ToLowerInvariant();
            if (encoding == "base64")
                return Convert.FromBase64String(string.Concat(m_content.Select(l => l.Trim())));
            string text = string.Join("\r\n", m_content);
            if (encoding == "quoted-printable")
                return EmlParser.DecodeQuotedPrintable(text);
            return Encoding.UTF8.GetBytes(text);
        }

        public void Save(string fileName)
        {
            File.WriteAllBytes(fileName, GetContent());
        }
    }
}
