namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Interface for Watermark Group Settings class.
    /// </summary>
    public interface IWatermarkSettings
    {
        /// <summary>
        /// Getters and setters for WatermarkText.
        /// </summary>
        string WatermarkText { get; set; }
    }
}
