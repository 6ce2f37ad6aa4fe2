namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The metadata loads of a repository connection that run in the background for the metadata
    /// service.
    /// </summary>
    public partial class MetadataServiceManager
    {
        /// <summary>
        /// Starts loading the metadata of the entries (of the versions, where given) in the
        /// background; the token returned reads its progress and result
        /// (AsynchronousBaseClass.GetResult) and cancels it (WATaskManager.CancelTask).
        /// </summary>
        public string StartLoad(MetadataLoadParameters parameters, WARepository repo)
        {
            MetadataLoadOperation operation = new MetadataLoadOperation(repo, parameters);
            operation.Start();
            return operation.Token;
        }
    }
}
