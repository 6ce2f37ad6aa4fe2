namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A size threshold for images, held as a double.
    /// </summary>
    public interface IImageSizeSettings
    {
        /// <summary>
        /// Gets and sets the image size threshold.
        /// </summary>
        double SizeThreshold { get; set; }
    }
}
