namespace WebAuditConfig
{
    /// <summary>A repository and the server that holds it, as the wizard lists them.</summary>
    public class RepositoryServerInfo
    {
        public RepositoryServerInfo()
        {
        }

        public RepositoryServerInfo(string repository, string server)
        {
            Repository = repository;
            Server = server;
        }

        public string Repository { get; set; }
        public string Server { get; set; }
    }
}
