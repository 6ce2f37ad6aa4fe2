using LMS = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents the notification configuration about whether the admin want to be notified by email.
    /// </summary>
    public class MailNotificationConfiguration
    {
        // Member vairbles
        private LMS.MailNotificationConfiguration m_Config;

        // Constructors
        /// <summary>
        /// Create a new instance of LicenseManager.LMO.MailNotificationConfiguration.
        /// </summary>
        public MailNotificationConfiguration() 
        {
            // Starts with empty settings; both IDs stay null until set.
            m_Config = new LMS.MailNotificationConfiguration();
        }

        /// <summary>
        /// Shares the given service object, so setters here change it directly.
        /// </summary>
        internal MailNotificationConfiguration(LMS.MailNotificationConfiguration config)
        {
            m_Config = config;
        }

        // Member properties
        /// <summary>
        /// A numeric database ID of the Mail Server configuration used to send out notifications.
        /// </summary>
        public int? MailServerID
        {
            get { return this.m_Config.MailServerID; }
            set { this.m_Config.MailServerID = value; }
        }

        /// <summary>
        /// The SMTP Server used to send emailed notifications.
        /// </summary>
        public string ServerName
        {
            get { return this.m_Config.ServerName; }
            set { this.m_Config.ServerName = value; }
        }

        /// <summary>
        /// A numeric database ID of the template used to generate the notification.
        /// </summary>
        public int? TemplateID
        {
            get { return this.m_Config.TemplateID; }
            set { this.m_Config.TemplateID = value; }
        }

        /// <summary>
        /// The name of the template used to generate the notification.
        /// </summary>
        public string TemplateName
        {
            get { return this.m_Config.TemplateName; }
            set { this.m_Config.TemplateName = value; }
        }

        /// <summary>
        /// Returns the live service object, not a copy; later property changes still affect it.
        /// </summary>
        internal LMS.MailNotificationConfiguration InternalObject
        {
            get { return m_Config; }
        }
    }
}
