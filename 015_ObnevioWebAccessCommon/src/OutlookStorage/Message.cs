using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Storage = MsgReader.Outlook.Storage;

namespace Obnevio.WebAccess.Common.OutlookStorage
{
    /// <summary>
    /// An Outlook message file (.msg) as an IEmail: sender, recipients, subject, dates, priority and
    /// attachments, read with the MsgReader package. The Exchange web service settings (ws*) name
    /// where addresses of the Exchange kind would be looked up; this reader takes the addresses the
    /// file holds.
    /// </summary>
    public sealed class Message : IEmail
    {
        private readonly Storage.Message m_message;

        public string wsLocation;
        public string wsUser;
        public string wsPass;
        public bool AllowEXAddress;

        public Message(string path)
        {
            m_message = new Storage.Message(path, FileAccess.Read);
        }

        public Message(string path, OutlookWebServiceSettings settings) : this(path)
        {
            settings.Apply(this);
        }

        public Message(Stream stream, OutlookWebServiceSettings settings)
        {
            m_message = new Storage.Message(stream, FileAccess.Read, false);
            settings.Apply(this);
        }

        public string Subject { get { return m_message.Subject ?? ""; } }

        public string From { get { return m_message.Sender == null ? "" : m_message.Sender.DisplayName ?? ""; } }

        public string FromEmail { get { return m_message.Sender == null ? "" : m_message.Sender.Email ?? ""; } }

        public string ReceivedByEmail { get { return m_message.ReceivedBy == null ? "" : m_message.ReceivedBy.Email ?? ""; } }

        public IEnumerable<IRecipient> Recipients
        {
            get { return m_message.Recipients.Select(r => new Recipient(r)).Cast<IRecipient>().ToList(); }
        }

        public string[] CCEmailAddress { get { return Addresses(RecipientType.CC); } }

        public string[] BCCEmailAddress { get { return Addresses(RecipientType.BCC); } }

        public string RecipientsCC { get { return string.Join(", ", CCEmailAddress); } }

        public string RecipientsBCC { get { return string.Join(", ", BCCEmailAddress); } }

        public DateTime TimeSent { get { return m_message.SentOn.HasValue ? m_message.SentOn.Value.UtcDateTime : DateTime.MinValue; } }

        public DateTime TimeReceived { get { return m_message.ReceivedOn.HasValue ? m_message.ReceivedOn.Value.UtcDateTime : TimeSent; } }

        /// <summary>The X-Priority number: 1 high, 3 normal, 5 low.</summary>
        public string XPriority
        {
            get
            {
                switch (m_message.Importance)
                {
                    case MsgReader.Outlook.MessageImportance.High: return "1";
                    case MsgReader.Outlook.MessageImportance.Low: return "5";
                    default: return "3";
                }
            }
        }

        public int AttachmentCount { get { return m_message.Attachments.Count; } }

        public List<IGenericAttachment> Attachments
        {
            get { return m_message.Attachments.Select(a => (IGenericAttachment)new Attachment(a)).ToList(); }
        }

        /// <summary>Every attachment, attached messages included (the same list as Attachments).</summary>
        public List<IGenericAttachment> AllAttachments
        {
            get { return Attachments; }
        }

        public string GetDistributionList()
        {
            return DistributionList.GetDistributionList(this);
        }

        public void Save(string path)
        {
            using (FileStream fs = File.Create(path))
            {
                Save(fs, false, null);
            }
        }

        /// <summary>Writes the message; with bNeedsAttachDelete, without the attachments whose entry in bLeaveInMessageArr is false.</summary>
        public void Save(Stream fs, bool bNeedsAttachDelete, bool[] bLeaveInMessageArr)
        {
            if (bNeedsAttachDelete && bLeaveInMessageArr != null)
            {
                List<object> attachments = m_message.Attachments.ToList();
                for (int i = 0; i < attachments.Count && i < bLeaveInMessageArr.Length; i++)
                {
                    if (!bLeaveInMessageArr[i])
                        m_message.DeleteAttachment(attachments[i]);
                }
            }
            m_message.Save(fs);
        }

        private string[] Addresses(RecipientType type)
        {
            return Recipients.Where(r => r.Type == type).Select(r => r.Email).ToArray();
        }

        public void Dispose()
        {
            m_message.Dispose();
        }

        public string BodyText { get { return m_message.BodyText ?? ""; } }

        private sealed class Attachment : IGenericAttachment
        {
            private readonly object m_attachment;

            public Attachment(object attachment)
            {
                m_attachment = attachment;
            }

            public string Filename
            {
                get
                {
                    Storage.Message message = m_attachment as Storage.Message;
                    return message != null ? (message.Subject ?? "") + ".msg" : ((Storage.Attachment)m_attachment).FileName;
                }
            }

            public string ContentType
            {
                get
                {
                    Storage.Attachment file = m_attachment as Storage.Attachment;
                    return file != null && !string.IsNullOrEmpty(file.MimeType) ? file.MimeType : System.Web.MimeMapping.GetMimeMapping(Filename);
                }
            }

            public void Save(string fileName)
            {
                Storage.Message message = m_attachment as Storage.Message;
                if (message != null)
                    message.Save(fileName);
                else
                    File.WriteAllBytes(fileName, ((Storage.Attachment)m_attachment).Data);
            }
        }
    }
}
