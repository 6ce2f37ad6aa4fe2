namespace Obnevio.IdentityModel
{
    /// <summary>
    /// The identity service of the hosted (cloud) service: its access control service speaks the
    /// protocol of the directory server, at the address (IdentityProvider) set at start-up.
    /// </summary>
    public class CatalystIdentityService : LFDSIdentityService
    {
        private static readonly CatalystIdentityService s_defaultInstance = new CatalystIdentityService();

        /// <summary>The one instance the web app uses.</summary>
        public static new CatalystIdentityService DefaultInstance { get { return s_defaultInstance; } }
    }
}
