namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Where the Office add-ins are found and whether they are switched on.
    /// </summary>
    public interface IOfficeAddinsSettings
    {
        /// <summary>
        /// Gets and sets the Office Add-ins base URL.
        /// </summary>
        string BaseUrl { get; set; }

        /// <summary>
        /// Gets and sets whether the Office Add-ins integration is enabled.
        /// </summary>
        bool Enabled { get; set; }
    }
}
