namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Polling settings for refreshing the document viewer; the interval is an int whose unit is
    /// not fixed here.
    /// </summary>
    public interface IDocViewerRefreshSettings
    {
        /// <summary>
        /// Gets or sets the PollingInterval.
        /// </summary>
        int PollingInterval { get; set; }

        /// <summary>
        /// Gets or sets the Mode.
        /// </summary>
        string Mode { get; set; }

        /// <summary>
        /// Gets or sets the Enabled.
        /// </summary>
        bool Enabled { get; set; }
    }
}
