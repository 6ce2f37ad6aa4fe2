namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Base of the handlers that authenticate connections through an LFAuthenticationService.
    /// </summary>
    public abstract class LFAuthenticationHandler
    {
        /// <summary>
        /// The service to use; when null, GetAuthenticationService supplies the default one.
        /// </summary>
        public LFAuthenticationService AuthenticationService { get; set; }

        public abstract LFAuthenticationService GetAuthenticationService();
    }
}
