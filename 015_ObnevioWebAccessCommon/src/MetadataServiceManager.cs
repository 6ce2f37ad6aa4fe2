namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The metadata loads of a repository connection that run in the background for the metadata
    /// service.
    /// </summary>
    public partial class MetadataServiceManager
    {
    }
}
