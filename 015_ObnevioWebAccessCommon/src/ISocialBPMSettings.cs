namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// ISocialBPMSettings interface
    /// </summary>
    public interface ISocialBPMSettings
    {
        /// <summary>
        /// Gets and sets the Enabled boolean.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets and sets and sets the Base URL.
        /// </summary>
        string BaseUrl { set; get; }

        /// <summary>
        /// Gets the WA Default Base URL.
        /// </summary>
        string WADefaultBaseUrl { get; }
    }
}
