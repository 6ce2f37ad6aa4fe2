using Microsoft.Win32;

namespace Obnevio.WebAccess.Common.Util
{
    public static partial class WebServerUtil
    {
        /// <summary>
        /// A number the installation sets under the web app's registry key
        /// (HKLM\Software\Obnevio\WebAccess), or the default when it sets none.
        /// </summary>
        public static int GetRegistryInt(string name, int defaultValue)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Obnevio\\WebAccess"))
                {
                    object value = key == null ? null : key.GetValue(name);
                    int number;
                    return value != null && int.TryParse(value.ToString(), out number) ? number : defaultValue;
                }
            }
            catch (System.Security.SecurityException)
            {
                return defaultValue;
            }
        }
    }
}
