using System.Text;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Threading;

namespace Obnevio.Client.ClientHelper
{
    /// <summary>
    /// Suppose you have a resource file in the following folder:
    ///     \Resources\Resources.resx
    /// 
    /// where we want to put the associated class in the MyNameSpace 
    /// namespace. We would also handle the localized version of the resource 
    /// file in this class. We could put this class in the MyNameSpace
    /// folder in our C# source file. When we CleanCompile the resources, the 
    /// embedded names will end up like this:
    ///     MyNameSpace.Resources.Resources.resources
    /// 
    /// [in the above, the first "Resources" is the root namespace of the Assembly]
    /// 
    /// Then, the constructor line for StringTable should be:
    /// 
    ///     _StringsResourceManager = new ResourceManager(
    ///         "MyNameSpace.Resources.Resources",Assembly.GetExecutingAssembly());
    ///         
    /// For more details:
    /// 
    /// http://msdn.microsoft.com/library/en-us/cpgenref/html/cpconcreatingacc.asp?frame=true#cpconcreatingacc
    /// </summary>
    internal class StringTable
    {
        static private ResourceManager _StringsResourceManager;

        /// <summary>
        /// Sets the calling thread's UI culture from Program.g_language on every call, and the
        /// change stays on that thread afterwards. A missing or empty resource returns the key
        /// itself.
        /// </summary>
        public static string GetString(string resourceId)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(Program.g_language);
            // The lookup falls back per key through parent cultures to the neutral set.
            string value = StringsResourceManager.GetString(resourceId, Thread.CurrentThread.CurrentUICulture);
            
            // if we can't find the string resource then we just default back to the resource ID
            if (value == null || value == "")
                return (resourceId);

            return (value);
        }

        private static ResourceManager StringsResourceManager
        {
            get
            {
                if (_StringsResourceManager == null)
                {
                    // This base name must match the name of the embedded resource, or every lookup
                    // falls back to the key.
                    _StringsResourceManager = new ResourceManager(
                        "Obnevio.Client.ClientHelper.StringTable", Assembly.GetExecutingAssembly());
                }
                return (_StringsResourceManager);
            }
        }
    }
}
