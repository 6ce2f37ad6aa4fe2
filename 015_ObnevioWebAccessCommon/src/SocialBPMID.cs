namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A repository's registration with the discussions service: the service's ID for it and the
    /// key the web app calls the service with.
    /// </summary>
    public class SocialBPMID : ISocialBPMID
    {
        public string RepositoryName { get; set; }
        public string ID { get; set; }
        public string ApiKey { get; set; }
    }
}
