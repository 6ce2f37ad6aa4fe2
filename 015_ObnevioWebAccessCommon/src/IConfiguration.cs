using System;
using System.Collections.Generic;
using System.Xml.XPath;
using Obnevio.WebAccess.Common;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Web;
using System.Web.Configuration;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Base for the site configuration: repository list, settings sections and request-validation
    /// switches.
    /// </summary>
    public abstract class IConfiguration
    {
        public abstract IEnumerable<IRepositoryConfiguration> GetRepositories();
        /// <summary>
        /// Ensure that given repository name is in the repository list
        /// </summary>
        /// <param name="repoName"></param>
        public void ValidateRepository(string repoName)
        {
            //On Solaris, strings passed to Session property are enclosed by " ", this can cause string compare 
            //not match. This enclosing " " are only from Solaris, our websites we deploy won't have " " for such strings.
            if (!string.IsNullOrEmpty(repoName) && ((repoName.StartsWith("\"") && repoName.EndsWith("\"")) ||
                (repoName.StartsWith("'") && repoName.EndsWith("'"))))
            {
                repoName = repoName.TrimStart(new char[2] { '\'', '"' });
                repoName = repoName.TrimEnd(new char[2] { '\'', '"' });

            }
            foreach (IRepositoryConfiguration config in GetRepositories())
            {
                // Names match ignoring case. Reaching the end of the list throws, so returning
                // normally means the name is valid.
                if (config.RepositoryName.Equals(repoName,
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
            }
            throw new ArgumentException("Invalid repository name");
        }

        /// <summary>
        /// Looks up by name, ignoring case, in the current global configuration rather than this
        /// instance; config stays null when it returns false.
        /// </summary>
        public static bool TryRetrieveRepositoryConfiguration(string repository, out IRepositoryConfiguration config)
        {
            config = null;

            IConfiguration iConfiguration = Configuration.GetConfiguration();
            foreach (IRepositoryConfiguration repositoryConfig in iConfiguration.GetRepositories())
            {
                if (String.Compare(repositoryConfig.RepositoryName, repository, true) == 0)
                {
                    config = repositoryConfig;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Saves the configuration file onto disk.
        /// </summary>
        public virtual void Save()
        {
        }
        /// <summary>
        /// Removes all child nodes that are empty
        /// </summary>
        public virtual void TrimEmpty() { }

        #region general components
        public abstract ILoggingOptions LoggingOptions { get; }
        public abstract MailSettings MailSettings { get; }
        public abstract FileUploadSettings FileUploadSettings { get; }
        public abstract LIGSIntegrationSettings LIGSIntegrationSettings { get; }
        public abstract WebAdminIntegrationSettings WebAdminIntegrationSettings { get; }
        public abstract ImageCacheSettings ImageCacheSettings { get; }
        public abstract WatermarkSettings WatermarkSettings { get; }
        public abstract DistributedProcessingSettings DistributedProcessingSettings { get; }

        public abstract string CachePath { get; }
        public abstract string TempPath { get; }
        public abstract String InstallPath { get; }
        public abstract AuthenticationSettings AuthenticationSettings { get; }
        public abstract CookieAuthenticationMode CookieAuthenticationMode { get; set; }
        public abstract bool ShowWindowsAuthenticationOption { get; set; }
        public abstract SecuritySettings SecuritySettings { get; }
        public abstract DocViewerSettings DocViewerSettings { get; }
        /// <summary>
        /// Retrieves the export settings
        /// </summary>
        public abstract ExportSettings ExportSettings { get; }
        public abstract ImageSizeSettings ImageSizeSettings { get; }
        public abstract FastMetadataSettings FastMetadataSettings { get; }
        public abstract DocViewerRefreshSettings DocViewerRefreshSettings { get; }
        public abstract FolderBrowserRefreshSettings FolderBrowserRefreshSettings { get; }
        /// <summary>
        /// Returns the settings related to DocuSign.
        /// </summary>
        public abstract DocuSignSettings DocuSignSettings { get; }
        public abstract DocuSignConversionSettings DocuSignConversionSettings { get; }
        public abstract Dictionary<string, string> InstalledLanguages { get; }

        #endregion

        /// <summary>
        /// Adds a new configuration node to the Repositories option and return them
        /// without saving.
        /// </summary>
        /// <returns>IRepositoryConfiguration</returns>
        public abstract IRepositoryConfiguration AddConfiguration();


        // Did the configuration in memory updated since the last read from the configuration file
        public abstract bool FileUpdated();

        /// <summary>
        /// Returns the appropriate help link for a given page or overview topic.
        /// </summary>
        public abstract string GetHelpUrl(string relativePath, string localPathID, string onlinePathID, string pathToRoot);

        /// <summary>
        /// Indicates whether or not to open help links from within WebAccess
        /// instead of in a new page.
        /// </summary>
        public abstract bool UseLocalHelp { get; }

        public abstract bool ValidateReferrer { get; }
        public abstract bool CheckRequestVerificationToken { get; }
        public abstract bool ForceTileNoCacheHeader { get; }
        public abstract bool EnableViewStateKey { get; }
        public abstract Obnevio.WebAccess.Common.Scanning.ScanningSettings ScanningSettings { get; }

        // Groups of settings that not every configuration has: null where a configuration has none
        // (as for the web part's).
        public virtual ILFDSSettings LFDSSettings { get { return null; } }
        public virtual IWXSettings WXSettings { get { return null; } }
        public virtual IHttpsSettings HttpsSettings { get { return null; } }
        public virtual IMapIntegrationSettings MapSettings { get { return null; } }
        public virtual IMetisSettings MetisSettings { get { return null; } }

        /// <summary>The web app's own address as users reach it (for links and sign-in returns); empty when not set.</summary>
        public virtual string WABaseUrl { get { return ""; } }

        /// <summary>The configuration of the repository with that name among this configuration's repositories (ignoring case); false when there is none.</summary>
        public bool TryGetConfiguration(string repository, out IRepositoryConfiguration config)
        {
            config = null;
            foreach (IRepositoryConfiguration repositoryConfig in GetRepositories())
            {
                if (String.Compare(repositoryConfig.RepositoryName, repository, true) == 0)
                {
                    config = repositoryConfig;
                    return true;
                }
            }
            return false;
        }

        /// <summary>The addresses of the related applications (mobile, audit trail, analytics, account services); null when not kept.</summary>
        public virtual IExternalLinks ExternalLinks { get { return null; } }
    }
}
