// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the federation settings the web app reads.
namespace System.IdentityModel.Services.Configuration
{
    /// <summary>The federation settings: none are configured here (no WS-Federation section).</summary>
    public class FederationConfiguration
    {
        public System.IdentityModel.Services.CookieHandler CookieHandler { get; } = new System.IdentityModel.Services.CookieHandler();
        public WsFederationConfiguration WsFederationConfiguration { get; set; }
    }

    public class WsFederationConfiguration
    {
        public bool RequireHttps { get; set; }
        public string Issuer { get; set; }
        public string Realm { get; set; }
    }
}

namespace System.IdentityModel.Services
{
    /// <summary>The session cookie's settings (in this namespace, as code built against the framework looks it up).</summary>
    public class CookieHandler
    {
        public TimeSpan? PersistentSessionLifetime { get; set; }
        public bool RequireSsl { get; set; }
    }
}
