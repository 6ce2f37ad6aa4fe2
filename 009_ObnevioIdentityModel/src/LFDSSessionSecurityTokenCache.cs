namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Session security token cache backed by Self-Hosted Authority Server.
    /// </summary>
    public class LFDSSessionSecurityTokenCache : LFSessionSecurityTokenCache
    {
        /// <summary>
        /// Gets an instance of an LFDSIdentityService that will be used for this object if the object's <see cref="LFDSSessionSecurityTokenCache.IdentityService"/> is not set.
        /// </summary>
        /// <returns>The upstream <see cref="LFDSIdentityService"/>.</returns>
        public override LFIdentityService GetIdentityService()
        {
            // A configured identity service wins. Otherwise the cache falls back to the shared
            // default identity service and its signing key cache.
            if (IdentityService != null)
            {
                return IdentityService;
            }
            else
            {
                // Use the default upstream identity service.
                return LFDSIdentityService.DefaultInstance;
            }
        }
    }
}
