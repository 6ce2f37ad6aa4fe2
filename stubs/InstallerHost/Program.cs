// Stand-in for the Windows Installer engine: runs custom actions of one assembly in a session built from the command line.
using System;
using System.IO;
using System.Reflection;
using Microsoft.Deployment.WindowsInstaller;

namespace InstallerHost
{
    /// <summary>
    /// InstallerHost ASSEMBLY [-iis VPATH=DIR] ACTION... [NAME=VALUE]...
    /// Builds a session with the given properties, calls each [CustomAction] method of that name
    /// in turn (the log goes to standard output) and prints the session's properties afterwards,
    /// as the installer's verbose log does. -iis maps an IIS application's virtual path to its
    /// folder for the actions that open it through the web configuration system.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Assembly actions = Assembly.LoadFrom(args[0]);
            var session = new Session(Console.Out);
            var names = new System.Collections.Generic.List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "-iis")
                    MapIisApplication(args[++i]);
                else if (args[i].Contains("="))
                    session[args[i].Substring(0, args[i].IndexOf('='))] = args[i].Substring(args[i].IndexOf('=') + 1);
                else
                    names.Add(args[i]);
            }

            int failures = 0;
            foreach (string name in names)
            {
                MethodInfo action = FindAction(actions, name);
                ActionResult result;
                try
                {
                    result = (ActionResult)action.Invoke(null, new object[] { session });
                }
                catch (TargetInvocationException ex)
                {
                    // As the installer does: an exception out of a custom action fails it.
                    session.Log("Exception thrown by custom action {0}: {1}", name, ex.InnerException);
                    result = ActionResult.Failure;
                }
                Console.WriteLine("Action ended: {0}. Return value {1}.", name, result);
                if (result != ActionResult.Success)
                    failures++;
            }

            foreach (var property in session.Properties)
                Console.WriteLine("Property: {0} = {1}", property.Key, property.Value);
            return failures == 0 ? 0 : 1;
        }

        private static MethodInfo FindAction(Assembly actions, string name)
        {
            foreach (Type type in actions.GetExportedTypes())
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Public | BindingFlags.Static);
                if (method != null && method.IsDefined(typeof(CustomActionAttribute), false))
                    return method;
            }
            throw new ArgumentException("No custom action " + name + " in " + actions.GetName().Name);
        }

        /// <summary>
        /// IIS tells the web configuration system where an application lives; here the hosting data
        /// of Mono's System.Web says it, so that WebConfigurationManager opens VPATH's web.config in DIR.
        /// </summary>
        private static void MapIisApplication(string mapping)
        {
            int eq = mapping.IndexOf('=');
            AppDomain domain = AppDomain.CurrentDomain;
            domain.SetData(".appVPath", mapping.Substring(0, eq));
            domain.SetData(".appPath", Path.GetFullPath(mapping.Substring(eq + 1)));
            domain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
        }
    }
}
