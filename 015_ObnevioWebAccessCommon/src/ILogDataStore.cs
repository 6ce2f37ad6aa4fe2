using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Moves log files to and from the place a token points at.
    /// </summary>
    public interface ILogDataStore
    {
        /// <summary>
        /// Downloads the contents of the stream to the supplied token
        /// </summary>
        /// <param name="logToken">The token to target with the log</param>
        /// <returns>The path to the downloaded file.</returns>
        string DownloadLog(Util.Token logToken);

        /// <summary>
        /// Uploads the specified log file to the specified token
        /// </summary>
        /// <param name="logToken">The token to target with the log</param>
        /// <param name="logPath">The path to the log file to upload</param>
        void UploadLog(Util.Token logToken, String logPath);
    }
}
