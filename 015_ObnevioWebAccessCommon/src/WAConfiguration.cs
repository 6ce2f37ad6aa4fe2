using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using Obnevio.WebAccess.Common.Scanning;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The web app's settings, read from Config/WebAccessConfig.xml under the application folder:
    /// &lt;WebAccessConfiguration TempPath=… CachePath=… …&gt; with one element per group of
    /// settings (named after its class, e.g. &lt;MailSettings&gt;) and the offered repositories in
    /// &lt;Repositories&gt;. A missing group is added, empty, when first read; Save writes the file.
    /// </summary>
    public partial class WAConfiguration : IConfiguration
    {
        public const string SETTINGS_FILE = "WebAccessConfig.xml";

        private readonly string m_installPath;
        private readonly string m_path;
        private readonly XmlDocument m_doc = new XmlDocument();
        private DateTime m_readTime;

        public WAConfiguration()
            : this(HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory)
        {
        }

        public WAConfiguration(string installPath)
        {
            m_installPath = installPath;
            m_path = Path.Combine(installPath, "Config", SETTINGS_FILE);
            m_doc.XmlResolver = null;
            if (File.Exists(m_path))
            {
                m_readTime = File.GetLastWriteTimeUtc(m_path);
                m_doc.Load(m_path);
            }
            else
            {
                m_doc.LoadXml("<WebAccessConfiguration/>");
            }
        }

        private XPathNavigator Root
        {
            get
            {
                XPathNavigator root = m_doc.CreateNavigator();
                root.MoveToChild(XPathNodeType.Element);
                return root;
            }
        }

        /// <summary>The element of a group of settings, added when missing.</summary>
        private XPathNavigator Section(string name)
        {
            XPathNavigator node = Root;
            if (!node.MoveToChild(name, ""))
            {
                Root.AppendChildElement("", name, "", null);
                node = Root;
                node.MoveToChild(name, "");
            }
            return node;
        }

        private string RootAttribute(string name)
        {
            return Root.GetAttribute(name, "");
        }

        private void SetRootAttribute(string name, string value)
        {
            XPathNavigator root = Root;
            XPathNavigator attribute = root.Clone();
            if (attribute.MoveToAttribute(name, ""))
            {
                attribute.SetValue(value);
            }
            else
            {
                root.CreateAttribute("", name, "", value);
            }
        }

        public override IEnumerable<IRepositoryConfiguration> GetRepositories()
        {
            List<IRepositoryConfiguration> repositories = new List<IRepositoryConfiguration>();
            XPathNodeIterator nodes = Section("Repositories").SelectChildren("Repository", "");
            while (nodes.MoveNext())
            {
                repositories.Add(new RepositoryConfiguration(nodes.Current.Clone()));
            }
            return repositories;
        }

        public override IRepositoryConfiguration AddConfiguration()
        {
            XPathNavigator repositories = Section("Repositories");
            repositories.AppendChildElement("", "Repository", "", null);
            XPathNavigator added = repositories.Clone();
            added.MoveToChild("Repository", "");
            while (added.MoveToNext("Repository", ""))
            {
            }
            return new RepositoryConfiguration(added);
        }

        /// <summary>True when the file changed on disk since it was read.</summary>
        public override bool FileUpdated()
        {
            return File.Exists(m_path) && File.GetLastWriteTimeUtc(m_path) != m_readTime;
        }

        public override void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            m_doc.Save(m_path);
            // its own save is no outside change to read again
            m_readTime = File.GetLastWriteTimeUtc(m_path);
        }

        public override ILoggingOptions LoggingOptions { get { return new LoggingOptions(Section("LoggingOptions")); } }
        public override MailSettings MailSettings { get { return new MailSettings(Section("MailSettings")); } }
        public override FileUploadSettings FileUploadSettings { get { return new FileUploadSettings(Section("FileUploadSettings")); } }
        public override LIGSIntegrationSettings LIGSIntegrationSettings { get { return new LIGSIntegrationSettings(Section("LIGSIntegrationSettings")); } }
        public override WebAdminIntegrationSettings WebAdminIntegrationSettings { get { return new WebAdminIntegrationSettings(Section("WebAdminIntegrationSettings")); } }
        public override ImageCacheSettings ImageCacheSettings { get { return new ImageCacheSettings(Section("ImageCacheSettings")); } }
        public override WatermarkSettings WatermarkSettings { get { return new WatermarkSettings(Section("WatermarkSettings")); } }
        public override DistributedProcessingSettings DistributedProcessingSettings { get { return new DistributedProcessingSettings(Section("DistributedProcessingSettings")); } }
        public override AuthenticationSettings AuthenticationSettings { get { return new AuthenticationSettings(Section("AuthenticationSettings")); } }
        public override SecuritySettings SecuritySettings { get { return new SecuritySettings(Section("SecuritySettings")); } }
        public override DocViewerSettings DocViewerSettings { get { return new DocViewerSettings(Section("DocViewerSettings")); } }
        public override ExportSettings ExportSettings { get { return new ExportSettings(Section("ExportSettings")); } }
        public override ImageSizeSettings ImageSizeSettings { get { return new ImageSizeSettings(Section("ImageSizeSettings")); } }
        public override FastMetadataSettings FastMetadataSettings { get { return new FastMetadataSettings(Section("FastMetadataSettings")); } }
        public override DocViewerRefreshSettings DocViewerRefreshSettings { get { return new DocViewerRefreshSettings(Section("DocViewerRefreshSettings")); } }
        public override FolderBrowserRefreshSettings FolderBrowserRefreshSettings { get { return new FolderBrowserRefreshSettings(Section("FolderBrowserRefreshSettings")); } }
        public override DocuSignSettings DocuSignSettings { get { return new DocuSignSettings(Section("DocuSignSettings")); } }
        public override DocuSignConversionSettings DocuSignConversionSettings { get { return new DocuSignConversionSettings(Section("DocuSignConversionSettings")); } }
        public override ScanningSettings ScanningSettings { get { return new ScanningSettings(Section("ScanningSettings")); } }
        public IDistributedComputingClusterSettings DistributedComputingClusterSettings { get { return new DistributedComputingClusterSettings(Section("DistributedComputingClusterSettings")); } }

        public override string CachePath { get { return RootAttribute("CachePath"); } }
        public override string TempPath { get { return RootAttribute("TempPath"); } }
        public override string InstallPath { get { return m_installPath; } }

        public override CookieAuthenticationMode CookieAuthenticationMode
        {
            get
            {
                CookieAuthenticationMode mode;
                return Enum.TryParse(RootAttribute("CookieAuthenticationMode"), true, out mode) ? mode : default(CookieAuthenticationMode);
            }
            set { SetRootAttribute("CookieAuthenticationMode", value.ToString()); }
        }

        public override bool ShowWindowsAuthenticationOption
        {
            get { return StringUtil.IsYesTrueOrOne(RootAttribute("ShowWindowsAuthenticationOption")); }
            set { SetRootAttribute("ShowWindowsAuthenticationOption", value ? "true" : "false"); }
        }

        /// <summary>
        /// The languages installed with the web app: language tag to its display name (URL
        /// encoded), from &lt;InstalledLanguages&gt;&lt;Language Id="en" Name="English"/&gt;…; English when none are named.
        /// </summary>
        public override Dictionary<string, string> InstalledLanguages
        {
            get
            {
                Dictionary<string, string> languages = new Dictionary<string, string>();
                XPathNodeIterator nodes = Section("InstalledLanguages").SelectChildren("Language", "");
                while (nodes.MoveNext())
                {
                    languages[nodes.Current.GetAttribute("Id", "")] = nodes.Current.GetAttribute("Name", "");
                }
                if (languages.Count == 0)
                {
                    languages["en"] = "English";
                }
                return languages;
            }
        }

        public override bool UseLocalHelp { get { return StringUtil.IsYesTrueOrOne(RootAttribute("UseLocalHelp")); } }
        public override bool ValidateReferrer { get { return StringUtil.IsYesTrueOrOne(RootAttribute("ValidateReferrer")); } }
        public override bool CheckRequestVerificationToken { get { return StringUtil.GetBooleanValue(RootAttribute("CheckRequestVerificationToken"), true); } }
        public override bool ForceTileNoCacheHeader { get { return StringUtil.IsYesTrueOrOne(RootAttribute("ForceTileNoCacheHeader")); } }
        public override bool EnableViewStateKey { get { return StringUtil.IsYesTrueOrOne(RootAttribute("EnableViewStateKey")); } }

        /// <summary>
        /// The help page at relativePath under the local help folder (string localPathID, below
        /// pathToRoot) or under the online help address (string onlinePathID).
        /// </summary>
        public override string GetHelpUrl(string relativePath, string localPathID, string onlinePathID, string pathToRoot)
        {
            if (UseLocalHelp)
            {
                return (pathToRoot ?? "") + StringTable.GetString(localPathID) + relativePath;
            }
            return StringTable.GetString(onlinePathID) + relativePath;
        }

        public LicenseManagerSettings LicenseManagerSettings { get { return new LicenseManagerSettings(Section("LicenseManagerSettings")); } }

        public IBPMServerSettings BPMServerSettings { get { return new BPMServerSettings(Section("BPMServerSettings")); } }

        public SocialBPMSettings SocialBPMSettings { get { return new SocialBPMSettings(Section("SocialBPMSettings")); } }

        /// <summary>The repositories registered with the discussions service: &lt;SocialBPMSettings&gt;&lt;SocialBPMID RepositoryName="…" ID="…" ApiKey="…"/&gt;.</summary>
        public IEnumerable<ISocialBPMID> GetSocialBPMIDs()
        {
            var ids = new List<ISocialBPMID>();
            XPathNodeIterator nodes = Section("SocialBPMSettings").Select("SocialBPMID");
            while (nodes.MoveNext())
            {
                ids.Add(new SocialBPMID
                {
                    RepositoryName = nodes.Current.GetAttribute("RepositoryName", ""),
                    ID = nodes.Current.GetAttribute("ID", ""),
                    ApiKey = nodes.Current.GetAttribute("ApiKey", ""),
                });
            }
            return ids;
        }

        /// <summary>The discussions service registration of a repository (case ignored); null when it has none.</summary>
        public ISocialBPMID GetSocialBPMIDByName(string repositoryName)
        {
            foreach (ISocialBPMID id in GetSocialBPMIDs())
            {
                if (string.Equals(id.RepositoryName, repositoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return id;
                }
            }
            return null;
        }

        public override IWXSettings WXSettings { get { return new WXSettings(Section("WXSettings")); } }
        public override IHttpsSettings HttpsSettings { get { return new HttpsSettings(Section("HttpsSettings")); } }
        public override IMetisSettings MetisSettings { get { return new MetisSettings(Section("MetisSettings")); } }
        public override string WABaseUrl { get { return RootAttribute("WABaseUrl"); } }

        public IOfficeWebAppsSettings OfficeWebAppsSettings { get { return new OfficeWebAppsSettings(Section("OfficeWebAppsSettings")); } }
        public ILfWopiServerSettings LfWopiServerSettings { get { return new LfWopiServerSettings(Section("LfWopiServerSettings")); } }
    }
}
