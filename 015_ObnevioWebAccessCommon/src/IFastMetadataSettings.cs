namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Interface for Fast Metadata Settings class.
    /// </summary>
    public interface IFastMetadataSettings
    {
        /// <summary>
        /// Getters and setters for Fast Metadata Threshold.
        /// </summary>
        int FastMetadataThreshold { get; set; }

        /// <summary>
        /// Getters and Setters for Fast Metadata Enabled.
        /// </summary>
        bool Enabled { get; set; }
    }
}
