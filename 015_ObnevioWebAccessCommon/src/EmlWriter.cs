/*
 * Assembles an email in memory as a System.Net.Mail MailMessage and saves it to the data store as
 * eml bytes. Callers set Subject and Body and add attachments from temp files, then call
 * SetContents, which serializes the message through BinaryData. Dispose afterwards closes the
 * attachment streams and deletes the temp files marked for removal.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Writes an eml file.
    /// </summary>
    public class EmlWriter : IEmailWriter, IDisposable
    {
        public string Extension
        {
            get { return ".eml"; }
        }
        public string MimeType
        {
            get { return "message/rfc822"; }
        }
        public string Body
        {
            get { return msg.Body; }
            set { msg.Body = value; }
        }
        public string Subject
        {
            get { return msg.Subject; }
            set { msg.Subject = value; }
        }
        public void SetContents(IStoredContent content, WADataStore dataStore)
        {
            dataStore.SetFileContents(content, BinaryData);
        }

        /// <summary>
        /// The body is treated as HTML. The fixed sender set here is the one whose From and
        /// X-Sender lines BinaryData removes again.
        /// </summary>
        MailMessage msg = new MailMessage()
        {
            From = new MailAddress("user@example.com"),
            IsBodyHtml = true
        };

        List<String> filesToDelete = new List<String>();

        private MemoryStream GetEmailAsEml(MailMessage msg)
        {
            return EmailHelper.RawMessage(msg);
        }

        /// <summary>
        /// The file is opened for reading at once and stays open as the attachment stream until
        /// Dispose, so it must exist when this is called.
        /// </summary>
        public void AddAttachment(string tempFilePath, string name, string extension, string mimeType, bool _delete)
        {
            msg.Attachments.Add(new Attachment(File.OpenRead(tempFilePath), name, mimeType));
            if (_delete)
            {
                filesToDelete.Add(tempFilePath);
            }
        }

        public bool Created
        {
            get { return true; }
        }

        public void CreateMsgFile()
        {
        }

        /// <summary>
        /// Streams are closed before the deletes because a file still held open by its attachment
        /// stream can fail to delete.
        /// </summary>
        public void Dispose()
        {
            foreach (Attachment attachment in msg.Attachments)
            {
                attachment.ContentStream.Dispose();
            }
            foreach (string tempFilePath in filesToDelete)
            {
                try
                {
                    File.Delete(tempFilePath);
                }
                catch //gotta keep processing.
                {
                }
            }
        }

        /// <summary>
        /// Builds the file bytes: an X-Unsent header first, then every line of the raw message
        /// except the two sender headers, joined with CRLF and ASCII-encoded. ReadLine accepts CR,
        /// LF or CRLF, so all line endings come out as CRLF and the last line has none.
        /// </summary>
        byte[] BinaryData
        {
            get
            {
                List<string> lines = new List<String>();
                lines.Add("X-Unsent: 1");//required for emailer to open the file properly.
                using (StreamReader reader = new StreamReader(EmailHelper.RawMessage(msg)))
                {
                    string l;
                    while ((l = reader.ReadLine()) != null)
                    {
                        //removing "X-Sender" and "From" lines skirts problem if these headers
                        //are too long for the porting function to handle.
                        if (l != "X-Sender: user@example.com" && l != "From: user@example.com")
                        {
                            lines.Add(l);
                        }
                    }
                }
                return Encoding.ASCII.GetBytes(String.Join("\r\n", lines));
            }
        }
    }
}
