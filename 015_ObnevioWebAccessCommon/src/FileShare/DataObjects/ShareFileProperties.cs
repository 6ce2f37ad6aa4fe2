namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// Properties of a file being shared, this is needed for uploading the file using the 
    /// pre-signed url's.
    /// </summary>
    public class ShareFileProperties
    {
        /// <summary>
        /// File name for logging and retrieval purposes.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// File length for logging and retrieval purposes.
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// Mime type of file.
        /// </summary>
        public string MimeType { get; set; }

        /// <summary>
        /// Extra data that application stores here to know about what file belongs to 
        /// this share, this will be included in the metadata table for the item and the 
        /// extra data can then be used for auto-download etc.
        /// </summary>
        public string ApplicationFileData { get; set; }
    }
}
