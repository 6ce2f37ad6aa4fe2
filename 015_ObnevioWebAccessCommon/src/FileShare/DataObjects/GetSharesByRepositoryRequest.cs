namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// A request to get all shares by repository.
    /// </summary>
    class GetSharesByRepositoryRequest
    {
        /// <summary>
        /// Account ID being used for Sharing.
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// Repository to get shares for.
        /// </summary>
        public string Repository { get; set; }

        /// <summary>
        /// Vpc value sent along with the account and repository in this request. No code here
        /// limits its format or says whether it may be left null.
        /// </summary>
        public string Vpc { get; set; }
    }
}
