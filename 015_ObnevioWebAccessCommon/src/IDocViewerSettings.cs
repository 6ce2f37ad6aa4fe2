namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Settings for the document viewer that apply to how its tiles are rendered.
    /// </summary>
    public interface IDocViewerSettings
    {
        /// <summary>
        /// Get/Set document viewer "Force 8 bit tiles"
        /// </summary>
        bool Force8BitTiles { get; set; }
    }
}
