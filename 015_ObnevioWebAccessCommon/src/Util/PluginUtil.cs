/*
 * Resolves a plugin installer's location, existence, size and version string. It chooses between
 * CDN URLs built from the S3PluginUrlPrefix app setting and files under the web application root,
 * named by registry values or fixed relative paths. A static timer refreshes a shared concurrent
 * version cache every 15 minutes in cloud mode and disposes itself otherwise. A cached entry's
 * Source decides the route, since only an S3 entry sends path, size and existence checks to the
 * CDN. GetPluginVersion reads the cache and fills it on a miss, and Reset empties it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Configuration;
using Microsoft.Win32;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Cached per plugin; Source records whether Version came from the CDN or from a local
    /// build-number file.
    /// </summary>
    internal class PluginVersionInfo
    {
        public string Version { get; set; }
        public PluginSource Source { get; set; }
    }

    public class PluginUtil
    {
        //
        // PluginUtil caches plugin version numbers in g_PluginVersionNumbers.
        // For local installs, the plugin version numbers are read from the local machine. (ie. WebtoolsBuildNum.txt)
        // In the cloud environment, the cache is populated using the S3 CDN. The S3 CDN query is kicked off
        // automatically using a timer when the PluginUtil class is initialized. Even if the PluginUtil class is unused,
        // it's fine - on a local install the timer sees that the operation mode is not cloud and disposes itself.
        //
        private static ConcurrentDictionary<Plugin, PluginVersionInfo> g_PluginVersionNumbers = new ConcurrentDictionary<Plugin, PluginVersionInfo>();

        /// <summary>
        /// A due time of 0 queues the first refresh at once on a thread-pool thread, so the cache
        /// may still be empty when the first request arrives.
        /// </summary>
        private static Timer s3PluginVersionTimer = new Timer(S3PluginTimerCallback, null, 0 /* immediate run */, 900000 /* 900000 ms = 15 minutes */);

        /// <summary>
        /// Opened under HKLM; values named by the plugin plus "Install" or "BuildNumFile" override
        /// the default relative paths.
        /// </summary>
        private const string str_PluginRegKey = "Software\\Obnevio\\WebAccess\\Plugins";

        /// <summary>
        /// True only in cloud mode and only once the cache holds an entry with Source S3. A Local
        /// entry or no entry means local files are used.
        /// </summary>
        private static bool ServePluginFromS3(Plugin plugin)
        {
            if (OperationMode.Mode != Mode.Cloud)
                return false;
            PluginVersionInfo pluginInfo;
            bool isPluginFromS3 = false;
            if (g_PluginVersionNumbers.TryGetValue(plugin, out pluginInfo))
            {
                isPluginFromS3 = pluginInfo.Source == PluginSource.S3;
            }
            return isPluginFromS3;
        }

        public static string GetPluginInstallPath(HttpServerUtility server, Plugin plugin)
        {
            // An empty CDN path, which happens when no prefix is configured, falls through to the
            // registry and the default path.
            if (ServePluginFromS3(plugin))
            {
                string fromS3 = GetPluginInstallPathS3(plugin);
                if (!String.IsNullOrEmpty(fromS3))
                    return fromS3;
            }
            try
            {
                using (RegistryKey pluginKey = Registry.LocalMachine.OpenSubKey(str_PluginRegKey))
                {
                    if (pluginKey != null)
                    {
                        // The registry path is used only if the file it names exists under the
                        // application root. Otherwise, or on any registry error, the default
                        // relative path is returned.
                        string installFile = pluginKey.GetValue(plugin + "Install", "").ToString();
                        if (!String.IsNullOrEmpty(installFile) && File.Exists(server.MapPath("~/" + installFile)))
                            return installFile;
                    }
                }
            }
            catch (Exception) { }

            return GetPluginRelativePath(plugin);
        }

        /// <summary>
        /// Paths are relative to the application root, and Webtools and Signing share one
        /// installer. An enum value with no case throws ArgumentException.
        /// </summary>
        private static string GetPluginRelativePath(Plugin plugin)
        {
            switch (plugin)
            {
                case Plugin.OfficePlugin:
                    return @"OfficePlugin\LfWebOffice110.exe";
                case Plugin.Scanning:
                    return @"Scanning\LfWebScan110.exe";
                case Plugin.ScanningService:
                    return @"Scanning\LfWebScanService110.exe";
                case Plugin.Webtools:
                case Plugin.Signing:
                    return @"Webtools\LfWebtools.exe";
                default:
                    throw new ArgumentException("Missing case for plugin: " + plugin);
            }
        }

        /// <summary>
        /// Returns the URL prefix for plugin files.
        /// </summary>
        /// <returns></returns>
        private static string GetS3URLPrefix()
        {
            // Slashes are trimmed from both ends so callers can join with a single "/". Example:
            // "/a/b/" becomes "a/b".
            string prefix = ConfigurationManager.AppSettings["S3PluginUrlPrefix"];
            if (String.IsNullOrEmpty(prefix))
                return "";
            prefix = prefix.Trim('/');
            return prefix;
        }

        /// <summary>
        /// Returns an empty string when no prefix is set, which callers treat as not available. The
        /// Webtools and Signing file name here is not the same as the local default.
        /// </summary>
        private static string GetPluginInstallPathS3(Plugin plugin)
        {
            string prefix = GetS3URLPrefix();
            if (String.IsNullOrEmpty(prefix))
                return "";
            switch (plugin)
            {
                case Plugin.OfficePlugin:
                    return prefix + "/LfWebOffice110.exe";
                case Plugin.Scanning:
                    return prefix + "/LfWebScan110.exe";
                case Plugin.ScanningService:
                    return prefix + "/LfWebScanService110.exe";
                case Plugin.Webtools:
                case Plugin.Signing:
                    return prefix + "/LfWebtools110.exe";
                default:
                    throw new ArgumentException("Missing case for plugin: " + plugin);
            }
        }

        public static long GetPluginInstallSize(HttpServerUtility server, Plugin plugin)
        {
            // Returns -1 instead of a size when the installer is served from the CDN.
            if (ServePluginFromS3(plugin))
                return -1;
            // Only the default relative path is used here, not the registry override.
            // FileInfo.Length throws FileNotFoundException if the file is absent.
            string pluginRelativePath = GetPluginRelativePath(plugin);
            FileInfo installFile = new FileInfo(server.MapPath("~/" + pluginRelativePath));
            return installFile.Length;
        }

        

        /// <summary>
        /// Returns the bare file name, matching the local default paths rather than the CDN names.
        /// </summary>
        public static string GetPluginInstallerName(Plugin plugin)
        {
            switch (plugin)
            {
                case Plugin.OfficePlugin:
                    return "LfWebOffice110.exe";
                case Plugin.Scanning:
                    return "LfWebScan110.exe";
                case Plugin.ScanningService:
                    return "LfWebScanService110.exe";
                case Plugin.Webtools:
                case Plugin.Signing:
                    return "LfWebtools.exe";
                default:
                    throw new ArgumentException("Missing case for plugin: " + plugin);
            }
        }

        /// <summary>
        /// Checks if the plugin installer file exists
        /// </summary>
        /// <param name="server"></param>
        /// <returns>true if the file exists, false otherwise</returns>
        public static bool CheckIfPluginInstallFileExists(HttpServerUtility server, Plugin plugin)
        {
            // CDN-served installers count as present, because an S3 cache entry is only created
            // after PluginAvailableFromS3 reached the installer.
            if (ServePluginFromS3(plugin))
                return true;
            string pluginRelativePath = GetPluginRelativePath(plugin);
            return File.Exists(server.MapPath("~/" + pluginRelativePath));
        }

        private static void S3PluginTimerCallback(object unused)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "Populating plugin version cache.");
            
            // Outside cloud mode the timer stops after its first run, and the field is nulled so
            // the timer is released.
            if (OperationMode.Mode != Mode.Cloud)
            {
                // In local Web Access environment, the S3 CDN plugin version is not relevant.
                // Just dispose the timer.
                s3PluginVersionTimer.Dispose();
                s3PluginVersionTimer = null;
                return;
            }

            foreach (Plugin plugin in Enum.GetValues(typeof(Plugin)))
            {
                try
                {
                    // Signing is skipped because it has no case in ReadPluginVersionFromS3, which
                    // would throw ArgumentException for it.
                    if (plugin == Plugin.Signing)
                        continue;
                    PluginVersionInfo pluginInfo = ReadPluginVersionFromS3(plugin);
                    // A null result leaves any previous cache entry in place, so a failed refresh
                    // does not erase a known version.
                    if (pluginInfo != null)
                    {
                        g_PluginVersionNumbers[plugin] = pluginInfo;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogMessage(Logger.LogLevel.Informational, "Error getting version for plugin " + plugin + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Fetches the build-number text from the CDN and accepts it only if the installer itself
        /// is reachable. Otherwise it returns null so callers fall back to local files. Any
        /// unsupported plugin throws before the try, while network errors are logged and yield
        /// null.
        /// </summary>
        private static PluginVersionInfo ReadPluginVersionFromS3(Plugin plugin)
        {
            string prefix = GetS3URLPrefix();
            if (String.IsNullOrEmpty(prefix))
                return null;

            string buildNumberFileUrl = "";
            switch (plugin)
            {
                case Plugin.OfficePlugin:
                    buildNumberFileUrl = prefix + "/WebOfficeBuildNum.txt";
                    break;
                case Plugin.Scanning:
                    buildNumberFileUrl = prefix + "/WebScanBuildNum.txt";
                    break;
                case Plugin.ScanningService:
                    buildNumberFileUrl = prefix + "/WebScanServiceBuildNum.txt";
                    break;
                case Plugin.Webtools:
                    buildNumberFileUrl = prefix + "/WebtoolsBuildNum.txt";
                    break;
                default:
                    throw new ArgumentException("Missing case for plugin: " + plugin);
            }
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(buildNumberFileUrl);
                request.Method = "GET";
                request.Timeout = 20000; // 20 seconds
                string text;
                using (StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream()))
                {
                    text = reader.ReadToEnd().Trim();
                }
                // A version is cached with Source S3 only after the installer answered, so
                // ServePluginFromS3 routes to the CDN only for installers seen as reachable.
                if (PluginAvailableFromS3(plugin))
                    return new PluginVersionInfo { Version = text, Source = PluginSource.S3 };
                else
                    return null;
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Logger.LogLevel.Important, "Error while checking plugin version at '{0}'", buildNumberFileUrl);
                Logger.LogImportantException(ex);
                return null;
            }
        }

        private static bool PluginAvailableFromS3(Plugin plugin)
        {
            if (OperationMode.Mode != Mode.Cloud)
                return false;
            string pluginInstallPath = GetPluginInstallPathS3(plugin);
            if (!String.IsNullOrEmpty(pluginInstallPath))
            {
                // Reference: http://stackoverflow.com/questions/14039211/verify-file-exists-on-ftp-server-c-sharp
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(pluginInstallPath);
                    request.Method = "GET";
                    request.Timeout = 20000;
                    // A negative range requests only the tail of the file, so reachability is
                    // checked without downloading the whole installer. Both 200 and 206 count as
                    // available.
                    request.AddRange(-99); // Get the last 100 bytes of the file
                    // The response is disposed once its status has been read.
                    using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.PartialContent)
                            return true;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogMessage(Logger.LogLevel.Informational, "Error when trying to verify plugin availability from CDN");
                    Logger.LogInformationalException(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the version from a text file under the application root. The registry value names
        /// the file if set, otherwise a fixed per-plugin path is used. A missing file or a read
        /// error is logged as critical and returns null.
        /// </summary>
        private static PluginVersionInfo ReadLocalPluginVersionFile(HttpServerUtility server, Plugin plugin)
        {
            string buildFilePath = null;
            try
            {
                using (RegistryKey pluginKey = Registry.LocalMachine.OpenSubKey(str_PluginRegKey))
                {
                    if (pluginKey != null)
                    {
                        string buildNumFile = pluginKey.GetValue(plugin + "BuildNumFile", "").ToString();
                        if (!String.IsNullOrEmpty(buildNumFile))
                            buildFilePath = buildNumFile;
                    }
                }
            }
            catch (Exception) { }

            if (String.IsNullOrEmpty(buildFilePath))
            {
                switch (plugin)
                {
                    case Plugin.OfficePlugin:
                        buildFilePath = @"OfficePlugin\WebOfficeBuildNum.txt";
                        break;
                    case Plugin.Scanning:
                        buildFilePath = @"Scanning\WebScanBuildNum.txt";
                        break;
                    case Plugin.Webtools:
                        buildFilePath = @"Webtools\WebtoolsBuildNum.txt";
                        break;
                    case Plugin.ScanningService:
                        buildFilePath = @"Scanning\WebScanServiceBuildNum.txt";
                        break;
                    // Signing has no default build-number file, so it throws here unless the
                    // registry names one.
                    default:
                        throw new ArgumentException("Missing case for plugin: " + plugin);
                }
            }

            try
            {
                string buildNumberFilePath = server.MapPath("~/" + buildFilePath);
                if (File.Exists(buildNumberFilePath))
                {
                    string text = File.ReadAllText(buildNumberFilePath).Trim();
                    return new PluginVersionInfo { Version = text, Source = PluginSource.Local };
                }
                Logger.LogMessage(Logger.LogLevel.Critical, string.Format("{0} build number file not found at {1}", plugin, buildNumberFilePath));
                return null;
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
                return null;
            }
        }

        /// <summary>
        /// Determines the plugin version
        /// </summary>
        /// <param name="server"></param>
        /// <param name="plugin"></param>
        /// <returns>Plugin version if numbers are found in WebtoolsBuildNum.txt, WebOfficeBuildNum.txt, else returns empty string.</returns>
        public static string GetPluginVersion(HttpServerUtility server, Plugin plugin)
        {
            // Lookup order is cache, then the CDN in cloud mode, then the local file, and whatever
            // is found is cached. Example: in cloud mode with no prefix set, the CDN read returns
            // null and the local file supplies the version, cached as Local, so later install
            // paths use local files. For Signing the CDN read throws ArgumentException, and the
            // local read does too unless a registry value names its file.
            PluginVersionInfo pluginInfo;
            g_PluginVersionNumbers.TryGetValue(plugin, out pluginInfo);
            if (pluginInfo != null)
                return pluginInfo.Version;
            
            if (OperationMode.Mode == Mode.Cloud)
                pluginInfo = ReadPluginVersionFromS3(plugin);
            
            if (pluginInfo == null)
                pluginInfo = ReadLocalPluginVersionFile(server, plugin);

            if (pluginInfo != null)
            {
                g_PluginVersionNumbers[plugin] = pluginInfo;
                return pluginInfo.Version;
            }

            // Returns an empty string when no source yields a version. Nothing is cached in that
            // case, so the next call tries every source again.
            return "";
        }

        /// <summary>
        /// Clears cached versions so the next GetPluginVersion reads its sources again. It does not
        /// touch the timer, which still repopulates the cache in cloud mode.
        /// </summary>
        public static void Reset()
        {
            g_PluginVersionNumbers.Clear();
        }
    }
}
