// Stand-in for the CDO messaging COM library: an e-mail message read (with MimeKit) from an ADO stream holding its MIME text.
using System;
using System.IO;
using MimeKit;
using MimeKit.Utils;

namespace CDO
{
    public class MessageClass : Message
    {
        private MimeMessage m_message = new MimeMessage();

        public MessageClass()
        {
            DataSource = new MessageDataSource(this);
        }

        public IDataSource DataSource { get; private set; }
        public string From { get { return m_message.From.ToString(); } }
        public string Subject { get { return m_message.Subject ?? ""; } }
        public string To { get { return m_message.To.ToString(); } }
        public string CC { get { return m_message.Cc.ToString(); } }
        public string TextBody { get { return m_message.TextBody ?? ""; } }

        /// <summary>The time of the last Received header, else the Date header; the earliest time when neither is there.</summary>
        public DateTime ReceivedTime
        {
            get
            {
                string received = m_message.Headers[HeaderId.Received];
                DateTimeOffset time;
                if (received != null && received.Contains(";") && DateUtils.TryParse(received.Substring(received.LastIndexOf(';') + 1), out time))
                    return time.LocalDateTime;
                return m_message.Date == DateTimeOffset.MinValue ? DateTime.MinValue : m_message.Date.LocalDateTime;
            }
        }

        private class MessageDataSource : IDataSource
        {
            private readonly MessageClass m_owner;

            internal MessageDataSource(MessageClass owner)
            {
                m_owner = owner;
            }

            /// <summary>Reads the message from an ADO stream ("_Stream").</summary>
            public void OpenObject(object source, string interfaceName)
            {
                var stream = source as ADODB.Stream;
                if (stream == null || interfaceName != "_Stream")
                    throw new ArgumentException("Messages are read from an ADO stream.", "source");
                m_owner.m_message = MimeMessage.Load(new MemoryStream(stream.Bytes));
            }

            public void Save()
            {
            }
        }
    }
}
