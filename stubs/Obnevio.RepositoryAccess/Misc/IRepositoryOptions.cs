// Stand-in for the repository client SDK: what callers use of the repository's options.
namespace Obnevio.RepositoryAccess
{
    public partial interface IRepositoryOptions
    {
        /// <summary>A named option as text, null when it is not set.</summary>
        string this[string name] { get; }
        int WatermarkXPosition { get; }
        int WatermarkYPosition { get; }
        string WatermarkHeader { get; }
        string WatermarkFooter { get; }
        int WatermarkHeaderPointSize { get; }
        int WatermarkFooterPointSize { get; }
        int WatermarkRotationAngle { get; }
        int WatermarkPointSize { get; }
        /// <summary>Whether deleted entries go to the recycle bin (setting "UseRecycleBin", true by default).</summary>
        bool UseRecycleBin { get; }
    }
}
