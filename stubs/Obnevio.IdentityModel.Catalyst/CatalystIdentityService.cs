// Stand-in for the hosted service's identity client: its sign-in authority (set by the web app to http://<acs>/ACS/) is asked in the directory server's protocol.
namespace Obnevio.IdentityModel
{
    public class CatalystIdentityService : LFDSIdentityService
    {
        private static readonly CatalystIdentityService m_DefaultInstance = new CatalystIdentityService();

        public static new CatalystIdentityService DefaultInstance { get { return m_DefaultInstance; } }
    }
}
