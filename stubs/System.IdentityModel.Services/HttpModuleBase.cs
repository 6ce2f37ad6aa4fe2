// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the sign-in modules' common base.
using System.Web;

namespace System.IdentityModel.Services
{
    /// <summary>
    /// A sign-in module: it joins the application's events, then takes its properties from the
    /// federation settings as they stand when the application instance initializes.
    /// </summary>
    public abstract class HttpModuleBase : IHttpModule
    {
        private Configuration.FederationConfiguration m_configuration;

        public Configuration.FederationConfiguration FederationConfiguration
        {
            get { return m_configuration ?? FederatedAuthentication.FederationConfiguration; }
            set { m_configuration = value; }
        }

        public void Init(HttpApplication context)
        {
            InitializeModule(context);
            InitializePropertiesFromConfiguration();
            FederatedAuthentication.AddModule(context, this);
        }

        public virtual void Dispose()
        {
        }

        protected abstract void InitializeModule(HttpApplication context);

        protected abstract void InitializePropertiesFromConfiguration();
    }
}
