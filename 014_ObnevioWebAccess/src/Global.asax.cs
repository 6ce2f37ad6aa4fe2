using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Routing;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.IdentityModel.Services;
using System.IdentityModel.Tokens;
using Obnevio.Catalyst.ServiceDiscoveryClient.LfcDns;
using Obnevio.IdentityModel;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Imaging;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.WebStorage;
using DocusignIntegration;

namespace Obnevio.WebAccess
{
    public class Global : System.Web.HttpApplication
    {
        #region Fields
        /// <summary>
        /// Web Access file version.
        /// </summary>
        public static string WebAccessVersionString;

        /// <summary>
        /// These are path fragments, not whole names. Any .aspx path that contains one of them is
        /// served uncompressed. All entries are lower case, and AllowGZIP compares them ignoring
        /// case.
        /// </summary>
        private string[] GZIP_EXCEPTIONS = new string[]
        {
            "tiledata",
           "thumbnail",
           "imagedisplay",
           "getexportfile",
           "electronicfile",
           "imageviewtile",
           "exportaction",
           "efilestream",
           "printablelistings",
           "signaturereportcsv",
           "createstamppreview",
           "signatureimage",
           "signoimage",
            "downloadxmlsettings",
            "downloadsessiontracelog",
            "downloaddebugreport",
            "nativeimagedata",
            "gridviewimage",
        };

        //For Redirection from obnevio8 to WebAccessMobile based on useragent
        private static bool s_redirect = true;

        public static string DummyString = "YTAH5JAV8SE0RQGS0WYE2QWEI5DO87N6HQ65WMOB3E9GPE1920QKLZJIZCKUDI62";
        #endregion

        // WebApp startup ------------------------------------------------------------------------------

        #region Timers
        internal static TimerWrapper ExpireSessionsTimer = null;
        internal static TimerWrapper PingSessionsTimer = null;
        internal static TimerWrapper DeleteOldLogsTimer = null;
        internal static TimerWrapper UploadLogsTimer = null;
        internal static TimerWrapper UpdateADCacheTimer = null;
        internal static TimerWrapper CleanupTimer = null;
        internal static TimerWrapper AdministratorsTimer = null;
        internal static TimerWrapper CheckHealthTimer = null;
        internal static TimerWrapper CheckWebStatsTimer = null;
        internal static TimerWrapper CleanupJobsTimer = null;
        private static int expireSessionsRunning = 0;
        private static int pingSessionsRunning = 0;
        private static int checkHealthRunning = 0;
        private static int checkWebStatsRunning = 0;
        #endregion

        private static string[] allowedHosts;

        private static string timeoutResponse;

        public static string[] AllowedHosts
        {
            get
            {
                // Parsed once and cached for the life of the app. A missing or empty
                // AllowedIFrameHosts gives an empty array. Entries are trimmed but empty ones are
                // kept, so "a; ;b" yields "a", "", "b".
                if (allowedHosts == null)
                {
                    string allowedHostsConfigVal = ConfigurationManager.AppSettings["AllowedIFrameHosts"];
                    if (string.IsNullOrEmpty(allowedHostsConfigVal))
                    {
                        allowedHosts = new string[] { };
                    }
                    else
                    {
                        allowedHosts = allowedHostsConfigVal.Split(';').Select(s => s.Trim()).ToArray();
                    }
                }
                return allowedHosts;
            }
        }

        private static string TimeoutResponse
        {
            get
            {
                // Built once, on first use. The message is looked up in the culture of that first
                // request and reused for all later ones.
                if (timeoutResponse == null)
                {
                    Dictionary<string, Dictionary<string, string>> errorResponse = new Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
                    errorResponse["d"] = new Dictionary<string, string> { { "message", StringTable.GetString("TIMEOUT_EXCEEDED") } };
                    JavaScriptSerializer s = new JavaScriptSerializer();
                    timeoutResponse = s.Serialize(errorResponse);
                }
                return timeoutResponse;
            }
        }

        #region Global Event Handlers

        protected void Application_Start(object sender, EventArgs e)
        {
            WebAccessVersion();
            try
            {
                // RecycleWatcher makes DisposeAppPool run when the hosting environment stops the
                // app. A registration failure is logged and startup continues.
                new RecycleWatcher().Register();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            // Clear cached assemblies that control information
            PluginUtil.Reset();

            //Initialize the dig sig verion to empty string when the app starts.
            //This makes sure there is no leftover value when app recycles.
            CurrentDigSigVersion = string.Empty;



            // Note: That order matters, in general any initialization in this function should not depend on 
            // the static var WAConfig being initialized. This is because whants to do their own static initialization
            // in this function and they are initialized first.

            //Get user session timeout from aspnet.config
            WebServerUtil.LoadASPNetSessionTimeout();

            // RequestTracingModule is not consistently invoked for web service calls. We explicitly initialize it here to
            // make sure we always start logging repository requests as soon as the AppPool starts.
            //   https://stackoverflow.com/questions/48294645/system-diagnostics-is-not-supported-for-native-modules
            RequestTracingModule.Init();

            Logger.LogMessage(Logger.LogLevel.Informational, "Application_Start, Web Access " + WebAccessVersionString);

            try
            {
                // This explains the security requirements for RSA keys.
                // https://stackoverflow.com/questions/16803413/why-cant-asp-net-iis-read-the-permissions-on-the-key-container-when-wif
                RSACryptoServiceProvider.UseMachineKeyStore = true;
                DSACryptoServiceProvider.UseMachineKeyStore = true;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }

            //Copy the dig sig installer resources
            CopyDigSigResources();

            CDNUtil.GetCDNPath();
            Common.Cloud.AWSUtil.LoadInstanceId();

            // Register URL routes
            RegisterRoutes(RouteTable.Routes);

            // make sure our temp directories are there
            string tempDirPath = WAConfigHelper.GetTempDirectoryPath();
            // CreateDirectory does nothing when the folder already exists, so a restart is
            // harmless. These subfolders must exist before the handlers that write into them run.
            Directory.CreateDirectory(tempDirPath);
            Directory.CreateDirectory(tempDirPath + @"\Bitmaps");
            Directory.CreateDirectory(tempDirPath + @"\Emails");
            Directory.CreateDirectory(Path.Combine(tempDirPath, "Exports"));
            Directory.CreateDirectory(Path.Combine(tempDirPath, "Reports"));
            Directory.CreateDirectory(tempDirPath + @"\GeneratePages");
            Directory.CreateDirectory(tempDirPath + @"\Logs");
            Directory.CreateDirectory(tempDirPath + @"\TextExporter");
            Directory.CreateDirectory(tempDirPath + @"\Uploads");
            Directory.CreateDirectory(tempDirPath + @"\XMLSettingsBackup");
            Directory.CreateDirectory(tempDirPath + @"\Streaming");

            // also create the cache directory
            WAConfigHelper.GetCacheDirectoryPath();

            // Instance registration belongs to persistent storage mode only. It is paired with
            // RemoveInstance in DisposeAppPool.
            if (WebStorageUtil.PersistentStorageMode())
            {
                WAInstanceManager.Initialize();
            }

            OpenEntriesOperationContextManager.Init();

            // prime BitmapOperations, see https://www.leadtools.com/sdk/update/leadthumbnailok.cfm
            try { new Obnevio.Imaging.LfiWriteableBitmap(new byte[] { }); }
            catch { }

            //For Redirection from obnevio8 to WebAccessMobile based on useragent
            try
            {
                s_redirect = !String.Equals(ConfigurationManager.AppSettings["Redirect"], "Off", StringComparison.InvariantCultureIgnoreCase);
            }
            catch { }

            // Initialize the WAconfig and load all the settings.
            IConfiguration configuration = WAConfigHelper.GetConfiguration();

            // Initialize performance counters (if installed)
            try
            {
                PerformanceMonitor.InitializePerformanceMonitor();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            Logger.InitializeRepositoryAccessTracing();

            Web.Util.RequestIdentificationModule.OnRequestStart += (string msg) =>
            {
                Obnevio.WebAccess.Common.Logger.LogMessage(Common.Logger.LogLevel.Debug, msg);
            };

            SetUpAuthenticationErrorHandler();

            // Configure TLS and DocuSign...
            try
            {
                // The OR adds TLS 1.2 to the protocols already enabled without removing them. It
                // has to be set before any outbound DocuSign call.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

                IDocuSignSettings docuSignSettings = configuration.DocuSignSettings;

                // Set up DocuSin Settings.
                if (docuSignSettings.DocusignEnabled)
                {
                    DocumentData.ValidExtensions = (string[])configuration.DocuSignConversionSettings.SupportedExtensions.Clone();

                    string password = docuSignSettings.Password;
                    string dsPassword = "";

                    // Validate password was able to decrypt, else datahandler will try to recrypt encrypted password
                    // causing junk passwords like ">QQ[+~V!N_^$""K00Y!;]4/S&TF&J3*;^]VM++^PO-4VMXV+.N"
                    // due to timming issue specified in dig sig settings handler
                    if ((!docuSignSettings.PasswordEncrypted)
                        || (!StringUtil.DecryptCredential(password, out dsPassword)))
                    {
                        dsPassword = password;
                    }

                    string accountId = docuSignSettings.APIAccountId;
                    string dsAccountId = "";
                    if ((!docuSignSettings.APIAccountIdEncrypted)
                        || (!StringUtil.DecryptCredential(accountId, out dsAccountId)))
                    {
                        dsAccountId = accountId;
                    }

                    // An empty customUrl means no custom API URL was configured.
                    string customUrl = (docuSignSettings.UseCustomAPIUrl) ? docuSignSettings.APIUrl : "";

                    DSProxyInfo.SetAPICredentials(docuSignSettings.APIUserEmail, dsPassword, docuSignSettings.IntegratorsKey, customUrl, dsAccountId);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            try
            {
                ILFDSSettings lfdsSettings = configuration.LFDSSettings;

                if (lfdsSettings.Enabled)
                {
                    String issuerUrl = lfdsSettings.IssuerUrl;
                    String webAccessUrl = configuration.WABaseUrl;

                    LFDSIntegration.SetLFDSConfigurations(issuerUrl, webAccessUrl);
                    LFDSIntegration.AddLFDSSigningKeyFromLicenseFile();
                    LFDSIntegration.SetLFDSSessionSecurityCache();
                }
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            if (OperationMode.Mode == Mode.Cloud)
            {
                DoCloudConfiguration();

                if (!configuration.MapSettings.MapsEnabled)
                {
                    Logger.LogMessage(Logger.LogLevel.Important, "Maps not enabled");
                }
            }

            // Configure WX ...
            try
            {
                IWXSettings wxSettings = configuration.WXSettings;

                if (wxSettings.Enabled)
                {
                    string protectedSecret = wxSettings.ProtectedSharedSecret;
                    if (!string.IsNullOrEmpty(protectedSecret))
                    {
                        IGSAccessDelegation.AccessDelegation.SetKeyFromProtectedString(protectedSecret);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            // Save the configuration.
            try
            {
                // MailSettings is read before Save so those settings are loaded and included when
                // the configuration is written back.
                _ = configuration.MailSettings;
                configuration.Save();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            // Precache the string collection etag for the current culture.
            try
            {
                // Computing the etag once at startup caches it for the startup culture before the
                // first request needs it.
                JavaScriptString.GetStringCollectionEtag(Thread.CurrentThread.CurrentCulture.Name);
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }

            // Cache the license
            try
            {
                License.GetLicense();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            try
            {
                WAUserSettings.CacheSettingsGetters();
                WAUserSettings.CacheHiddenDialogMapping();
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }


            // Start timers ...
            LowPriorityThreadPool.ReadConfiguration(System.Configuration.ConfigurationManager.AppSettings);

            Random r = new Random();

            // Each due time adds a random 0–29 second offset. For example, r.Next() % 30 == 17
            // gives a 47 second first run for session expiry. Several app pools starting together
            // therefore do not all run their first pass at the same moment. The periods below stay
            // fixed.
            TimeSpan expireSessionsTimerDueTime = TimeSpan.FromSeconds(30 + (r.Next() % 30));
            TimeSpan pingSessionsTimerDueTime = TimeSpan.FromSeconds(90 + (r.Next() % 30));
            TimeSpan deleteOldLogsTimerDueTime = TimeSpan.FromSeconds(120 + (r.Next() % 30));
            TimeSpan uploadLogsTimerDueTime = TimeSpan.FromSeconds(30 + (r.Next() % 30));
            TimeSpan updateADCacheDueTime = TimeSpan.FromSeconds(1);
            TimeSpan cleanupTimerDueTime = TimeSpan.FromSeconds(30 + (r.Next() % 30));
            TimeSpan checkHealthTimerDueTime = TimeSpan.FromSeconds(10);
            TimeSpan checkWebStatsTimerDueTime = TimeSpan.FromSeconds(30);
            TimeSpan cleanupJobsTimerDueTime = TimeSpan.FromSeconds(30);

            // Each period comes from web.config through GetWebConfigInt(key, default, min, max).
            // The default applies when the key is absent, and the min/max bounds limit the value.
            // With no override this gives 5 minutes for expiry, 60 seconds for ping, 3 hours for
            // log deletion and 2 minutes for log upload.
            TimeSpan expireSessionsPeriod = TimeSpan.FromMinutes(WebServerUtil.GetWebConfigInt("ExpireSessionsTimerPeriodMinutes", 5, 1, int.MaxValue));
            TimeSpan pingSessionsPeriod = TimeSpan.FromSeconds(WebServerUtil.GetWebConfigInt("PingSessionsTimerPeriodSeconds", 60, 1, int.MaxValue));
            TimeSpan deleteOldLogsPeriod = TimeSpan.FromHours(WebServerUtil.GetWebConfigInt("DeleteOldLogsTimerPeriodHours", 3, 1, int.MaxValue));
            TimeSpan uploadLogsPeriod = TimeSpan.FromMinutes(WebServerUtil.GetWebConfigInt("UploadLogsTimerPeriodMinutes", 2, 1, int.MaxValue));
            // The AD cache refresh defaults to 480 minutes (8 hours) and cannot go below 10
            // minutes. Its first run comes after 1 second, unlike the randomized timers.
            TimeSpan updateADCachePeriod = TimeSpan.FromMinutes(WebServerUtil.GetWebConfigInt("UpdateADAccountCachePeriodMinutes", 480, 10, int.MaxValue));
            // The cleanup period is capped at 60 minutes so that file and upload cleanup runs at
            // least once an hour.
            TimeSpan cleanupPeriod = TimeSpan.FromMinutes(WebServerUtil.GetWebConfigInt("CleanupFilesPeriodMinutes", 12, 1, 60 /* max upload expiration seconds = 60*60 = 1 hour*/));
            TimeSpan checkHealthPeriod = TimeSpan.FromMinutes(WebServerUtil.GetWebConfigInt("CheckHealthPeriodMinutes", 5, 1, int.MaxValue));
            TimeSpan checkWebStatsPeriod = TimeSpan.FromMinutes(WebServerUtil.GetWebConfigInt("CheckWebStatsPeriodMinutes", 10, 1, int.MaxValue));
            // Job cleanup defaults to every minute and is capped at 60 minutes.
            TimeSpan cleanupJobsPeriod = TimeSpan.FromMinutes(WebServerUtil.GetWebConfigInt("CleanupJobsPeriodMinutes", 1, 1, 60));

            // The session expiry and ping timers only exist in persistent storage mode. Without
            // it, abandoned sessions are handled by the cleanup timer instead.
            if (WebStorageUtil.PersistentStorageMode())
            {
                // start timers (if not already running)
                if (ExpireSessionsTimer == null)
                {
                    ExpireSessionsTimer = new TimerWrapper(ExpireSessionsCallback, null, expireSessionsTimerDueTime, expireSessionsPeriod, "ExpireSessionsTimer");
                }
                else
                {
                    // When the Start_date changes, the timer needs to be explicitly changed.  Otherwise, it makes the 
                    // due_time to be negative, resulting in the application to shut down when the timer expires.  
                    ExpireSessionsTimer.Timer.Change(expireSessionsTimerDueTime, expireSessionsPeriod);
                }

                if (PingSessionsTimer == null)
                {
                    PingSessionsTimer = new TimerWrapper(PingSessionsCallback, null, pingSessionsTimerDueTime, pingSessionsPeriod, "PingSessionsTimer");
                }
                else
                {
                    // When the Start_date changes, the timer needs to be explicitly changed.  Otherwise, it makes the 
                    // due_time to be negative, resulting in the application to shut down when the timer expires.  
                    PingSessionsTimer.Timer.Change(pingSessionsTimerDueTime, pingSessionsPeriod);
                }
            }

            // Every timer follows the same pattern: create it once, and on a later
            // Application_Start in the same process re-arm the existing static instance with
            // Change. This keeps a second TimerWrapper from running the same callback.
            if (DeleteOldLogsTimer == null)
            {
                DeleteOldLogsTimer = new TimerWrapper(DeleteOldLogsCallback, null, deleteOldLogsTimerDueTime, deleteOldLogsPeriod, "DeleteOldLogsTimer");
            }
            else
            {
                DeleteOldLogsTimer.Timer.Change(deleteOldLogsTimerDueTime, deleteOldLogsPeriod);
            }

            // Log upload is enabled by the mere presence of a non-empty UseS3LogUploader setting.
            // Its value is not otherwise read here.
            if (!string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["UseS3LogUploader"]))
            {
                if (UploadLogsTimer == null)
                {
                    UploadLogsTimer = new TimerWrapper(UploadLogsCallback, null, uploadLogsTimerDueTime, uploadLogsPeriod, "UploadLogsTimer");
                }
                else
                {
                    UploadLogsTimer.Timer.Change(uploadLogsTimerDueTime, uploadLogsPeriod);
                }
            }

            // AD account caching runs only outside cloud mode.
            if (OperationMode.Mode != Mode.Cloud)
            {
                if (UpdateADCacheTimer == null)
                {
                    UpdateADCacheTimer = new TimerWrapper(UpdateADCacheCallback, null, updateADCacheDueTime, updateADCachePeriod, "UpdateADCacheTimer");
                }
                else
                {
                    UpdateADCacheTimer.Timer.Change(updateADCacheDueTime, updateADCachePeriod);
                }
            }

            if (HealthMonitor.MonitorHealth())
            {
                if (CheckHealthTimer == null)
                {
                    CheckHealthTimer = new TimerWrapper(CheckHealthCallback, null, checkHealthTimerDueTime, checkHealthPeriod, "CheckHealthTimer");
                }
                else
                {
                    CheckHealthTimer.Timer.Change(checkHealthTimerDueTime, checkHealthPeriod);
                }
            }

            // WebStatsMonitor must be initialized before its timer can fire LogWebStats.
            if (WebStatsMonitor.MonitorWebStats())
            {
                WebStatsMonitor.Initialize();
                if (CheckWebStatsTimer == null)
                {
                    CheckWebStatsTimer = new TimerWrapper(CheckWebStatsCallback, null, checkWebStatsTimerDueTime, checkWebStatsPeriod, "CheckWebStatsTimer");
                }
                else
                {
                    CheckWebStatsTimer.Timer.Change(checkWebStatsTimerDueTime, checkWebStatsPeriod);
                }
            }

            if (CleanupTimer == null)
            {
                CleanupTimer = new TimerWrapper(CleanupFilesAndSessionsCallback, null, cleanupTimerDueTime, cleanupPeriod, "CleanupFilesAndSessionsTimer");
            }
            else
            {
                CleanupTimer.Timer.Change(cleanupTimerDueTime, cleanupPeriod);
            }

            if (CleanupJobsTimer == null)
            {
                CleanupJobsTimer = new TimerWrapper(CleanupJobs, null, cleanupJobsTimerDueTime, cleanupJobsPeriod, "CleanupJobsTimer");
            }
            else
            {
                CleanupJobsTimer.Timer.Change(cleanupJobsTimerDueTime, cleanupJobsPeriod);
            }

            RecentEntryUpdater.Instance.InitializeTimer();

            // Initialize background service thread...
            WebAccessHelperClient.InitHelper();

            // assign the cloud messaging connection string
            CloudMessaging.ConnectionString = System.Configuration.ConfigurationManager.AppSettings["CloudMessagingConnectionString"];

            try
            {
                Common.Wopi.WopiHelper.Initialize();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            try
            {
                Common.Util.RwsProxyHelper.Initialize();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            try
            {
                BitmapCache.Initialize();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            try
            {
                ExportServiceManager.Initialize();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            try
            {
                // Load the Import Metis engine config if RIO is configured.
                MetisUtil.InitializeConfig();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            // We use cached settings on a site-wide basis, so rather than initializing this as part of session start, initialize it once at the beginning.
            // This also prevents a deadlock condition when accessing the WebAccess.config.
            try
            {
                Common.LfWopi.LfWopiHelper.GetWopiInfosJson();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            //Initialize the repository cache since there will no longer be a providing WebApp.
            try
            {
                ConnectionManager.Initialize();
            }
            catch(Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            // FolderChangeNotifier
            try
            {
                FolderChangeNotifier.Initialize();
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            if (OperationMode.Mode == Mode.Cloud)
            {
                try
                {
                    RwsLongPoll.InitializeRedisChannel();
                }
                catch (Exception ex)
                {
                    Logger.LogCriticalException(ex);
                }
            }

            Logger.LogMessage(Logger.LogLevel.Informational, "Application_Start complete");
        }

        /// <summary>
        /// The route templates take their values from segments inside a single path name. For
        /// example, "ImportDialogPage-repo=R1" maps to ImportDialogPage.aspx with repo "R1".
        /// </summary>
        private void RegisterRoutes(RouteCollection routes)
        {
            routes.MapPageRoute("UploadIntegrationRoute", "UploadDialogPage-repo={repo}-folderId={folderId}-referrerId={referrerId}-fieldIds={fieldIds}", "~/IntegrationPoints/UploadDialogPage.aspx");
            routes.MapPageRoute("ImportIntegrationRoute", "ImportDialogPage-repo={repo}", "~/IntegrationPoints/ImportDialogPage.aspx");
        }

        private void DoCloudConfiguration()
        {
            try
            {
                // The Acs host comes from LfcDnsAddress. Any failure is logged and startup
                // continues without it.
                LfcDnsAddress dnsAddress = new LfcDnsAddress(); // This gets the correct Acs server location from this build environment.

                // Set Acs URL for catalyst logins and the Acs proxy.
                ((LFIdentityService)CatalystIdentityService.DefaultInstance).IdentityProvider = String.Format("http://{0}/ACS/", dnsAddress.Acs());
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }
        }

        private static void ExpireSessionsCallback(object state)
        {
            // The exchange sets the flag and returns its old value in one step. A second callback
            // that arrives while the first is still inside sees 1 and returns at once, so session
            // expiry never runs twice at the same time. The flag goes back to 0 only after all
            // three steps, which each catch their own exceptions, so the flag is always cleared.
            if (Interlocked.Exchange(ref expireSessionsRunning, 1) != 0)
            {
                // already running.  This should not happen.
                return;
            }

            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WebStorageUtil.ExpireSessions();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            try
            {
                WebAccessSessionInfo.FlushCachedSessions();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            try
            {
                WebStorageUtil.CleanupExpiredSessions();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            Interlocked.Exchange(ref expireSessionsRunning, 0);
        }

        private static void PingSessionsCallback(object state)
        {
            if (Interlocked.Exchange(ref pingSessionsRunning, 1) != 0)
            {
                // already running.  This should not happen.
                return;
            }

            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                if (WebStorageUtil.PersistentStorageMode())
                {
                    WebStorageUtil.UpdateSessionTimeouts();
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            Interlocked.Exchange(ref pingSessionsRunning, 0);
        }

        private static void CheckHealthCallback(object state)
        {
            if (Interlocked.Exchange(ref checkHealthRunning, 1) != 0)
            {
                // already running.  This should not happen.
                return;
            }

            try
            {
                HealthMonitor.CheckHealthPeriodically();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            Interlocked.Exchange(ref checkHealthRunning, 0);
        }

        private static void CheckWebStatsCallback(object state)
        {
            if (Interlocked.Exchange(ref checkWebStatsRunning, 1) != 0)
            {
                // already running.  This should not happen.
                return;
            }

            try
            {
                WebStatsMonitor.LogWebStats();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            Interlocked.Exchange(ref checkWebStatsRunning, 0);
        }

        private static void DeleteOldLogsCallback(object state)
        {
            try
            {
                Logger.DeleteOldEventLogs();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            try
            {
                Logger.DeleteOldTraceLogs();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        private static void UploadLogsCallback(object state)
        {
            try
            {
                Logger.UploadLogs();
            }
            catch (FileLoadException)
            {
                // A FileLoadException from the uploader stops log uploading for the life of the
                // app. The timer is disposed and set to null, and nothing is logged. Other
                // exceptions are logged and the next tick tries again.
                UploadLogsTimer.Dispose();
                UploadLogsTimer = null;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        private static void UpdateADCacheCallback(object state)
        {
            try
            {
                foreach (string domain in ActiveDirectoryAccountCache.GetAllDomains(true))
                {
                    ActiveDirectoryAccountCache.UpdateCache(domain);
                }
            }
            catch (ActiveDirectoryOperationException ex)
            {
                // For this one error code the AD cache timer is disposed and cleared, and no
                // exception is logged. The AD cache then stops refreshing until the next
                // Application_Start recreates the timer. Any other
                // ActiveDirectoryOperationException is logged and the timer keeps running.
                if ((uint)ex.ErrorCode == 0x80131500)
                {
                    if (UpdateADCacheTimer != null)
                    {
                        UpdateADCacheTimer.Dispose();
                        UpdateADCacheTimer = null;
                    }
                }
                else
                {
                    Logger.LogImportantException(ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
       }

        /// <summary>
        /// Cleans up download and uploads that are aborted.
        /// Cleans up expired sessions.
        /// </summary>
        private static void CleanupFilesAndSessionsCallback(object state)
        {
            // clean up upload records
            try
            {
                UploadManager.Cleanup();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            // clean up session temporary folders.
            try
            {
                TempFileManager.Cleanup();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            // clean up sessions that timed out (HTTP 400) after headers received.
            try
            {
                // In persistent storage mode, sessions are expired by ExpireSessionsCallback
                // instead. In other modes, sessions abandoned mid-request are popped here and
                // cleaned up the same way as Session_End.
                if (!WebStorageUtil.PersistentStorageMode())
                {
                    foreach (string sessionId in WebAccessSession.PopAbandonedSessions())
                    {
                        CleanUpSession(sessionId);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            try
            {
                // The 60 minute check mirrors the one hour token lifetime.
                // lastSecurityTokenCleanup starts at DateTime.MinValue, so the first cleanup pass
                // always runs token cleanup.
                if (DateTime.Now.Subtract(lastSecurityTokenCleanup).TotalMinutes > 60)
                {
                    // security tokens expire after 1 hour.
                    WebtoolsHelpers.CleanupSecurityTokens();
                    lastSecurityTokenCleanup = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            //For cloud environment, trimming the repository cache should not be a long running process that process should be completed in no more than 20 minutes.
            try
            {
                // The repository cache age defaults to 60 minutes, or 20 in cloud mode. A
                // RepositoryCacheManagerMaxAgeMinutes override may not go below 10.
                int repositoryCacheManagerMaxAgeDefaultMinutes = 60;
                if (OperationMode.Mode == Mode.Cloud)
                {
                    repositoryCacheManagerMaxAgeDefaultMinutes = 20;
                }
                    WARepository.TrimCache(TimeSpan.FromMinutes(WebServerUtil.GetWebConfigInt("RepositoryCacheManagerMaxAgeMinutes", repositoryCacheManagerMaxAgeDefaultMinutes, 10, int.MaxValue)));
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            try
            {
                UploadManager.CleanupBriefcaseSignatures();
            }
            catch(Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        private static void CleanupJobs(object state)
        {
            // Same single-runner guard as the other callbacks. Here the reset sits in a finally
            // block, so the flag is cleared even if TrimFailedClients throws.
            if (Interlocked.Exchange(ref cleanupJobsRunning, 1) != 0)
            {
                // already running.  This should not happen.
                return;
            }

            try
            {
                WebAccessHelperClient.TrimFailedClients();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            finally
            {
                Interlocked.Exchange(ref cleanupJobsRunning, 0);
            }
        }


        #endregion


        #region Private Methods

        private static void WebAccessVersion()
        {
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            // After the service packs of the DLL and version name will become something like Major.Minor.Servicing, currently there is no difference.
            WebAccessVersionString = fileVersionInfo.FileVersion;
        }


        /// <summary>
        /// Shuts down the WebAccess application. Allows the cleanup appropriate to the current environment.
        /// </summary>
        private static void DisposeAppPool()
        {
            
            // clean up
            try
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "DisposeAppPool");
                TimerWrapper.DisposeAll();

                // Service cleanup
                WebAccessHelperClient.ShutdownHelpers();
                ActiveDirectoryAccountCache.Cancel();
                // The export jobs save their status as they go (ExportEntry.SaveState): no status writer to stop.
                RecentEntryUpdater.Instance.ShutdownTimer();

                FolderChangeNotifier.SubscriptionQueue.Exit();

                if (WebStorageUtil.PersistentStorageMode())
                {
                    WAInstanceManager.RemoveInstance();
                }
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }
            
        }

        protected void Application_End(object sender, EventArgs e)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "Application_End");
            DisposeAppPool();
        }

        #endregion

        #region Event Handlers

        public override void Dispose()
        {
            Common.Scanning.ScanningCacheManager.ClearRsaProvider(this.Application);
            base.Dispose();
        }


        /// <summary>
        /// Compression applies to every .asmx request and to .aspx pages unless the path contains
        /// one of GZIP_EXCEPTIONS, matched case-insensitively anywhere in the path. For example,
        /// "/x/ImageDisplay.aspx" is excluded. The .aspx/.asmx match itself is case-sensitive.
        /// </summary>
        private bool AllowGZIP(string path)
        {
            bool result = false;

            if (path.IndexOf(".aspx") != -1)
            {
                result = true;
                for (int i = 0; i < GZIP_EXCEPTIONS.Length; i++)
                {
                    if (path.IndexOf(GZIP_EXCEPTIONS[i], StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        result = false;
                        break;
                    }
                }
            }
            else if (path.IndexOf(".asmx") != -1)
            {
                result = true;
            }

            return result;
        }

        public void Application_EndRequest(Object sender, EventArgs e)
        {
            // Send401 forces a 401 status even when the handler set something else. The header
            // check below only guards the cookie and Location changes.
            if(Context.Items["Send401"] != null)
            {
                //This sends a header that is expected by the browser to precede a client cert prompt.
                Response.StatusCode = (int)HttpStatusCode.Unauthorized;
                Response.StatusDescription = "Unauthorized";
            }
            // After headers are sent, cookies and Location can no longer be changed, so everything
            // below is skipped.
            if (WebServerUtil.HeadersWritten(Response))
            {
                return;
            }

            HttpContext context = HttpContext.Current;

            bool directSecure = context.Request.IsSecureConnection;
            // X-Forwarded-Proto covers TLS that ends at a proxy, where IsSecureConnection is
            // false. The match is case-sensitive, so only "https" counts.
            bool indirectSecure = string.Equals(context.Request.Headers["X-Forwarded-Proto"], "https");

            // According to OWASP Session Management Cheat Sheet
            // https://www.owasp.org/index.php/Session_Management_Cheat_Sheet#Cookies
            // Cookies that identify or authenticate the user if transmitted over plaintext HTTP 
            // will cause the users session to be hijackable.
            // So we need to set all identifying cookies as Secure to ensure that they are not transmitted in plaintext

            if ((directSecure || indirectSecure) && Response.Cookies.Count > 0)
            {
                foreach(string key in Response.Cookies.AllKeys)
                {
                    // Only the forms auth cookie and the ASP.NET session cookie are marked Secure.
                    // Other cookies keep their own setting.
                    if (key == FormsAuthentication.FormsCookieName ||
                        key.ToLowerInvariant() == Obnevio.WebAccess.Common.Util.HttpCookieFactory.AspNetSessionCookieName.ToLowerInvariant() 
                        )
                    {
                        Response.Cookies[key].Secure = true;
                    }
                }
            }

            // A cloud only post-process operation to prevent the Location header to redirect from https to http
            if (OperationMode.Mode == Mode.Cloud
                && context.Response.IsRequestBeingRedirected)
            {
                // These are not expected to throw
                try
                {
                    string location = context.Response.Headers["Location"];
                    if (!string.IsNullOrEmpty(location)
                        && location.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase)
                        && Uri.TryCreate(location, UriKind.Absolute, out Uri uri)
                        && uri.Scheme == Uri.UriSchemeHttp)
                    {
                        UriBuilder builder = new UriBuilder(uri)
                        {
                            Scheme = Uri.UriSchemeHttps,
                            Port = -1 // Might not use default port
                        };
                        context.Response.Headers["Location"] = builder.ToString();
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
        }

        /// <summary>
        /// Handles the BeginRequest event of the HttpApplication.  This event is raised before each page request or XML Web Service call.
        /// Adds GZip compression to the response if the page is dynamic, when the client indicates support for it.
        /// 
        /// Strictly speaking all that is needed is to AppendHeader "Content-Encoding" "gzip" and wrap the Response stream.
        /// But different browsers have difference behaviors for Deflate stream handling when gzip is neither accepted not declared.
        /// The following code will do both optimizations
        /// * Add Vary=Accept-Encoding to support reverse Proxy caching
        /// * Declare the compression algorithm supported if not already set.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        public void Application_BeginRequest(Object sender, EventArgs e)
        {
            HttpContext context = HttpContext.Current;
            string path = context.Request.Path;

            if (AllowGZIP(path))
            {
                // Exclude clearing cache
                if (Response.StatusCode != 304 && string.IsNullOrEmpty(Response.Headers["X-Lf-Suppress-Content-Encoding"]))
                {
                    HttpApplication app = (HttpApplication)sender;
                    string encodingsAccepted = app.Request.Headers["Accept-Encoding"];

                    // The current filter is captured first so the compressor wraps any filter
                    // already installed instead of replacing it.
                    Stream responseStream = app.Response.Filter;

                    if (encodingsAccepted == null || encodingsAccepted.Length == 0)
                    {
                        return;
                    }

                    encodingsAccepted = encodingsAccepted.ToLower();

                    // When the client accepts both, gzip is preferred over deflate. The
                    // Accept-Encoding quality values are not parsed, so "gzip;q=0" still counts as
                    // accepting gzip.
                    if (encodingsAccepted.Contains("gzip"))
                    {
                        app.Response.Filter = new GZipStream(responseStream, CompressionMode.Compress);
                        app.Response.AppendHeader("Content-Encoding", "gzip");
                    }
                    else if (encodingsAccepted.Contains("deflate"))
                    {
                        app.Response.Filter = new DeflateStream(responseStream, CompressionMode.Compress);
                        app.Response.AppendHeader("Content-Encoding", "deflate");
                    }
                }
            }

            DetectUnsupportedBrowser();

            // Handle redirection of browser from obnevio8 to WebAccessMobile based on the user agent
            if (s_redirect
                && string.Equals(Request.ApplicationPath, "/obnevio8", StringComparison.InvariantCultureIgnoreCase)
                // Do not ever redirect when the client is from the WebAccess mobile app.
                && Request.Path.IndexOf("/obnevio8/WebAccessMobile", StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                Server.Transfer("/obnevio8/Redirect/index.aspx");
            }

            // The HTTPS redirect runs after the mobile transfer check. The URL is rebuilt by
            // replacing "http:" with "https:".
            if (ShouldRedirect(context))
            {
                string httpsUrl = Request.Url.ToString().Replace("http:", "https:");
                context.Response.Redirect(httpsUrl);
            }
        }

        private bool ShouldRedirect(HttpContext context)
        {
            IHttpsSettings httpsSettings = WAConfigHelper.GetConfiguration().HttpsSettings;
            // Never in cloud mode. Otherwise the request must be plain http with the HttpsSettings
            // redirect on. The only exemption is localhost on the /obnevio application; localhost
            // on any other path still redirects.
            return OperationMode.Mode != Mode.Cloud &&    // Cloud always redirect http to https earlier in the Load Balancer
                httpsSettings.Redirect                                  // Redirect is enabled
                && string.Equals(context.Request.Url.Scheme, "http", StringComparison.OrdinalIgnoreCase)    // The request was served with http
                && (!string.Equals(context.Request.Url.Host, "localhost", StringComparison.OrdinalIgnoreCase)
                || !string.Equals(context.Request.ApplicationPath, "/obnevio", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// On-premise deployment serves browser compatibility detection service when a user tries to use known unsupported browsers.
        /// Cloud deployment has the same check in the native client and the list of unsupported browsers are maintained by DevOps.
        /// </summary>
        private void DetectUnsupportedBrowser()
        {
            bool isBrowsePage = Request.Url.AbsolutePath.ToLowerInvariant().Contains("browse.aspx");
            bool isDocViewPage = Request.Url.AbsolutePath.ToLowerInvariant().Contains("docview.aspx");
            bool isManagementPage = Request.Url.AbsolutePath.ToLowerInvariant().Contains("management.aspx");
            bool isOptionsPage = Request.Url.AbsolutePath.ToLowerInvariant().Contains("options.aspx");
            bool isLoginPage = Request.Url.AbsolutePath.ToLowerInvariant().Contains("login.aspx");

            // Browser checking applies only to the five main page names, matched as substrings of
            // the lower-cased path. Other requests are never diverted to BrowserUnsupported.aspx.
            if ((isBrowsePage || isDocViewPage || isManagementPage || isOptionsPage || isLoginPage) && !WebServerUtil.IsBrowserAllowed(Request.Browser.Browser, Request.UserAgent, Request.Browser.MajorVersion))
            {
                Response.ContentType = "text/html";
                Server.TransferRequest("~/BrowserUnsupported.aspx", true);
            }
        }

        /// <summary>
        /// Handles the PreSendRequestHeaders event of the HttpApplication.  This is the last event fired before
        /// HTTP headers are sent to the client.
        /// </summary>
        protected void Application_PreSendRequestHeaders()
        {
            HttpResponse response = HttpContext.Current.Response;

            // The encoding header is added again here in case a handler cleared the headers after
            // BeginRequest installed the compressing filter. Without it the browser would receive
            // compressed bytes with no declared encoding.
            if (response.Filter is GZipStream && response.Headers["Content-encoding"] != "gzip")
            {
                response.AppendHeader("Content-encoding", "gzip");
            }
            else if (response.Filter is DeflateStream && response.Headers["Content-encoding"] != "deflate")
            {
                response.AppendHeader("Content-encoding", "deflate");
            }
        }


        /// <summary>
        /// Handles the PostRequestHandlerExecute event of the HttpApplication.  This is the last event fired 
        /// before the page is sent to the browser.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        public void Application_PostRequestHandlerExecute(Object sender, EventArgs e)
        {
            try
            {
                if (HttpContext.Current.Session != null)
                {
                    UploadManager.DelayedDelete();
                    WebAccessSession.GetSessionObject(Session).SetRequestVerificationToken(Request, Response);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        /// <summary>
        /// Sets the Thread.CurrentThread.CurrentCulture value based upon the
        /// information in the request headers.
        /// </summary>
        private void SetDefaultThreadCulture()
        {
            Culture.SetBrowserDefaultCulture(Request);
        }

        /// <summary>
        /// Sets the Thread.CurrentThread.CurrentUICulture value based upon the
        /// information in the request headers.
        /// </summary>
        private void SetDefaultThreadUICulture()
        {
            Culture.SetBrowserDefaultUICulture(Request);
        }

        /// <summary>
        /// Locale negotiation happens here.
        /// 
        /// WebAccess Legacy Protocol:
        ///     * If request has locale headers, update ThreadCulture and the connection locale
        ///     * If request has the LastLanguage cookie, update ThreadUICulture and refresh the cookie
        ///     * Otherwise, use browser defaults
        /// WebAccess Cloud Protocol (when ACS globalization settings are enabled):
        ///     * Use the ACS cookies unless the session key cookie does not match the session key in the claims
        /// </summary>
        public void Application_PreRequestHandlerExecute(Object sender, EventArgs e)
        {
            try
            {
                if (HttpContext.Current.Session != null)
                {
                    if (OperationMode.Mode == Mode.Cloud)
                    {
                        // In cloud mode a feature flag for the claims account picks between ACS
                        // cookie locale and header/cookie locale. A request without a session
                        // skips both and uses the browser defaults.
                        if (Web.Util.Cloud.FeatureFlagsManager.GetFeatureFlags(Web.Util.Cloud.ClaimsReader.GetCurrentClaims().AccountId).EnableACSGlobalizationSettings)
                        {
                            SetLocaleBasedOnACSCookies();
                        }
                        else
                        {
                            GetLocaleDataFromWithinWebClient();
                        }
                    }
                    else
                    {
                        // Setting the culture from local repository, in case the user has changed the settings.
                        GetLocaleDataFromWithinWebClient();
                    }

                    // The session's language record is updated after the UI culture has been
                    // decided by whichever path ran above.
                    WebAccessSessionInfo.UpdateSessionLanguage(HttpContext.Current.Session.SessionID, System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
                }
                else
                {
                    SetDefaultThreadCulture();
                    SetDefaultThreadUICulture();
                }
            }
            catch (LicenseException exception)
            {
                Logger.LogImportantException(exception);
            }
        }

        private void SetLocaleBasedOnACSCookies()
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "SetLocaleBasedOnACSCookies");
            try
            {
                bool hasLanguageCookieValue = Request.Cookies.AllKeys.Contains("Language");
                bool hasTimezoneCookieValue = Request.Cookies.AllKeys.Contains("Timezone");
                bool hasSessionKeyCookieValue = Request.Cookies.AllKeys.Contains("LangSess");

                bool sessionKeyDontMatch = false;
                string sessionKeyFromClaims = GetSessionKeyFromClaims();
                if (hasSessionKeyCookieValue)
                {
                    // Compare session key in cookie with session key in claim. if don't match, don't set anything from cookies -- load from native client
                    string encodedSess = Request.Cookies.Get("LangSess").Value;
                    string decodedSess = Uri.UnescapeDataString(encodedSess);
                    // A mismatch needs both keys present and different. An empty cookie or an
                    // empty claim is treated as a match, so the cookies are used.
                    sessionKeyDontMatch = !(string.IsNullOrEmpty(decodedSess)) && !(string.IsNullOrEmpty(sessionKeyFromClaims)) && decodedSess != sessionKeyFromClaims;

                    if (sessionKeyDontMatch)
                    {
                        Logger.LogMessage(Logger.LogLevel.Informational, "SetLocaleBasedOnACSCookies LangSess cookie '{0}' does not match current key '{1}'", StringUtil.SafeSessionKey(encodedSess), StringUtil.SafeSessionKey(sessionKeyFromClaims));
                    }
                }
                // The cookies apply only when both Language and Timezone are present and the
                // session key did not mismatch. Otherwise the thread culture is left unchanged.
                if (sessionKeyDontMatch == false && hasLanguageCookieValue && hasTimezoneCookieValue)
                {
                    
                    string repoName = GetRepoNameFromQueryString();

                    ConnectionManager connectionManager = WebAccessSession.GetSessionObject(Session).ConnectionManager;
                    string encodedLanguageCookie = Uri.UnescapeDataString(Request.Cookies.Get("Language").Value);
                    string encodedTimezoneCookie = Uri.UnescapeDataString(Request.Cookies.Get("Timezone").Value);

                    string languageCode;
                    string uiLanguageCode;
                    ParseLanguageCookieString(encodedLanguageCookie, out languageCode, out uiLanguageCode);
                    Culture.SetThreadCulture(languageCode, uiLanguageCode);              


                    // The repository locale and time zone change only for a named repository that
                    // has a live session. The thread culture above is set either way.
                    if (!string.IsNullOrEmpty(repoName) && !connectionManager.GetRepositoryByName(repoName).IsNullSession())
                    {
                        Logger.LogMessage(Logger.LogLevel.Debug, "SetLocaleBasedOnACSCookies updating connection locale");
                        try
                        {
                            ConnectionLocale.UpdateLocale(repoName, languageCode, connectionManager, HttpContext.Current.Session);

                            connectionManager.UpdateTimeZone(encodedTimezoneCookie, repoName, HttpContext.Current.Session, false);
                        }
                        catch(Exception ex)
                        {
                            Logger.LogMessage(Logger.LogLevel.Informational, "SetLocaleBasedOnACSCookies failed to set locale. Language={0}, Timezone={1}, Error:{2}", encodedLanguageCookie, encodedTimezoneCookie, ex.Message);
                            Logger.LogImportantException(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        /// <summary>
        /// Sometimes WebAccess proxy service requests specifies the repository name in the query string with the key
        /// 'db' instead of 'repo' -- here we use both
        /// </summary>
        /// <returns></returns>
        private string GetRepoNameFromQueryString()
        {
            string repoName = Request.QueryString.Get("repo") ?? Request.QueryString.Get("db");
            if (repoName == null)
            {
                repoName = "";
            }
            return repoName;
        }

        private static void ParseLanguageCookieString(string cookieString, out string langCode, out string uiLangCode)
        {
            // The cookie has "|"-separated parts. For example, "c=fr-FR|uic=fr" gives langCode
            // "fr-FR" and uiLangCode "fr". A missing part leaves "".
            string[] parts = cookieString.Split('|');
            langCode = "";
            uiLangCode = "";
            foreach (string val in parts)
            {
                if (val.StartsWith("c="))
                {
                    langCode = val.Replace("c=", "");
                }
                else if (val.StartsWith("uic="))
                {
                    uiLangCode = val.Replace("uic=", "");
                }
            }
        }

        private string GetSessionKeyFromClaims()
        {
            string sessionKeyClaimType = "http://obnevio.com/identity/claims/sessionkey";
            try
            {
                ClaimsIdentity claimsIdentity = HttpContext.Current.User.Identity as ClaimsIdentity;
                // This returns "" when there is no session key claim. The exception handler also
                // covers a null identity or a non-claims identity, which also end with "".
                if (claimsIdentity.HasClaim(claim => claim.Type == sessionKeyClaimType))
                {
                    Claim claim = claimsIdentity.Claims
                        .First(c => c.Type == sessionKeyClaimType);

                    return claim?.Value;
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            return "";
        }

        /// <summary>
        /// Reads and sets the locale based off of headers sent by the requesting web client with
        /// headers. 
        /// 
        /// Note: This is the Web Access protocol, has nothing to do with .NET's Thread Culture.
        /// 
        /// From webclient request (WA proxy service):
        /// Lf-Repository, Lf-Language, Lf-Locale
        /// If none exist, fall back to the LastLanguage cookie and the browser defaults.
        /// </summary>
        private void GetLocaleDataFromWithinWebClient()
        {
            string repository = Request.Headers["Lf-Repository"] ?? ""; // Not every call will have a repository
            string uiLanguage = Request.Headers["Lf-Language"] ?? "";
            string language = Request.Headers["Lf-Locale"] ?? "";

            // If the locale comes with headers, it's more than likely from the webclient. 
            if (!string.IsNullOrEmpty(repository) || !string.IsNullOrEmpty(uiLanguage) || !string.IsNullOrEmpty(language))
            {
                // RequestTrackerModule needs this.
                Culture.SetThreadCurrentUICulture(uiLanguage);
                Culture.SetThreadCurrentCulture(language);

                // Update the connection's locale
                if (!string.IsNullOrEmpty(repository))
                {
                    
                    // A failure to update the repository locale is ignored. The thread cultures
                    // were already set.
                    try
                    {
                        ConnectionManager connectionManager = WebAccessSession.GetSessionObject(Session).ConnectionManager;
                        ConnectionLocale.UpdateLocale(repository, Thread.CurrentThread.CurrentCulture.IetfLanguageTag, connectionManager, HttpContext.Current.Session);
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                // Setting the culture from the cookie saved by the c# client.
                HttpCookie languageCookie = Request.Cookies.Get("LastLanguage");
                if (languageCookie != null)
                {
                    uiLanguage = languageCookie.Value;
                    Culture.SetThreadCurrentUICulture(uiLanguage);

                    languageCookie = Obnevio.WebAccess.Common.Util.HttpCookieFactory.GetCookie(Request, "LastLanguage", uiLanguage, false);
                    // Each use pushes the LastLanguage cookie's expiry 30 days ahead, so it lasts
                    // while the user keeps visiting.
                    languageCookie.Expires = DateTime.Now.AddDays(30);
                    Response.Cookies.Add(languageCookie);
                }
                else
                {
                    SetDefaultThreadUICulture();
                }
                // The formatting culture always comes from the browser on this path. Only the UI
                // culture can come from the cookie.
                SetDefaultThreadCulture();
            }
        }



        /// <summary>
        /// Handles the Error event of the HttpApplication.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="ea">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected void Application_Error(Object sender, EventArgs ea)
        {
            // Code that runs when an unhandled error occurs
            var objErr = Server.GetLastError();

            Logger.LogImportantException(objErr);

            //InvalidOperationException is thrown when user is trying to login from HTTP while HTTPS is enforced. 
            if (objErr is InvalidOperationException && objErr.Message.Contains("ID1059"))
            {
                string strUrl = Request.Url.ToString();
                string strHttpsUrl = "https" + strUrl.Substring(4);
                Response.Redirect(strHttpsUrl);
            }


            // Clearing the error sends the request on to the login page instead of an error page.
            if (objErr is SecurityTokenException)
            {
                // invalid security token.  Do nothing.  
                // Server.ClearError() causes the application to redirect to the login.aspx page.
                Server.ClearError();
            }

            // Handle TimeoutException
            if (objErr is HttpException &&
                ((HttpException)objErr).ErrorCode == -2147467259 && // ASP.NET always throws session timeout with this very generic error
                Request.Url.ToString().Contains(".ashx"))
            {
                Server.ClearError();
                Response.ContentType = "text/json";
                Response.Write(TimeoutResponse);
            }

            // Handle the case when auth module is not able  to  create session security token because of cryptography exception
            if(objErr is System.Security.Cryptography.CryptographicException)
            {
                SessionAuthenticationModule sam = FederatedAuthentication.SessionAuthenticationModule;
                if(sam != null && (sam.ContextSessionSecurityToken != null))
                {
                    sam.DeleteSessionTokenCookie();
                }
                Server.ClearError();
            }
        }

        /// <summary>
        /// Handles the Start event of the Session.
        /// </summary>
        public void Session_Start()
        {
            // This handler writes the client stats file.
            // If this starts taking too much time, move it to it's own thread.
            Logger.LogClientStats();

            try
            {
                EntryHelper.CacheServerPath(HttpContext.Current);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            try
            {
                Logger.CacheServerPath(HttpContext.Current);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        /// <summary>
        /// Handles the End event of the Session.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        public void Session_End(Object sender, EventArgs e)
        {
            CleanUpSession(Session.SessionID);
        }

        /// <summary>
        /// Each step has its own try block, so a failure in one still lets the later steps release
        /// their part of the session.
        /// </summary>
        public static void CleanUpSession(string sessionId)
        {
            try
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "CleanUpSession " + StringUtil.SafeSessionId(sessionId));
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            try
            {
                ConnectionManager.ClearLoggedinRepositoryCache(sessionId);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            try
            {
                WebAccessSession.SessionEnded(sessionId);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            
            try
            {
                WebStorageUtil.ClearSessionInProcStorage(sessionId);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        #endregion

        private static DateTime lastSecurityTokenCleanup = DateTime.MinValue;
        private static int cleanupJobsRunning = 0;

        public void SetUpAuthenticationErrorHandler()
        {
            try
            {
                WSFederationAuthenticationModule authModule = FederatedAuthentication.WSFederationAuthenticationModule;
                if(authModule != null)
                {
                    authModule.AuthorizationFailed += AuthModule_AuthorizationFailed;
                    Logger.LogMessage(Logger.LogLevel.Debug, "registered handler for authModule.AuthorizationFailed");
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        private void AuthModule_AuthorizationFailed(object sender, AuthorizationFailedEventArgs e)
        {
            // expected when OAuth presents opaque tokens to WebAccess.  If we encounter this at any other time than in the `/wopi` context
            // then we fail in a meaningful way so that the exception is in the log.
            if (Request.RawUrl.StartsWith(Request.ApplicationPath + "/wopi", StringComparison.OrdinalIgnoreCase))
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Wopi response intercepted");
                Response.End();
                return;
            }
            // lets browser or intermediaries know that Gzip encodingADDS information that will make the token not match.
            if (string.IsNullOrEmpty(Response.Headers["X-Lf-Suppress-Content-Encoding"]))
            {
                Response.AddHeader("X-Lf-Suppress-Content-Encoding", "1");
            }

            Logger.LogMessage(Logger.LogLevel.Debug, "Authentication failed");

        }

        public static string CurrentDigSigVersion
        {
            get;
            private set;
        }

        #region Copy dig sig resources

        /// <summary>
        /// Copies the installer resources from the pre-installed resources folder to
        /// the download folder to have a fixed path for web access EXE
        /// </summary>
        protected void CopyDigSigResources()
        {
            CurrentDigSigVersion = string.Empty;

            //Read the file which contains the version of dig sig pack which Web Access supports.
            if (File.Exists(Server.MapPath("CertAccess_Version.txt")))
            {
                // The version text is trimmed because a trailing newline in the file would
                // otherwise end up in the copied file names.
                CurrentDigSigVersion = File.ReadAllText(Server.MapPath("CertAccess_Version.txt"));
                CurrentDigSigVersion = CurrentDigSigVersion.Trim();
            }

            // Do not do anything if there is a dig sig version is not available.
            if (!string.IsNullOrEmpty(CurrentDigSigVersion))
            {

                CopyEnglishResources(CurrentDigSigVersion);

                //Copy resources for each of the localized cultures
                string[] supportedCultures = { "ar", "de", "es", "fr", "it", "ko", "pt-BR", "th", "tr", "vi", "zh-Hans", "zh-Hant" };
                foreach (string culture in supportedCultures)
                {
                    this.CopyLocalizedResources(CurrentDigSigVersion, culture);
                }
            }
        }
        /// <summary>
        /// Copies English Resource files from pre-installed resource folder to the download folder.
        /// </summary>
        /// <param name="digSigsVersion"></param>
        private void CopyEnglishResources(string digSigsVersion)
        {
            try
            {
                string digSigsPreInstallFolder = Server.MapPath("~");
                //Copy the cab file first.
                //For English it is CertAccess_10.0.cab
                string srcCabPath = Path.Combine(digSigsPreInstallFolder, "CertAccess_10.0.cab");
                // The copy is skipped when the target already exists, so restarts do not overwrite
                // earlier copies. For example, version "11.0" copies CertAccess_10.0.cab to
                // CertAccess_11.0.cab.
                string destCabPath = Path.Combine(digSigsPreInstallFolder, string.Format("CertAccess_{0}.cab", digSigsVersion));
                if (File.Exists(srcCabPath) && !File.Exists(destCabPath))
                {
                    File.Copy(srcCabPath, destCabPath);
                }

                //For English it is CertAccess_10.0.msi
                string srcMsiPath = Path.Combine(digSigsPreInstallFolder, "CertAccess_10.0.msi");
                string destMsiPath = Path.Combine(digSigsPreInstallFolder, string.Format("CertAccess_{0}.msi", digSigsVersion));
                if (File.Exists(srcMsiPath) && !File.Exists(destMsiPath))
                {
                    File.Copy(srcMsiPath, destMsiPath);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }
        /// <summary>
        /// Copies given Localized Resources to the download folder.
        /// </summary>
        /// <param name="digSigsVersion"></param>
        /// <param name="localeString"></param>
        private void CopyLocalizedResources(string digSigsVersion, string localeString)
        {
            try
            {
                string digSigsPreInstallFolder = Server.MapPath("~");
                //Copy the cab file first.
                //Example: For Arabic it is CertAccess_ar_9.1.cab
                string srcCabPath = Path.Combine(digSigsPreInstallFolder, string.Format("CertAccess_{0}_9.1.cab", localeString));
                // For example, "de" with version "11.0" copies CertAccess_de_9.1.cab to
                // CertAccess_de_11.0.cab. Missing source files are skipped without error.
                string destCabPath = Path.Combine(digSigsPreInstallFolder, string.Format("CertAccess_{0}_{1}.cab", localeString, digSigsVersion));
                if (File.Exists(srcCabPath) && !File.Exists(destCabPath))
                {
                    File.Copy(srcCabPath, destCabPath);
                }

                //Copy the msi file.
                //Example: For Arabic it is CertAccess_ar_9.1.msi
                string srcMsiPath = Path.Combine(digSigsPreInstallFolder, string.Format("CertAccess_{0}_9.1.msi", localeString));
                string destMsiPath = Path.Combine(digSigsPreInstallFolder, string.Format("CertAccess_{0}_{1}.msi", localeString, digSigsVersion));
                if (File.Exists(srcMsiPath) && !File.Exists(destMsiPath))
                {
                    File.Copy(srcMsiPath, destMsiPath);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }
        #endregion

        public override void Init()
        {
            base.Init();
        }

        public class RecycleWatcher : IRegisteredObject
        {
            public static bool IsRecycling
            {
                get;
                private set;
            }

            public void Register()
            {
                HostingEnvironment.RegisterObject(this);
            }

            /// <summary>
            /// Stop is called with immediate false and later with true. This implementation does
            /// the same work on either call and unregisters itself after the first.
            /// </summary>
            public void Stop(bool immediate)
            {
                try
                {
                    Global.DisposeAppPool();
                }
                catch (Exception ex)
                {
                    Logger.LogCriticalException(ex);
                }

                HostingEnvironment.UnregisterObject(this);
            }
        }
    }
}
