namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// SocialBPMID interface
    /// </summary>
    public interface ISocialBPMID
    {
        /// <summary>
        /// Gets and sets the repositoryName.
        /// </summary>
        string RepositoryName { get; set; }

        /// <summary>
        /// Gets and sets the ID.
        /// </summary>
        string ID { get; set; }

        /// <summary>
        /// Gets and sets the ApiKey.
        /// </summary>
        string ApiKey { get; set; }
    }
}
