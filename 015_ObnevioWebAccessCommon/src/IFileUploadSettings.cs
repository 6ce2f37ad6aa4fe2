using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Upload settings; the three periods are TimeSpans, and IsDefault is read-only and reports
    /// whether SaveDirectory is a custom setting.
    /// </summary>
    public interface IFileUploadSettings
    {
        /// <summary>
        /// Gets and sets the SaveDirectory.
        /// </summary>
        String SaveDirectory { get; set; }

        /// <summary>
        /// Gets whether this is a default or custom setting.
        /// </summary>
        Boolean IsDefault { get; }

        /// <summary>
        /// Gets and sets the cleanup timer period.
        /// </summary>
        TimeSpan CleanupTimerPeriod { get; set; }

        /// <summary>
        /// Gets and sets the upload timeout.
        /// </summary>
        TimeSpan UploadTimeout { get; set; }

        /// <summary>
        /// Gets and sets the refresh period for an in-progress file upload for the user interface.
        /// </summary>
        TimeSpan RefreshPeriod { get; set; }
    }
}
