/*
 * Turns a service-side container configuration audit record into a public audit event. The
 * container ID and name are copied as they are. The per-key mail notification settings are rebuilt
 * as a dictionary of public MailNotificationConfiguration objects.
 */
using System.Collections.Generic;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class ContainerConfigurationsEvent : AuditEvent
    {
        private int m_ContainerID;
        private string m_ContainerName;
        private Dictionary<int, MailNotificationConfiguration> m_MailNotificationsConfig;
        public int ContainerID
        {
            get
            {
                return m_ContainerID;
            }
        }
        public string ContainerName
        {
            get
            {
                return m_ContainerName;
            }
        }
        public Dictionary<int, MailNotificationConfiguration> MailNotificationsConfig
        {
            get
            {
                return m_MailNotificationsConfig;
            }
        }

        internal ContainerConfigurationsEvent(LMO.LicenseManagerService.ContainerConfigurationsEvent configurationsEvent) : base(configurationsEvent.AuditEvent)
        {
            m_ContainerID = configurationsEvent.ContainerID;
            m_ContainerName = configurationsEvent.ContainerName;
            // Created before the null check, so MailNotificationsConfig is an empty dictionary,
            // never null, when the record carries no mail settings.
            m_MailNotificationsConfig = new Dictionary<int, MailNotificationConfiguration>();
            if (configurationsEvent.MailNotificationConfig != null)
            {
                foreach (KeyValuePair<int, LicenseManagerService.MailNotificationConfiguration> item in configurationsEvent.MailNotificationConfig)
                {
                    // Indexer assignment stores each converted value under its source key, and a
                    // repeated key overwrites the earlier one instead of throwing as Add would.
                    m_MailNotificationsConfig[item.Key] = new MailNotificationConfiguration(item.Value);
                }
            }
        }
    }
}
