using System;

namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    /// <summary>
    /// Information for how any file share should appear to the end user.
    /// </summary>
    /// <remarks>For objects being serialized/deserialized as JSON, the camelCase condition will 
    /// determined by the Json settings set in the application as a whole</remarks>
    [Serializable]
    public class FileShareInfo
    {
        /// <summary>
        /// Recipient of file share, email address.
        /// </summary>
        public string Recipient;

        /// <summary>
        /// Entries being shared.
        /// </summary>
        public ShareFileInfo[] FileInfos;

        /// <summary>
        /// Sender of file share, email address.
        /// </summary>
        public string Sender;

        /// <summary>
        /// DateTime when very first file was shared from first of multiple shares.
        /// </summary>
        public DateTime SharedTime;

        /// <summary>
        /// Sharing time formatted culture-specifically.
        /// </summary>
        public string SharedTimeString;

        /// <summary>
        /// Expiration time.
        /// </summary>
        public DateTime ExpirationTime;

        /// <summary>
        /// Expiration time formatted culture-specifically.
        /// </summary>
        public string ExpirationTimeString;

        /// <summary>
        /// Number of times files were downloaded on this share - how many total recipients.
        /// </summary>
        public string FilesDownloadedString;

        /// <summary>
        /// Has this share been expired.
        /// </summary>
        public bool IsExpired;

        /// <summary>
        /// ID of token.
        /// </summary>
        public string ShareId;

        /// <summary>
        /// Active or Expired.
        /// </summary>
        public string Status;
    }

    /// <summary>
    /// Information for how any file share should appear to the end user.
    /// </summary>
    /// <remarks>For objects being serialized/deserialized as JSON, the camelCase condition will 
    /// determined by the Json settings set in the application as a whole</remarks>
    [Serializable]
    public class ShareFileInfo
    {
        /// <summary>
        /// Name of file being shared
        /// </summary>
        public string Name;

        /// <summary>
        /// Entry ID of file being shared.
        /// </summary>
        public int EntryId;

        /// <summary>
        /// Set to true if this is a folder.
        /// </summary>
        public bool isFolder;
    }
}
