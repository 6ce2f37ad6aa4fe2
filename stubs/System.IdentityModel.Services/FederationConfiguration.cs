// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the federation settings the web app reads and sets.
using System.Xml;

namespace System.IdentityModel.Services.Configuration
{
    /// <summary>
    /// The federation settings (no WS-Federation section in web.config: the application sets
    /// them). Mono's System.IdentityModel has no IdentityConfiguration, so there is none here.
    /// </summary>
    public class FederationConfiguration
    {
        public System.IdentityModel.Services.CookieHandler CookieHandler { get; } = new System.IdentityModel.Services.CookieHandler();
        public WsFederationConfiguration WsFederationConfiguration { get; set; } = new WsFederationConfiguration();
        public XmlElement CustomElement { get; set; }
    }

    /// <summary>The passive sign-in's identity provider (Issuer) and relying party (Realm, Reply).</summary>
    public class WsFederationConfiguration
    {
        public bool RequireHttps { get; set; }
        public string Issuer { get; set; } = "";
        public string Realm { get; set; } = "";
        public string Reply { get; set; } = "";
        public string HomeRealm { get; set; }
        public bool PassiveRedirectEnabled { get; set; }
        public bool PersistentCookiesOnPassiveRedirects { get; set; }
    }
}

namespace System.IdentityModel.Services
{
    /// <summary>The session cookie's settings (in this namespace, as code built against the framework looks it up).</summary>
    public class CookieHandler
    {
        public string Name { get; set; } = "FedAuth";
        public string Path { get; set; } = "/";
        public TimeSpan? PersistentSessionLifetime { get; set; }
        public bool RequireSsl { get; set; }
    }
}
