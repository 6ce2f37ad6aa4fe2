using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obnevio.OfficePlugin.Operation.ComponentModel.Outlook
{
    /// <summary>
    /// An Outlook message file (.msg) and what it holds, read with MsgReader.
    /// </summary>
    public abstract class OutlookStorage : IDisposable
    {
        /// <summary>Something attached to a message: a file or another message.</summary>
        public interface IGenericAttachment
        {
            string FileName { get; }
            /// <summary>Can be saved on its own (not an inline picture of the body).</summary>
            bool CanBeSeparated { get; }
            bool CanBeDeleted { get; }
            void Save(string path);
        }

        public abstract void Dispose();

        public sealed class Attachment : IGenericAttachment
        {
            private readonly MsgReader.Outlook.Storage.Attachment attachment;

            internal Attachment(MsgReader.Outlook.Storage.Attachment attachment)
            {
                this.attachment = attachment;
            }

            public string FileName { get { return attachment.FileName; } }
            public bool CanBeSeparated { get { return !attachment.IsInline && !attachment.IsContactPhoto; } }
            public bool CanBeDeleted { get { return true; } }

            public void Save(string path)
            {
                File.WriteAllBytes(path, attachment.Data);
            }
        }

        public sealed class Message : OutlookStorage, IGenericAttachment
        {
            private readonly MsgReader.Outlook.Storage.Message message;

            public Message(string path)
            {
                message = new MsgReader.Outlook.Storage.Message(path, FileAccess.Read);
            }

            private Message(MsgReader.Outlook.Storage.Message message)
            {
                this.message = message;
            }

            /// <summary>The subject, for a message attached to another one.</summary>
            public string FileName { get { return message.Subject; } }
            public string Subject { get { return message.Subject; } }
            public string Sender { get { return message.Sender != null ? message.Sender.Email : string.Empty; } }
            public bool CanBeSeparated { get { return true; } }
            public bool CanBeDeleted { get { return true; } }

            public IEnumerable<IGenericAttachment> AllAttachments
            {
                get
                {
                    return message.Attachments.Select(a => a is MsgReader.Outlook.Storage.Message
                        ? (IGenericAttachment)new Message((MsgReader.Outlook.Storage.Message)a)
                        : new Attachment((MsgReader.Outlook.Storage.Attachment)a)).ToList();
                }
            }

            public void Save(string path)
            {
                message.Save(path);
            }

            public override void Dispose()
            {
                message.Dispose();
            }
        }
    }
}
