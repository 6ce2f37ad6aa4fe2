namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The repository's volumes as read for the session's user.
    /// </summary>
    public partial class VolumeCache
    {
    }
}
