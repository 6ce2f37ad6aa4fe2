/*
 * Supplies the application configuration when the code is hosted as a web part, taking it from the
 * part itself rather than from settings. It exposes one repository configuration that wraps the
 * part and a fresh logging object, and returns null for the optional settings groups. It turns off
 * referrer, request-token and view-state-key checks as well as cookie authentication, and it
 * points help at online pages. FileUpdated returns false, so callers polling it see no
 * configuration change.
 */
using System;

namespace Obnevio.WebAccess.Common
{
    class WebPartConfiguration : IConfiguration
    {
        public WebPartConfiguration(EntryListingWebPart part)
        {
            m_part = part;
        }        

        private EntryListingWebPart m_part;
           
        public override System.Collections.Generic.IEnumerable<IRepositoryConfiguration> GetRepositories()
        {
            // Yields exactly one repository built from the part. Each enumeration creates a new
            // wrapper.
            yield return new WebPartRepConf(m_part);
        }

        public override ILoggingOptions LoggingOptions
        {
            get
            {
                // A new logging object is created on every read.
                return new WebPartLogging() as ILoggingOptions;
            }
        }
        /// <summary>
        /// Returns null for this group, as the getters below do for the other optional settings
        /// groups and the two paths.
        /// </summary>
        public override DocViewerSettings DocViewerSettings
        {
            get { return null; }
        }


        public override MailSettings MailSettings
        {
            get { return null; }
        }

        public override DocuSignSettings DocuSignSettings
        {
            get { return null; }
        }

        public override WebAdminIntegrationSettings WebAdminIntegrationSettings
        {
            get { return null; }
        }

        public override DocuSignConversionSettings DocuSignConversionSettings
        {
            get { return null; }
        }

        public override WatermarkSettings WatermarkSettings
        {
            get { return null; }
        }

        public override string CachePath
        {
            get { return null; }
        }

        public override string TempPath
        {
            get { return null; }
        }
        public override FileUploadSettings FileUploadSettings
        {
            get { return null; }
        }

        public override LIGSIntegrationSettings LIGSIntegrationSettings
        {
            get { return null; }
        }

        public override DistributedProcessingSettings DistributedProcessingSettings
        {
            get { return null; }
        }

        public override IRepositoryConfiguration AddConfiguration()
        { 
            // No configuration can be added; callers get null.
            return null;
        }

        public override Obnevio.WebAccess.Common.Scanning.ScanningSettings ScanningSettings
        {
            get { return null; }
        }

        public override bool FileUpdated()
        {
            return false;
        }

        public override string InstallPath
        {
            get { throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED")); }
        }

        public override SecuritySettings SecuritySettings
        {
            get
            {
                return null;
            }
        }

        public override ExportSettings ExportSettings
        {
            get { return null; }
        }

        public override ImageSizeSettings ImageSizeSettings
        {
            get { return null; }
        }

        public override FastMetadataSettings FastMetadataSettings
        {
            get { return null; }
        }

        public override DocViewerRefreshSettings DocViewerRefreshSettings
        {
            get { return null; }
        }

        public override FolderBrowserRefreshSettings FolderBrowserRefreshSettings
        {
            get { return null; }
        }
      
        /// <summary>
        /// Builds an online help address from a fixed base, the current UI culture tag, the
        /// string-table entry for onlinePathID, and relativePath. localPathID and pathToRoot are
        /// not used. For example, culture fr-FR, an entry value of wa/ and the path page.htm give
        /// the base plus fr-FR/wa/page.htm.
        /// </summary>
        public override string GetHelpUrl(string relativePath, string localPathID, string onlinePathID, string pathToRoot)
        {
            string helpLocation =
                    "http://www.help.example/support/webhelp/webaccess/8.1/" + System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag + "/" +
                    Obnevio.WebAccess.Resources.StringTable.GetString(onlinePathID);
                return helpLocation + relativePath;
        }

        public override CookieAuthenticationMode CookieAuthenticationMode
        {
            get
            {
                // Cookie authentication is turned off for this host.
                return CookieAuthenticationMode.Disabled;
            }
        }

        /// <summary>
        /// Help is online only, which matches GetHelpUrl ignoring its local path arguments.
        /// </summary>
        public override bool UseLocalHelp
        {
            get { return false; }
        }

        /// <summary>
        /// This flag and the next three turn off referrer validation, request verification tokens,
        /// the forced no-cache header for tiles, and the view-state key.
        /// </summary>
        public override bool ValidateReferrer
        {
            get { return false; }
        }

        public override bool CheckRequestVerificationToken
        {
            get { return false; }
        }

        public override bool ForceTileNoCacheHeader
        {
            get { return false; }
        }

        public override bool EnableViewStateKey
        {
            get { return false; }
        }
    }
}
