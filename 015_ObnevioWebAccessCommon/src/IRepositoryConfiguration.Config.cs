namespace Obnevio.WebAccess.Common
{
    public partial interface IRepositoryConfiguration
    {
        /// <summary>
        /// Gets or sets the repository's identifier (kept with its settings, as the configuration page shows it).
        /// </summary>
        string Guid
        { get; set; }

        /// <summary>
        /// Gets the accounts allowed to sign in to the repository through the web app.
        /// </summary>
        ITrusteeList RepositoryTrusteeList
        { get; }

        /// <summary>
        /// Gets the accounts allowed to open the repository's management page.
        /// </summary>
        ITrusteeList ManagementTrusteeList
        { get; }
    }
}
