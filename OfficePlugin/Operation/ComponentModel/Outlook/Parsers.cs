using System;
using System.IO;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Resource.Properties;

namespace Obnevio.OfficePlugin.Operation.ComponentModel.Outlook
{
    /// <summary>A saved mail to import: its file and the name the document gets (its subject).</summary>
    public sealed class MessageParser : IDisposable
    {
        private readonly string localFile;

        public MessageParser(string localFile, string tempFolder)
        {
            this.localFile = localFile;
            using (var message = new OutlookStorage.Message(localFile))
                Name = IOUtil.RemoveIllegalFileNameChar(message.Subject);
            if (string.IsNullOrEmpty(Name))
                Name = Resources.MailSubject_Untitled;
        }

        public string Name { get; private set; }
        public string FilePath { get { return localFile; } }
        public string Extension { get { return ".msg"; } }

        /// <summary>The local copy goes with the parser.</summary>
        public void Dispose()
        {
            IOUtil.DeleteFile(localFile);
        }
    }

    /// <summary>A saved attachment to import.</summary>
    public sealed class AttachmentParser : IDisposable
    {
        private readonly AttachmentProperties properties;

        public AttachmentParser(AttachmentProperties properties, string tempFolder)
        {
            this.properties = properties;
        }

        public string Name { get { return properties.Name; } }
        public string FilePath { get { return properties.StorePath; } }
        public string Extension { get { return properties.Extension; } }

        public void Dispose()
        {
            IOUtil.DeleteFile(properties.StorePath);
        }
    }

    /// <summary>The mail an attachment came from.</summary>
    public sealed class OutlookStorageParser : IDisposable
    {
        public OutlookStorageParser(OutlookStorage.Message message)
        {
            Subject = message.Subject;
            Sender = message.Sender;
        }

        public string Subject { get; private set; }
        public string Sender { get; private set; }

        public void Dispose()
        {
        }
    }
}
