namespace Obnevio.OfficePlugin.Base.Connector
{
    /// <summary>
    /// Where a connector's repository is: its name and, for web repositories, the web app's
    /// address.
    /// </summary>
    public class RepositoryAdapter
    {
        private readonly string webServer;

        public RepositoryAdapter(string name, string webServer, bool isCloud)
        {
            Name = name;
            this.webServer = webServer;
            IsCloud = isCloud;
        }

        public string Name { get; private set; }
        public bool IsWeb { get { return !string.IsNullOrEmpty(webServer); } }
        public bool IsCloud { get; private set; }

        /// <summary>The web app's root address, ending with '/'.</summary>
        public string GetWebServer()
        {
            return webServer;
        }
    }
}
