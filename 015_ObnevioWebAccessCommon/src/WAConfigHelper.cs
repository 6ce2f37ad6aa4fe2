namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The web app's configuration under the name its newer callers use; everything is
    /// Configuration's.
    /// </summary>
    public class WAConfigHelper : Configuration
    {
    }
}
