using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// Object containing information about a share recipient in a file share.
    /// </summary>
    public class ShareRecipient
    {
        /// <summary>
        /// ShareID of share being modified.
        /// </summary>
        public string ShareId { get; set; }

        /// <summary>
        /// Email address of share recipient.
        /// </summary>
        public string RecipientEmail { get; set; }
    }

    /// <summary>
    /// A request to change the expiration of a file share.
    /// </summary>
    class ChangeShareTokenExpirationRequest
    {
        /// <summary>
        /// List of email addresses that will be modified from updating this share.
        /// </summary>
        public List<ShareRecipient> Recipients { get; set; }

        /// <summary>
        /// Username of Sender requesting the update to the share.
        /// </summary>
        public string RevokingUserName { get; set; }

        /// <summary>
        /// SID of Sender requesting the update to the share.
        /// </summary>
        public string RevokingUserSid { get; set; }

        /// <summary>
        /// The new expiration for the share.
        /// </summary>
        public System.DateTime Expiration { get; set; }
    }
}
