namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// IHttpsSettings interface
    /// </summary>
    public interface IHttpsSettings
    {
        /// <summary>
        /// Gets and sets Redirect
        /// </summary>
        bool Redirect { get; set; }

        /// <summary>
        /// Gets and sets Authority
        /// </summary>
        string Authority { get; set; }
    }
}
