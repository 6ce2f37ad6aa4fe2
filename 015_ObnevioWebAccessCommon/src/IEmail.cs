using System;
using System.IO;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// An e-mail being imported; it is disposable, so release it once it has been saved.
    /// </summary>
    public interface IEmail : IDisposable
    {
        /// <summary>
        /// The address arrays and the CC/BCC strings describe the same recipients in two shapes.
        /// </summary>
        string[] BCCEmailAddress { get; }
        string[] CCEmailAddress { get; }
        string From { get; }
        string FromEmail { get; }
        string ReceivedByEmail { get; }
        System.Collections.Generic.IEnumerable<IRecipient> Recipients { get; }
        string RecipientsBCC { get; }
        string RecipientsCC { get; }
        string Subject { get; }
        DateTime TimeReceived { get; }
        DateTime TimeSent { get; }
        string XPriority { get; }

        /// <summary>
        /// Save the contents of the email to the file path provided.
        /// </summary>
        /// <param name="path"></param>
        void Save(string path);
        /// <summary>
        /// Save the contents of the email to the file stream provided.
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="bNeedsAttachDelete"></param>
        /// <param name="bLeaveInMessageArr"></param>
        /// <remarks>bNeedAttachDelete to use with a temp attachment directory that will be destroyed within the same function</remarks>
        void Save(Stream fs, bool bNeedsAttachDelete, bool[] bLeaveInMessageArr);

        /// <summary>
        /// Gets the attachment count.
        /// </summary>
        int AttachmentCount { get; }

        /// <summary>
        /// Gets attachments.
        /// </summary>
        System.Collections.Generic.List<IGenericAttachment> Attachments { get; }

        /// <summary>
        /// Gets the text of the message's body (empty when it has none).
        /// </summary>
        string BodyText { get; }
    }
}
