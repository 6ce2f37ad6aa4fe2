namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// A request to complet a file share, this would send out emails to recipients if not already 
    /// done on create share.
    /// </summary>
    class CompleteShareRequest
    {
        /// <summary>
        /// If email service is available to share with users, 
        /// this is the body of the email that will be sent to the users with a link to the file.
        /// </summary>
        public string EmailBody { get; set; }

        /// <summary>
        /// If email service is available to share with users, 
        /// this is the email subject of the email that will be sent to the users
        /// with a link to the file.
        /// </summary>
        public string EmailSubject { get; set; }

        /// <summary>
        /// A unique share ID requested by the requesting user.
        /// </summary>
        public string ShareId { get; set; }

        /// <summary>
        /// The number of days in which the share will expire in since creation.
        /// </summary>
        public int ShareExpirationInDays { get; set; }

        /// <summary>
        /// Url to Share Manager for recipients to view in the email.
        /// </summary>
        public string ManageUrl { get; set; }
    }
}
