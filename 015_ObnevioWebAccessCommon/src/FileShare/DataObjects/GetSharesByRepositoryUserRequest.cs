namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// A request to get all shares by repository and user.
    /// </summary>
    class GetSharesByRepositoryUserRequest
    {
        /// <summary>
        /// Account ID being used for sharing.
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// Repository to get shares for.
        /// </summary>
        public string Repository { get; set; }

        /// <summary>
        /// Vpc value sent along with the account, repository and sender SID in this request. As in
        /// the by-repository request, no code here limits its format or says whether it may be
        /// null.
        /// </summary>
        public string Vpc { get; set; }

        /// <summary>
        /// SID of user to get shares for.
        /// </summary>
        public string SenderSid { get; set; }
    }
}
