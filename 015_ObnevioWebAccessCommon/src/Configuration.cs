using System;
using System.IO;
using System.Collections.Generic;
using System.Web;

using RepositoryConfiguration = Obnevio.WebAccess.Common.RepositoryConfiguration;

namespace Obnevio.WebAccess.Common
{
    public class Configuration
    {
        public const string AUTOLOGON_PROFILE = "WAAutoLogonProfile";

        private static IConfiguration s_config;
        private static readonly object Lock = new Object();

        /// <summary>
        /// Attempts to look up the Force 8bit Tiles configuration setting. Default value is False.
        /// Ths code caches its results. Therefore, it will require an app pool recycling to make any changes to the configuration work.
        /// </summary>
        private static bool? s_Force8BitTiles = null;

        /// <summary>
        /// Runs once per app domain and turns tracing on or off from the settings read here; later
        /// config changes do not alter it.
        /// </summary>
        static Configuration()
        {
            IConfiguration tempConfig = GetConfiguration();
            ILoggingOptions tempLogging = tempConfig.LoggingOptions;

            LFSO91Lib.LFApplication temp = new LFSO91Lib.LFApplicationClass();
            if (tempLogging.LFSOTracingEnabled)
            {
                // Trailing backslashes are trimmed so the path does not get a doubled separator.
                temp.EnableTracing(tempLogging.LFSOTracePath.TrimEnd("\\".ToCharArray()) + "\\WebAccess");
            }
            else
            {
                temp.DisableTracing();
            }
        }

        /// <summary>
        /// Rebuilds the configuration when the file has changed; the null and change check sits
        /// outside the lock, so two threads can both rebuild, and the last one wins.
        /// </summary>
        public static IConfiguration GetConfiguration()
        {
            if (s_config == null || s_config.FileUpdated())
            {
                lock (Lock)
                {
                    s_config = new WAConfiguration();
                }
            }
            return s_config;
        }

        public static int PDFPageLimit
        {
            get
            {
                IConfiguration config = GetConfiguration();
                // Throws FormatException if the page limit setting is not an integer.
                return int.Parse(config.ExportSettings.PageLimit);
            }
        }

        public static bool UseLocalHelp
        {
            get
            {
                return GetConfiguration().UseLocalHelp;
            }
        }

        public static bool ValidateReferrer
        {
            get
            {
                IConfiguration config = GetConfiguration();
                return config.ValidateReferrer;
            }
        }

        public static bool CheckRequestVerificationToken
        {
            get
            {
                IConfiguration config = GetConfiguration();
                return config.CheckRequestVerificationToken;
            }
        }

        public static bool ForceTileNoCacheHeader
        {
            get
            {
                IConfiguration config = GetConfiguration();
                return config.ForceTileNoCacheHeader;
            }
        }


        public static bool EnableViewStateKey
        {
            get
            {
                IConfiguration config = GetConfiguration();
                return config.EnableViewStateKey;
            }
        }

        /// <summary>
        /// Attempts to look up the Force 8bit Tiles configuration setting. Default value is False.
        /// Ths code caches its results. Therefore, it will require an app pool recycling to make any changes to the configuration work.
        /// </summary>
        public static bool Force8BitTiles
        {
            get
            {
                lock (Lock)
                {
                    // The first value read is kept for the app domain's lifetime, even across
                    // configuration reloads.
                    if (s_Force8BitTiles != null)
                    {
                        return (bool)s_Force8BitTiles;
                    }
                    else
                    {
                        try
                        {
                            bool enabled = false;
                            IConfiguration config = GetConfiguration();
                            DocViewerSettings docViewerSettings = config.DocViewerSettings;
                            if (docViewerSettings != null && docViewerSettings.Force8BitTiles == true)
                            {
                                enabled = true;
                            }

                            s_Force8BitTiles = enabled;
                            return enabled;
                        }
                        catch (Exception)
                        {
                            // Configuration errors are not reported here; silently fall back to the default
                            s_Force8BitTiles = false;
                            return false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses s_config directly, so it throws if the configuration has never been loaded. An
        /// unknown repository denies access.
        /// </summary>
        public static bool UserAllowed(string repo, string username)
        {
            List<IRepositoryConfiguration> repositories = new List<IRepositoryConfiguration>(s_config.GetRepositories());

            IRepositoryConfiguration thisRepo = null;
            foreach (IRepositoryConfiguration rc in repositories)
            {
                // Repository names are compared case-insensitively.
                if (rc.RepositoryName.ToUpper() == repo.ToUpper())
                {
                    thisRepo = rc;
                    break;
                }
            }
            if (thisRepo == null)
            {
                return false;
            }
            string[] userParts = username.Split('\\');

            TrusteeType trusteeType = (userParts.Length < 2 ? TrusteeType.ObnevioTrustee : TrusteeType.WindowsTrustee);

            switch (trusteeType)
            {
                case TrusteeType.ObnevioTrustee:
                    // A deny list only filters when the account type is allowed, and an allow list
                    // only grants when it is not; in all other cases the account-type flag alone
                    // decides.
                    if (thisRepo.AllowObnevioAccounts && thisRepo.TrusteeListType == ListType.Deny)
                    {
                        return !thisRepo.TrusteeList.IsTrusteeInTheList(username, trusteeType);
                    }
                    else if (!thisRepo.AllowObnevioAccounts && thisRepo.TrusteeListType == ListType.Allow)
                    {
                        return thisRepo.TrusteeList.IsTrusteeInTheList(username, trusteeType);
                    }
                    else
                    {
                        return thisRepo.AllowObnevioAccounts;
                    }

                case TrusteeType.WindowsTrustee:
                    if (thisRepo.AllowWindowsAccounts && thisRepo.TrusteeListType == ListType.Deny)
                    {
                        return !thisRepo.TrusteeList.IsTrusteeInTheList(username, trusteeType);
                    }
                    else if (!thisRepo.AllowWindowsAccounts && thisRepo.TrusteeListType == ListType.Allow)
                    {
                        return thisRepo.TrusteeList.IsTrusteeInTheList(username, trusteeType);
                    }
                    else
                    {
                        return thisRepo.AllowWindowsAccounts;
                    }

                default:
                    return false;
            }
        }

        /// <summary>
        /// Replaces the cached configuration, but GetConfiguration still reloads it if FileUpdated
        /// reports true.
        /// </summary>
        public static void SetConfiguration(IConfiguration config)
        {
            s_config = config;
        }

        /// <summary>
        /// Used to get the installation path.
        /// </summary>
        /// <returns>Returns the installation path as a string</returns>
        public static string GetInstallPath()
        {
            // Ensures s_config is loaded before it is read directly.
            GetConfiguration();
            return s_config.InstallPath;
        }

        /// <summary>
        /// Used to get the help url.
        /// </summary>
        /// <param name="relativePath">relativePath to the help file locally or online</param>
        /// <returns>A string containing the url for the help file</returns>
        public static string GetHelpUrl(string relativePath)
        {
            GetConfiguration();
            return s_config.GetHelpUrl(relativePath, "_HELP_LOCATION", "_HELP_ONLINE_LOCATION", null);
        }

        /// <summary>
        /// Used to get the help url.
        /// </summary>
        /// <param name="relativePath">relativePath to the help file locally or online</param>
        /// <param name="pathToRoot">a string giving the path to root</param>
        /// <returns>A string containing the url for the help file</returns>
        public static string GetHelpUrl(string relativePath, string pathToRoot)
        {
            GetConfiguration();
            return s_config.GetHelpUrl(relativePath, "_HELP_LOCATION", "_HELP_ONLINE_LOCATION", pathToRoot);
        }

        public static string GetHelpUrl(string relativePath, string localPathID, string onlinePathID, string pathToRoot)
        {
            GetConfiguration();
            return s_config.GetHelpUrl(relativePath, localPathID, onlinePathID, pathToRoot);
        }


        public static string GetWatermarkText()
        {
            // Reads s_config without loading it first, so it throws if nothing has loaded the
            // configuration yet.
            WatermarkSettings wSettings = s_config.WatermarkSettings;
            if (wSettings.EnabledInDocView == true)
            {
                return wSettings.WatermarkText;
            }
            else
            {
                return null;
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static string GetTempDirectoryPath()
        {
            GetConfiguration();
            if (String.IsNullOrEmpty(s_config.TempPath))
            {
                //default path (WebAccess should be installed in the inetpub folder or 
                //the tempDirectory will be created in the Obnevio Server directory which
                //would then be sqaut upon an uninstall)
                // The application's root also off a request (the helper program starts off one).
                string tempDirectory = HttpRuntime.AppDomainAppPath;
                // Resolves to a folder beside the application root, not inside it.
                tempDirectory = System.IO.Path.Combine(tempDirectory, "..", "tempDirectory");

                return tempDirectory;
            }

            return s_config.TempPath;
        }

        public static string GetCacheDirectoryPath()
        {
            GetConfiguration();
            if (String.IsNullOrEmpty(s_config.CachePath))
            {
                //default path (WebAccess should be installed in the inetpub folder or 
                //the tempDirectory will be created in the Obnevio Server directory which
                //would then be sqaut upon an uninstall)
                string tempDirectory = HttpRuntime.AppDomainAppPath;
                // Same default scheme as the temp path, beside the application root.
                tempDirectory = System.IO.Path.Combine(tempDirectory, "..", "cacheDirectory");

                return tempDirectory;
            }

            return s_config.CachePath;
        }

        /// <summary>
        /// This function is intended for unit testing only.  This function cleans current configuration cache and let program check configuration file again.
        /// </summary>
        internal static void Reset()
        {
            s_config = null;
        }
    }
}
