/*
 * Flattens a WAConfiguration into one serializable object of plain properties.
 * GetConfigObj(config) fills a few top-level values in the object initializer, then walks the
 * nested settings sections one by one, copying a section's values only when that section is
 * non-null; a missing section leaves its properties at their type defaults, such as false, 0 or
 * null. Several password and secret fields receive only string.Empty or DummyString, never the
 * configured secret. The repository and SocialBPM ID lists are attached last as deferred LINQ
 * projections, and the parameterless overload loads the configuration through WAConfigHelper and
 * delegates to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using static Obnevio.WebAccess.Common.Logger;

namespace Contracts.WebAccess
{
    [Serializable]
    public class WAConfigObj
    {
        /// <summary>
        /// GetConfigObj writes this constant into secret fields when the source secret is
        /// non-empty, and into DSPassword whenever DocuSignSettings exists; the real secret is
        /// never copied, so such a field only signals whether a value is configured. Changing the
        /// constant changes the value those fields carry.
        /// </summary>
        public const string DummyString = "YTAH5JAV8SE0RQGS0WYE2QWEI5DO87N6HQ65WMOB3E9GPE1920QKLZJIZCKUDI62";

        /// <summary>
        /// Reads config with no null check, so a null argument throws NullReferenceException at the
        /// first member access in the initializer. HiddenFeatures is not taken from config but
        /// fetched from HiddenFeatures.GetHiddenFeatures() at build time, and only code in this
        /// class can set it because its setter is private.
        /// </summary>
        public static WAConfigObj GetConfigObj(WAConfiguration config)
        {
            WAConfigObj waConfigObj = new WAConfigObj()
            {
                CachePath = config.CachePath,
                TempPath = config.TempPath,
                InstallPath = config.InstallPath,
                ShowWindowsAuthenticationOption = config.ShowWindowsAuthenticationOption,
                InstalledLanguages = config.InstalledLanguages,
                ValidateReferrer = config.ValidateReferrer,
                HiddenFeatures = HiddenFeatures.GetHiddenFeatures()
            };

            // WABaseUrl is a top-level value of config; WADefaultBaseUrl is a separate property
            // filled from SocialBPMSettings further down.
            waConfigObj.WABaseUrl = config.WABaseUrl;

            // When LoggingOptions is null, LogLevel stays at default(LogLevel), the trace and
            // event-log paths stay null and both tracing flags stay false.
            if (config.LoggingOptions != null)
            {
                waConfigObj.LogLevel = config.LoggingOptions.EventLogLevel;
                waConfigObj.EventLogDirectory = config.LoggingOptions.EventLogDirectory;
                waConfigObj.RepositoryAccessTracePath = config.LoggingOptions.RepositoryAccessTracePath;
                waConfigObj.RepositoryAccessTracingEnabled = config.LoggingOptions.RepositoryAccessTracingEnabled;
                waConfigObj.WATracePath = config.LoggingOptions.WATracePath;
                waConfigObj.WATracingEnabled = config.LoggingOptions.WATracingEnabled;
            }

            // Without ExternalLinks, MobileEnabled and AuditEnabled stay false and both server
            // strings stay null.
            if (config.ExternalLinks != null)
            {
                waConfigObj.MobileEnabled = config.ExternalLinks.MobileEnabled;
                waConfigObj.MobileServer = config.ExternalLinks.MobileServer;
                waConfigObj.AuditEnabled = config.ExternalLinks.AuditEnabled;
                waConfigObj.AuditTrailServer = config.ExternalLinks.AuditTrailServer;
            }
            // SMTPHost and SMTPPort are assigned directly through their private setters, bypassing
            // the parsing in SMTPHostLocation, so Host and Port arrive exactly as stored in
            // MailSettings; Timeout below also comes from MailSettings.
            if (config.MailSettings != null)
            {
                waConfigObj.SMTPHost = config.MailSettings.Host;
                waConfigObj.SMTPPort = config.MailSettings.Port;
                waConfigObj.SMTPUseSSL = config.MailSettings.UseSSL;
                waConfigObj.Timeout = config.MailSettings.Timeout;
                waConfigObj.SMTPUser = config.MailSettings.User;
                // password is never initialize for the config obj to be sent to client
                // only set the obj to be a dummy string representing whether or not it exist
                waConfigObj.SMTPPassword = String.IsNullOrEmpty(config.MailSettings.Password) ? string.Empty : WAConfigObj.DummyString;
                waConfigObj.EWSUrl = config.MailSettings.EWSUrl;
                waConfigObj.EWSUser = config.MailSettings.EWSUser;
                // EWSPassword is reduced the same way as SMTPPassword: only null or "" give
                // string.Empty, so a whitespace-only password such as "   " still yields
                // DummyString.
                waConfigObj.EWSPassword = String.IsNullOrEmpty(config.MailSettings.EWSPassword) ? string.Empty : WAConfigObj.DummyString;
                // Verified is a string setting turned into a bool by StringUtil.IsYesTrueOrOne,
                // whereas PasswordRequired below is copied as the raw string.
                waConfigObj.IsSMTPVerified = StringUtil.IsYesTrueOrOne(config.MailSettings.Verified);
                waConfigObj.ReplyEmail = config.MailSettings.ReplyEmail;
                waConfigObj.ReplyDisplayName = config.MailSettings.ReplyDisplayName;
                waConfigObj.PasswordRequired = config.MailSettings.PasswordRequired;
            }
            if (config.FileUploadSettings != null)
            {
                waConfigObj.SaveDirectory = config.FileUploadSettings.SaveDirectory;
                // IsDefault() is evaluated once here and its bool result copied, so later changes
                // to the upload settings are not reflected in this object.
                waConfigObj.IsDefault = config.FileUploadSettings.IsDefault();
                waConfigObj.CleanupTimerPeriod = config.FileUploadSettings.CleanupTimerPeriod;
                waConfigObj.UploadTimeout = config.FileUploadSettings.UploadTimeout;
                waConfigObj.RefreshPeriod = config.FileUploadSettings.RefreshPeriod;
            }
            if (config.ImageCacheSettings != null)
            {
                waConfigObj.ImageExpiration = config.ImageCacheSettings.ImageExpiration;
                waConfigObj.MaxCacheSize = config.ImageCacheSettings.MaxCacheSize;
                waConfigObj.UserCacheLimit = config.ImageCacheSettings.UserCacheLimit;
            }
            if (config.WebAdminIntegrationSettings != null)
            {
                waConfigObj.WACUrl = config.WebAdminIntegrationSettings.Url;
                waConfigObj.WACEnabled = config.WebAdminIntegrationSettings.Enabled;
            }
            if (config.AuthenticationSettings != null)
            {
                waConfigObj.CookieAuthenticationMode = config.AuthenticationSettings.CookieAuthenticationMode;
                waConfigObj.ShowWinAuthBox = config.AuthenticationSettings.ShowWinAuthBox;
            }
            if (config.SecuritySettings != null)
            {
                waConfigObj.AllowRemoteAccess = config.SecuritySettings.AllowRemoteAccess;
                waConfigObj.UseRepositoryIdleDisconnect = config.SecuritySettings.UseRepositoryIdleDisconnect;
                waConfigObj.ShowRepositoryPicker = config.SecuritySettings.ShowRepositoryPicker;
            }
            if (config.DocViewerSettings != null)
            {
                waConfigObj.Force8BitTiles = config.DocViewerSettings.Force8BitTiles;
            }
            if (config.ImageSizeSettings != null)
            {
                waConfigObj.SizeThreshold = config.ImageSizeSettings.SizeThreshold;
            }
            if (config.WXSettings != null)
            {
                waConfigObj.WXEnabled = config.WXSettings.Enabled;
                waConfigObj.WXBaseUrl = config.WXSettings.BaseUrl;
                waConfigObj.WXTimeoutMinutes = config.WXSettings.TimeoutMinutes;
                // password is never initialize for the config obj to be sent to client
                // only set the obj to be a dummy string representing whether or not it exist
                waConfigObj.WXProtectedSharedSecret = String.IsNullOrEmpty(config.WXSettings.ProtectedSharedSecret) ? string.Empty : WAConfigObj.DummyString;
                waConfigObj.WXLoadTestEnabled = config.WXSettings.LoadTestEnabled;
            }
            if (config.DistributedComputingClusterSettings != null)
            {
                waConfigObj.DCCEnabled = config.DistributedComputingClusterSettings.Enabled;
                waConfigObj.DCCSchedulerName = config.DistributedComputingClusterSettings.SchedulerName;
                // DCCSchedulerPort is read from PortNumber; without this section it stays 0.
                waConfigObj.DCCSchedulerPort = config.DistributedComputingClusterSettings.PortNumber;
                waConfigObj.DCCStatusTimeoutInMinutes = config.DistributedComputingClusterSettings.StatusTimeoutInMinutes;
            }
            if (config.SocialBPMSettings != null)
            {
                waConfigObj.SocialBPMEnabled = config.SocialBPMSettings.Enabled;
                waConfigObj.SocialBPMBaseUrl = config.SocialBPMSettings.BaseUrl;
                // WADefaultBaseUrl comes from SocialBPMSettings, so it stays null when that
                // section is missing even if WABaseUrl is set.
                waConfigObj.WADefaultBaseUrl = config.SocialBPMSettings.WADefaultBaseUrl;
            }
            if (config.BPMServerSettings != null)
            {
                waConfigObj.BPMServerEnabled = config.BPMServerSettings.Enabled;
                waConfigObj.BPMServerUrl = config.BPMServerSettings.Url;
            }
            if (config.FastMetadataSettings != null)
            {
                waConfigObj.FastMetadataThreshold = config.FastMetadataSettings.FastMetadataThreshold;
                waConfigObj.FastMetadataEnabled = config.FastMetadataSettings.Enabled;
            }
            if (config.DocViewerRefreshSettings != null)
            {
                waConfigObj.DVRPollingInterval = config.DocViewerRefreshSettings.PollingInterval;
                waConfigObj.DVRMode = config.DocViewerRefreshSettings.Mode; 
                waConfigObj.DVREnabled = config.DocViewerRefreshSettings.Enabled;
            }
            if (config.FolderBrowserRefreshSettings != null)
            {
                waConfigObj.FBRPollingInterval = config.FolderBrowserRefreshSettings.PollingInterval;
                waConfigObj.FBRMode = config.FolderBrowserRefreshSettings.Mode; 
                waConfigObj.FBREnabled = config.FolderBrowserRefreshSettings.Enabled;
            }
            if (config.ScanningSettings != null)
            {
                waConfigObj.RsaLogin = config.ScanningSettings.RsaLogin;
                waConfigObj.PerformanceEnabled = config.ScanningSettings.PerformanceEnabled;
                waConfigObj.UseFlatFilePerformanceTrace = config.ScanningSettings.UseFlatFilePerformanceTrace;
                waConfigObj.PerformanceFlatFilePath = config.ScanningSettings.PerformanceFlatFilePath;
                waConfigObj.FlatFileFlushTimer = config.ScanningSettings.FlatFileFlushTimer;
            }
            if (config.LFDSSettings != null)
            {
                waConfigObj.LFDSEnabled = config.LFDSSettings.Enabled;
                waConfigObj.LFDSIssuerUrl = config.LFDSSettings.IssuerUrl;
                waConfigObj.LFDSRequireSSL = config.LFDSSettings.RequireSSL;
                waConfigObj.LFDSUseSSO = config.LFDSSettings.UseSSO;
                // LFDSExtraEndpoint comes from WAConfigHelper.getLFDSExtraEndpoint() rather than
                // from LFDSSettings, but it is only fetched when LFDSSettings exists; otherwise it
                // stays false.
                waConfigObj.LFDSExtraEndpoint = Obnevio.WebAccess.Common.WAConfigHelper.getLFDSExtraEndpoint();
            }
            if (config.DocuSignSettings != null)
            {
                waConfigObj.DocusignEnabled = config.DocuSignSettings.DocusignEnabled;
                waConfigObj.DSAPIUrl = config.DocuSignSettings.APIUrl;
                waConfigObj.DSUseCustomAPIUrl = config.DocuSignSettings.UseCustomAPIUrl;
                // The two encrypted flags are string settings converted with
                // StringUtil.IsYesTrueOrOne, matching how Verified is handled above.
                waConfigObj.DSAPIAccountIdEncrypted = StringUtil.IsYesTrueOrOne(config.DocuSignSettings.APIAccountIdEncrypted);
                waConfigObj.DSAPIUserEmail = config.DocuSignSettings.APIUserEmail;
                waConfigObj.DSPasswordEncrypted = StringUtil.IsYesTrueOrOne(config.DocuSignSettings.PasswordEncrypted);
                waConfigObj.DSIntegratorsKey = config.DocuSignSettings.IntegratorsKey;
                // DSAPIAccountId is fetched through WAConfigHelper.getDSAPIAccountID() instead of
                // being read from DocuSignSettings.
                waConfigObj.DSAPIAccountId = Obnevio.WebAccess.Common.WAConfigHelper.getDSAPIAccountID();
                // Unlike the other secrets, DSPassword is set to DummyString without checking the
                // source password, whenever DocuSignSettings is non-null, whether or not a
                // password is stored.
                waConfigObj.DSPassword = WAConfigObj.DummyString;
            }
            if (config.CloudImportServicesSettings != null)
            {
                waConfigObj.CSIUrl = config.CloudImportServicesSettings.Url;
                waConfigObj.CSIInstallPath = config.CloudImportServicesSettings.InstallPath;
                waConfigObj.OneDriveEnabled = config.CloudImportServicesSettings.OneDriveEnabled;
                waConfigObj.OneDriveClientID = config.CloudImportServicesSettings.OneDriveClientID;
                waConfigObj.OneDriveAppKey = config.CloudImportServicesSettings.OneDriveAppKey;
                waConfigObj.OneDriveRedirectURI = config.CloudImportServicesSettings.OneDriveRedirectURI;
                waConfigObj.GoogleDriveEnabled = config.CloudImportServicesSettings.GoogleDriveEnabled;
                waConfigObj.GoogleDriveClientID = config.CloudImportServicesSettings.GoogleDriveClientID;
                // The client IDs and app keys in this section are copied unchanged, not reduced to
                // DummyString.
                waConfigObj.GoogleDriveAppKey = config.CloudImportServicesSettings.GoogleDriveAppKey;              
            }
            if (config.HttpsSettings != null)
            {
                waConfigObj.HttpsRedirect = config.HttpsSettings.Redirect;
            }
            if (config.OfficeWebAppsSettings != null)
            {
                waConfigObj.OwaEnabled = config.OfficeWebAppsSettings.Enabled;
                waConfigObj.OwaUseInternal = config.OfficeWebAppsSettings.UseInternal;
                waConfigObj.OfficeUrl = config.OfficeWebAppsSettings.BaseUrl;
                waConfigObj.OwaRequireBusinessUser = config.OfficeWebAppsSettings.RequireBusinessUser;
            }
            if (config.FileShareSettings != null)
            {
                waConfigObj.FileShareEnabled = config.FileShareSettings.Enabled;
                waConfigObj.FileShareApiKey = config.FileShareSettings.FileShareApiKey;
                waConfigObj.FileShareRegion = config.FileShareSettings.FileShareRegion;
            }
            if (config.LfWopiServerSettings != null)
            {
                waConfigObj.LfWopiEnabled = config.LfWopiServerSettings.Enabled;
                waConfigObj.LfWopiUrl = config.LfWopiServerSettings.BaseUrl;
            }
            if (config.OfficeAddinsSettings != null)
            {
                waConfigObj.OfficeAddinsEnabled = config.OfficeAddinsSettings.Enabled;
                waConfigObj.OfficeAddinsUrl = config.OfficeAddinsSettings.BaseUrl;
            }
            if (config.MapSettings != null)
            {
                waConfigObj.MapsEnabled = config.MapSettings.MapsEnabled;
                waConfigObj.EnabledMapService = config.MapSettings.EnabledMapService;
                waConfigObj.ExternalMapService = config.MapSettings.ExternalMapService;
                waConfigObj.GoogleMapsJavaScriptApiKey = config.MapSettings.GoogleMapsJavaScriptApiKey;
                waConfigObj.GoogleMapsGeocodingApiKey = config.MapSettings.GoogleMapsGeocodingApiKey;
                waConfigObj.BingMapsApiKey = config.MapSettings.BingMapsApiKey;
                waConfigObj.EsriPortalUrl = config.MapSettings.EsriPortalUrl;
                waConfigObj.EsriGeocodingClientID = config.MapSettings.EsriGeocodingClientID;
                // Only the Esri client secret gets the empty-or-DummyString treatment here; the
                // map API keys and the Esri client ID above are copied as they are.
                waConfigObj.EsriGeocodingClientSecret = String.IsNullOrEmpty(config.MapSettings.EsriGeocodingClientSecret) ? string.Empty : WAConfigObj.DummyString;
            }

            // Select is deferred: GetRepositories() runs now, but RepoConfigObj.GetRepoConfig runs
            // for each repository every time RepoList is enumerated. A null result from
            // GetRepositories() makes Select throw ArgumentNullException here.
            waConfigObj.RepoList = config.GetRepositories().Select(repo => RepoConfigObj.GetRepoConfig(repo));
            // SocialBPMIDList is deferred the same way, mapping each ID through
            // SocialBPMIDObj.GetSocialBPMID on enumeration.
            waConfigObj.SocialBPMIDList = config.GetSocialBPMIDs().Select(id => SocialBPMIDObj.GetSocialBPMID(id));

            return waConfigObj;
        }

        /// <summary>
        /// Loads the configuration with WAConfigHelper.GetConfiguration() and passes it to the
        /// overload above, so each call builds a separate object.
        /// </summary>
        public static WAConfigObj GetConfigObj()
        {
            return GetConfigObj(WAConfigHelper.GetConfiguration());
        }

        public string CachePath { get; set; }
        public string TempPath { get; set; }
        public string InstallPath { get; set; }
        public bool ShowWindowsAuthenticationOption { get; set; }
        /// <summary>
        /// The private setter means only code in this class assigns HiddenFeatures; GetConfigObj
        /// sets it in its object initializer.
        /// </summary>
        public HiddenFeatures HiddenFeatures { get; private set; }
        public Dictionary<string, string> InstalledLanguages { get; set; }
        public bool ValidateReferrer { get; set; }
        /// <summary>
        /// When built by GetConfigObj this holds a deferred query, not a materialized list, so
        /// enumerating it repeats the projection.
        /// </summary>
        public IEnumerable<RepoConfigObj> RepoList { get; set; }
        public IEnumerable<SocialBPMIDObj> SocialBPMIDList { get; set; }
        public LogLevel LogLevel { get; set; }
        public string EventLogDirectory { get; set; }
        public string RepositoryAccessTracePath { get; set; }
        public bool RepositoryAccessTracingEnabled { get; set; }
        public string WATracePath { get; set; }
        public bool WATracingEnabled { get; set; }
        public bool MobileEnabled { get; set; }
        public string MobileServer { get; set; }
        public bool AuditEnabled { get; set; }
        public string AuditTrailServer { get; set; }
        /// <summary>
        /// Private setters: outside this class the host and port change only through
        /// SMTPHostLocation.
        /// </summary>
        public string SMTPHost { get; private set; }
        public int SMTPPort { get; private set; }
        /// <summary>
        /// Getter joins host and port, leaving out the port when it is 0: host "mailhost" with port
        /// 587 gives "mailhost:587", with port 0 just "mailhost", and a null host with port 25
        /// gives ":25". The setter parses the same form back; a null or empty value is ignored and
        /// leaves both properties unchanged.
        /// </summary>
        public string SMTPHostLocation
        {
            get
            {
                return this.SMTPHost + (this.SMTPPort == 0 ? "" : ":" + this.SMTPPort);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // The value is trimmed and split on ':' with empty parts dropped: "
                    // mailhost:25 " gives ["mailhost","25"], and "::25" gives ["25"], making "25"
                    // the host and leaving port 0. A value that is only whitespace or colons
                    // leaves no parts, so hostAddress[0] throws IndexOutOfRangeException. Parts
                    // after the second are ignored.
                    string[] hostAddress = value.Trim().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    this.SMTPHost = hostAddress[0];
                    int port = 0;
                    if (hostAddress.Length > 1)
                        int.TryParse(hostAddress[1], out port);
                    // Port is overwritten even without a port part, so setting "mailhost" after
                    // "mailhost:25" clears the port back to 0.
                    this.SMTPPort = port;
                }
            }
        }
        public bool SMTPUseSSL { get; set; }
        /// <summary>
        /// Filled from MailSettings.Timeout by GetConfigObj; no other section sets it.
        /// </summary>
        public int Timeout { get; set; }
        public string SMTPUser { get; set; }
        /// <summary>
        /// After GetConfigObj this holds string.Empty or DummyString, never the configured
        /// password.
        /// </summary>
        public string SMTPPassword { get; set; }

        public string EWSUrl { get; set; }

        public string EWSUser { get; set; }

        /// <summary>
        /// Same rule as SMTPPassword: string.Empty or DummyString after GetConfigObj.
        /// </summary>
        public string EWSPassword { get; set; }

        public bool IsSMTPVerified { get; set; }
        public string ReplyEmail { get; set; }
        public string ReplyDisplayName { get; set; }
        /// <summary>
        /// Kept as the raw string from MailSettings, unlike IsSMTPVerified, which is converted to
        /// bool.
        /// </summary>
        public string PasswordRequired { get; set; }
        public string SaveDirectory { get; set; }
        /// <summary>
        /// Result of FileUploadSettings.IsDefault() at build time; false when that section is
        /// missing.
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// These TimeSpan values are copied from FileUploadSettings and stay TimeSpan.Zero when it
        /// is missing.
        /// </summary>
        public TimeSpan CleanupTimerPeriod { get; set; }
        public TimeSpan UploadTimeout { get; set; }
        public TimeSpan RefreshPeriod { get; set; }
        public TimeSpan ImageExpiration { get; set; }
        /// <summary>
        /// MaxCacheSize is a long and UserCacheLimit an int, both from ImageCacheSettings; this
        /// class does not fix their units.
        /// </summary>
        public long MaxCacheSize { get; set; }
        public int UserCacheLimit { get; set; }
        public string WatermarkText { get; set; }
        public bool EnabledInDocView { get; set; }
        public string WACUrl { get; set; }
        public bool WACEnabled { get; set; }
        /// <summary>
        /// Copied from AuthenticationSettings together with ShowWinAuthBox; both keep their type
        /// defaults when that section is missing.
        /// </summary>
        public CookieAuthenticationMode CookieAuthenticationMode { get; set; }
        public bool ShowWinAuthBox { get; set; }
        public bool AllowRemoteAccess { get; set; }
        public bool UseRepositoryIdleDisconnect { get; set; }
        public bool ShowRepositoryPicker { get; set; }
        public bool Force8BitTiles { get; set; }
        public double SizeThreshold { get; set; }
        public bool WXEnabled { get; set; }
        public string WXBaseUrl { get; set; }
        public int WXTimeoutMinutes { get; set; }
        /// <summary>
        /// Holds string.Empty or DummyString after GetConfigObj, never the stored shared secret.
        /// </summary>
        public string WXProtectedSharedSecret { get; set; }
        public bool WXLoadTestEnabled { get; set; }
        public bool DCCEnabled { get; set; }
        public string DCCSchedulerName { get; set; }
        public int DCCSchedulerPort { get; set; }
        public int DCCStatusTimeoutInMinutes { get; set; }
        public bool SocialBPMEnabled { get; set; }
        public string SocialBPMBaseUrl { get; set; }
        public string WABaseUrl { get; set; }
        public string WADefaultBaseUrl { get; set; }
        public bool BPMServerEnabled { get; set; }
        public string BPMServerUrl { get; set; }
        public bool LFDSEnabled { get; set; }
        public string LFDSIssuerUrl { get; set; }
        public bool LFDSRequireSSL { get; set; }
        public bool LFDSUseSSO { get; set; }
        public bool LFDSExtraEndpoint { get; set; }
        public int FastMetadataThreshold { get; set; }
        public bool FastMetadataEnabled { get; set; }
        public int DVRPollingInterval { get; set; }
        /// <summary>
        /// DVRMode and FBRMode are strings copied as stored; their polling intervals are plain ints
        /// whose unit this class does not fix.
        /// </summary>
        public string DVRMode { get; set; }
        public bool DVREnabled { get; set; }
        public int FBRPollingInterval { get; set; }
        public string FBRMode { get; set; }
        public bool FBREnabled { get; set; }
        public bool RsaLogin { get; set; }
        public bool PerformanceEnabled { get; set; }
        public bool UseFlatFilePerformanceTrace { get; set; }
        public string PerformanceFlatFilePath { get; set; }
        public int FlatFileFlushTimer { get; set; }
        public bool DocusignEnabled { get; set; }
        public string DSAPIUrl { get; set; }
        public bool DSUseCustomAPIUrl { get; set; }
        public string DSAPIAccountId { get; set; }
        public bool DSAPIAccountIdEncrypted { get; set; }
        public string DSAPIUserEmail { get; set; }
        /// <summary>
        /// Set to DummyString whenever DocuSignSettings is present; otherwise null, since no other
        /// code here assigns it.
        /// </summary>
        public string DSPassword { get; set; }
        public bool DSPasswordEncrypted { get; set; }
        public string DSIntegratorsKey { get; set; }
        public string CSIUrl { get; set; }
        /// <summary>
        /// The internal setter lets code in the same assembly change CSIInstallPath, while other
        /// assemblies can only read it.
        /// </summary>
        public string CSIInstallPath { get; internal set; }
        public bool OneDriveEnabled { get; set; }
        public string OneDriveClientID { get; set; }
        public string OneDriveAppKey { get; set; }
        public string OneDriveRedirectURI { get; set; }
        public bool GoogleDriveEnabled { get; set; }
        public string GoogleDriveClientID { get; set; }
        public string GoogleDriveAppKey { get; set; }
        public bool HttpsRedirect { get; set; }
        public bool OwaEnabled { get; set; }
        public bool OwaUseInternal { get; set; }
        public string OfficeUrl { get; set; }
        public bool OwaRequireBusinessUser { get; set; }
        public bool FileShareEnabled { get; set; }
        public string FileShareApiKey { get; set; }
        public string FileShareRegion { get; set; }
        public bool LfWopiEnabled { get; set; }
        public string LfWopiUrl { get; set; }
        public bool OfficeAddinsEnabled { get; set; }
        public string OfficeAddinsUrl { get; set; }
        public bool MapsEnabled { get; set; }
        public string EnabledMapService { get; set; }
        public string ExternalMapService { get; set; }
        public string GoogleMapsJavaScriptApiKey { get; set; }
        public string GoogleMapsGeocodingApiKey { get; set; }
        public string BingMapsApiKey { get; set; }
        public string EsriPortalUrl { get; set; }
        public int EsriTokenExpirationMinutes { get; set; }
        public string EsriGeocodingClientID { get; set; }
        /// <summary>
        /// Holds string.Empty or DummyString after GetConfigObj; EsriGeocodingClientID beside it
        /// carries the real value.
        /// </summary>
        public string EsriGeocodingClientSecret { get; set; }
    }
}
