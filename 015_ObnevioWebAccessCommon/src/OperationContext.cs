namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Who an operation that is timed runs for: the (shortened) session id and the repository.
    /// </summary>
    public class OperationContext
    {
        public string SessionID { get; set; }
        public string RepositoryName { get; set; }
    }
}
