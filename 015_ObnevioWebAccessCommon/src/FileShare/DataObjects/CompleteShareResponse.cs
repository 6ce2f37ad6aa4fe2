namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// Result of request to complet a file share, this would send out emails to recipients if not already done on create share.
    /// </summary>
    class CompleteShareResponse
    {
        /// <summary>
        /// If set to true, then the operation was successful. If share doesn't exist 
        /// or this operation was abused then it will return false.
        /// </summary>
        public bool Success { get; set; }
    }
}
