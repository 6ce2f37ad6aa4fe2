// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the modules of the running application.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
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
        private static readonly ConditionalWeakTable<HttpApplication, List<IHttpModule>> s_modules = new ConditionalWeakTable<HttpApplication, List<IHttpModule>>();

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

        /// <summary>A module of an application instance, as it initializes.</summary>
        internal static void AddModule(HttpApplication application, IHttpModule module)
        {
            s_modules.GetOrCreateValue(application).Add(module);
        }

        /// <summary>
        /// The module of that kind of the request's application instance. While the application
        /// starts (Application_Start) its instance has no modules yet, and on Mono that instance
        /// goes on to serve requests, so its modules are not touched (touching them leaves it
        /// without any): a module of the registered type stands for the start-up instance's
        /// module, which serves no request.
        /// </summary>
        private static T GetModule<T>() where T : class, IHttpModule
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.ApplicationInstance == null)
                return null;
            List<IHttpModule> modules;
            if (s_modules.TryGetValue(context.ApplicationInstance, out modules))
                return modules.Find(m => m is T) as T;
            Type registered = RegisteredType(typeof(T));
            return registered == null ? null : (T)Activator.CreateInstance(registered);
        }

        private static Type RegisteredType(Type moduleType)
        {
            HttpModulesSection section = WebConfigurationManager.GetSection("system.web/httpModules") as HttpModulesSection;
            if (section == null)
                return null;
            for (int i = 0; i < section.Modules.Count; i++)
            {
                Type type = Type.GetType(section.Modules[i].Type, false);
                if (type != null && moduleType.IsAssignableFrom(type))
                    return type;
            }
            return null;
        }
    }
}
