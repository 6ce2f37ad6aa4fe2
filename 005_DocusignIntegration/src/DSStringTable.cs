/*
 * Looks up a localized string by resource id for the current UI culture in the assembly's
 * DSProxyStrings resources. When the lookup yields null or empty, it returns the id itself, so
 * messages never come back blank.
 */
using System.Reflection;
using System.Resources;
using System.Threading;

namespace DocusignIntegration
{
    public class DSStringTable
    {
        internal static string GetString(string resourceId)
        {
            var myResources = new ResourceManager("DocuSignIntegration.DSProxyStrings", Assembly.GetExecutingAssembly());
            string result = myResources.GetString(resourceId, Thread.CurrentThread.CurrentUICulture);

            // Return a string indicating that the resource isn't available.
            if (string.IsNullOrEmpty(result))
                return resourceId;

            return result;
        }
    }
}
