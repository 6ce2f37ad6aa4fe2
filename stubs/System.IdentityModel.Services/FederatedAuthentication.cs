// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the modules of the running application.
using System.Web;
using System.Web.Configuration;

namespace System.IdentityModel.Services
{
    /// <summary>
    /// The application's federated sign-in modules (the first module of each kind that web.config
    /// registers; null when there is none) and their configuration.
    /// </summary>
    public static class FederatedAuthentication
    {
        private static readonly Configuration.FederationConfiguration s_configuration = new Configuration.FederationConfiguration();

        public static WSFederationAuthenticationModule WSFederationAuthenticationModule
        {
            get { return GetModule<WSFederationAuthenticationModule>(); }
        }

        public static SessionAuthenticationModule SessionAuthenticationModule
        {
            get { return GetModule<SessionAuthenticationModule>(); }
        }

        public static Configuration.FederationConfiguration FederationConfiguration
        {
            get { return s_configuration; }
        }

        /// <summary>
        /// The application's module of that kind. Only when web.config registers one are the
        /// application's modules looked at (on Mono, touching them while the application starts
        /// leaves requests without session state).
        /// </summary>
        private static T GetModule<T>() where T : class, IHttpModule
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.ApplicationInstance == null || !IsRegistered(typeof(T)))
                return null;
            HttpModuleCollection modules = context.ApplicationInstance.Modules;
            for (int i = 0; i < modules.Count; i++)
            {
                T module = modules[i] as T;
                if (module != null)
                    return module;
            }
            return null;
        }

        private static bool IsRegistered(Type moduleType)
        {
            HttpModulesSection section = WebConfigurationManager.GetSection("system.web/httpModules") as HttpModulesSection;
            if (section == null)
                return false;
            for (int i = 0; i < section.Modules.Count; i++)
            {
                Type type = Type.GetType(section.Modules[i].Type, false);
                if (type != null && moduleType.IsAssignableFrom(type))
                    return true;
            }
            return false;
        }
    }
}
