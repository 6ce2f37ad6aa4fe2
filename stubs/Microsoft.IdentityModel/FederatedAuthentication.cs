// Stand-in for Windows Identity Foundation's federated sign-in: no identity provider is configured here, so there are no federation modules.
namespace Microsoft.IdentityModel.Web
{
    public static class FederatedAuthentication
    {
        public static WSFederationAuthenticationModule WSFederationAuthenticationModule
        {
            get { return null; }
        }

        public static SessionAuthenticationModule SessionAuthenticationModule
        {
            get { return null; }
        }
    }
}
