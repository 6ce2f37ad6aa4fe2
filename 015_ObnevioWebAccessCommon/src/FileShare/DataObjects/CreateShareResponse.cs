namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// Result of request to create a file share.
    /// </summary>
    class CreateShareResponse
    {
        /// <summary>
        /// A unique share ID for this set of share files that were uploaded.
        /// </summary>
        public string ShareId { get; set; }

        /// <summary>
        /// Pre-signed URL's for uploading to.
        /// </summary>
        public string[] PreSignedUrls { get; set; }
    }
}
