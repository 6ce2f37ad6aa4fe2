namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// WebAdmin integration interface.
    /// </summary>
    public interface IWebAdminIntegrationSettings
    {
        /// <summary>
        /// Sets and gets WebAdmin url.
        /// </summary>
        string Url { get; set; }

        /// <summary>
        /// Sets and gets Enables boolean
        /// </summary>
        bool Enabled { get; set; }
    }
}
