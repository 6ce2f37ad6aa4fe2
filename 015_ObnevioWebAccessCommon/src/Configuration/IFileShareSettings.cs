/*
 * Declares the file share settings: an on/off switch, plus the endpoint, sender email, API key,
 * region and account id.
 */
namespace Obnevio.WebAccess.Common.Configurations
{
    /// <summary>
    /// Settings for the file sharing service.
    /// </summary>
    public interface IFileShareSettings
    {
        bool Enabled { get; set; }
        string FileShareEndpoint { get; set; }
        string FileShareSenderEmail { get; set; }
        string FileShareApiKey { get; set; }
        string FileShareRegion { get; set; }
        string FileShareAccountId { get; set; }
    }
}
