using Microsoft.Win32;

namespace Obnevio.LicenseManager.LMO
{
    public class RegistryHelper : IRegistryHelper
    {
        /// <summary>
        /// Returns Registry value for registry key specified by the registryPath and valueName in registry hive HKEY_LOCAL_MACHINE.
        /// </summary>
        /// <param name="registryPath">registry path to the registry key that contains the value</param>
        /// <param name="valueName">value name of the registry value</param>
        /// <returns>Registry value if exists; otherwise null</returns>
        public object GetHKLMRegistryValue(string registryPath, string valueName)
        {
            // OpenSubKey returns null when the key is missing, and then this method returns null.
            // The key that is opened is never disposed.
            var registryKey = Registry.LocalMachine.OpenSubKey(registryPath);
            if (registryKey != null)
                return registryKey.GetValue(valueName);
            return null;
        }
    }
}
