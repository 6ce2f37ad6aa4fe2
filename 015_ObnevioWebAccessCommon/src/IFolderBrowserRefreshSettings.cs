namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Polling settings for the folder browser, shaped the same way as the document viewer refresh
    /// settings.
    /// </summary>
    public interface IFolderBrowserRefreshSettings
    {
        /// <summary>
        /// Gets or Sets the PollingInterval.
        /// </summary>
        int PollingInterval { get; set; }

        /// <summary>
        /// Gets or Sets the Mode.
        /// </summary>
        string Mode { get; set; }

        /// <summary>
        /// Gets or Sets the Enabled.
        /// </summary>
        bool Enabled { get; set; }
    }
}
