namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Chooses which license manager service is used.
    /// </summary>
    public interface ILicenseManagerSettings
    {
        
        /// <summary>
        /// Gets and sets whether to use the alternative license manager service.
        /// </summary>
        bool UseAlternativeLicenseManagerService { get; set; }

    }
}
