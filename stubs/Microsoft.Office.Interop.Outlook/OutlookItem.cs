// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): what every item kind below shares (subject, body, attachments, SaveAs, Display).
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.IO;

    public abstract class OutlookItem
    {
        protected OutlookItem()
        {
            Attachments = new Attachments();
            Subject = string.Empty;
            Body = string.Empty;
        }

        public Application Application { get; internal set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public string To { get; set; }
        public Attachments Attachments { get; private set; }

        /// <summary>
        /// Writes the item as an Outlook message file.
        /// </summary>
        public void SaveAs(string Path, object Type = null)
        {
            if (Type != null && !(Type is OlSaveAsType && ((OlSaveAsType)Type == OlSaveAsType.olMSG || (OlSaveAsType)Type == OlSaveAsType.olMSGUnicode)))
                throw new NotSupportedException("The Outlook stand-in saves message files only.");
            using (var email = new MsgKit.Email(new MsgKit.Sender(SenderEmailAddress ?? string.Empty, SenderName ?? string.Empty), Subject ?? string.Empty))
            {
                foreach (var to in (To ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    email.Recipients.AddTo(to.Trim());
                email.BodyText = Body ?? string.Empty;
                if (!string.IsNullOrEmpty(HTMLBody))
                    email.BodyHtml = HTMLBody;
                foreach (Attachment attachment in Attachments)
                    email.Attachments.Add(new MemoryStream(attachment.Data), attachment.FileName);
                email.Save(Path);
            }
        }

        /// <summary>
        /// Opens the item in an inspector, which becomes the active one.
        /// </summary>
        public void Display(object Modal = null)
        {
            Application.Show(this);
        }
    }
}
