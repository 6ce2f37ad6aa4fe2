namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// Result of request to change expiration for just the recipients requesting it.
    /// </summary>
    class ChangeShareTokenExpirationResponse
    {
        /// <summary>
        /// If set to true, then the operation was successful.
        /// </summary>
        public bool Success { get; set; }
    }
}
