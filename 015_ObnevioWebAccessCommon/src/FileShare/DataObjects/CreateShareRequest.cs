using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// Object containing information about a share recipient.
    /// </summary>
    public class RecipientInfo
    {
        /// <summary>
        /// Email of Recipient.
        /// </summary>
        public string Email;
        /// <summary>
        /// Culture to use when sending them emails like share invitation and share attachment.
        /// </summary>
        public string Culture;
    }

    /// <summary>
    /// A request to create a file share.
    /// </summary>
    class CreateShareRequest
    {
        /// <summary>
        /// Files that are being shared that have been uploaded using the PreSignedUrl's returned from the call.
        /// </summary>
        public List<ShareFileProperties> Files { get; set; }

        /// <summary>
        /// Account ID being used for sharing, if share folder service is enabled in portal this will be the Vault 
        /// Account ID (GUID for Vault) for retrieving Shared Bucket Name used for storing Approved Sender Share Data.
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// Repository to share these documents from.
        /// </summary>
        public string Repository { get; set; }

        /// <summary>
        /// Expiration of Token, this is required so that tokens cannot just be created and live forever.
        /// </summary>
        public System.DateTime Expiration { get; set; }

        /// <summary>
        /// The SID of the Sender of the share.
        /// </summary>
        public string SenderSid { get; set; }

        /// <summary>
        /// The email address of the Sender of the share.
        /// </summary>
        public string SenderEmail { get; set; }

        /// <summary>
        /// Portal username of the Sender of the share.
        /// </summary>
        public string SenderUserName { get; set; }

        /// <summary>
        /// Information on Recipient, including email and culture. The culture is needed to provide text to displayed on downloaded share page.
        /// </summary>
        public List<RecipientInfo> Recipients { get; set; }

        /// <summary>
        /// If set, then files that are being shared must supply the password to access them.
        /// If this repository requires a password for shared files, then this value cannot be empty. 
        /// If an account requires a password and this field is empty then an exception will be thrown.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Culture of the Sender, this is used when sending them an email as a result of sharing, it will be first checked if culture passed at the entry share level 
        /// from a share, if not found check on this culture, if not provided then use Portal culture. If emails are not being sent then all this can be ignored.
        /// </summary>
        public string SenderCulture { get; set; }

        /// <summary>
        /// Email addresses of recipients, will not be used if the 'Recipients' field is used with a collection of 'RecipientInfo', 
        /// that class has email and culture information when creating a share and re-sharing with others who are not already share recipients.
        /// </summary>
        public List<string> RecipientEmails { get; set; }
    }

    /// <summary>
    /// Limits on File Share API to keep API performance within reason.
    /// </summary>
    public class FileShareApiLimits
    {
        
        /// <summary>
        /// Number of Recipients we wish to include as part of sending payloads to the server.
        /// </summary>
        public const int MaxRecipientCount = 10;
    }
}
