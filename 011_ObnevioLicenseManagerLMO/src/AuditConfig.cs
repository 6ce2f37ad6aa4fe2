using Obnevio.LicenseManager.CrossDomainObject;
using System;

using LMS = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// The AuditConfig class is for managing the configuration of License Manager Auditing.
    /// </summary>
    public class AuditConfig
    {
        /// <summary>
        /// Properties read and write straight through to this service object, which Update sends as
        /// a whole.
        /// </summary>
        private Database m_Database;
        private LMS.AuditConfig m_AuditConfig;

        /// <summary>
        /// The approximate age audit data will reach before being deleted from the system.
        /// When audit data is being deleted this parameter will be used in combination with ExpirationUnit.
        /// </summary>
        public int ExpirationPeriod
        {
            // Paired with ExpirationUnit: a period of 30 with a day unit means about 30 days of
            // retention.
            get { return m_AuditConfig.ExpirationPeriod; }
            set { m_AuditConfig.ExpirationPeriod = value; }
        }

        /// <summary>
        /// The unit for the length of time for which audit data should be retained before being removed.
        /// </summary>
        public TimeUnitType ExpirationUnit
        {
            // Both directions are plain casts, so the two TimeUnitType enums must keep matching
            // values.
            get { return (TimeUnitType)m_AuditConfig.ExpirationUnit; }
            set { m_AuditConfig.ExpirationUnit = (LMS.TimeUnitType)value; }
        }

        /// <summary>
        /// The period for the verification frequency.
        /// This parameter need to be used in combination with FrequencyUnit.  
        /// </summary>
        public int FrequencyPeriod
        {
            get { return m_AuditConfig.FrequencyPeriod; }
            set { m_AuditConfig.FrequencyPeriod = value; }
        }

        /// <summary>
        /// The unit for the cycle frequency for trim data verification.
        /// </summary>
        public TimeUnitType FrequencyUnit
        {
            get { return (TimeUnitType)m_AuditConfig.FrequencyUnit; }
            set { m_AuditConfig.FrequencyUnit = (LMS.TimeUnitType)value; }
        }

        /// <summary>
        /// If true, trim audit data when it is expired based on the expiration configuration (ExpirationPeriod and ExpirationUnit). Otherwise, don't delete audit data.
        /// </summary>
        public bool EnableTrim
        {
            get { return m_AuditConfig.EnableTrim; }
            set { m_AuditConfig.EnableTrim = value; }
        }
        
        /// <summary>
        /// The hour of the day should audit trim occur every day when FrequencyUnit value is set to DAY.
        /// </summary>
        public int ScheduleHour
        {
            get { return m_AuditConfig.ScheduleHour; }
            set { m_AuditConfig.ScheduleHour = value; }
        }
        
        /// <summary>
        /// The last time audit trim was executed.
        /// </summary>
        public DateTime LastTrimTime
        {
            // Read-only here; the value comes from the service object and Update cannot change it.
            get { return m_AuditConfig.LastTrimTime; }
        }
        
        /// <summary>
        /// If true, audit logging will be enabled. 
        /// </summary>
        public bool EnableRecording
        {
            get { return m_AuditConfig.EnableRecording; }
            set { m_AuditConfig.EnableRecording = value; }
        }

        /// <summary>
        /// The audit type of the RabbitMQ message queue
        /// </summary>
        public int AuditType
        {
            get { return m_AuditConfig.AuditType; }
            set { m_AuditConfig.AuditType = value; }
        }

        /// <summary>
        /// The URI used to connect to the RabbitMQ server
        /// </summary>
        public string AuditQueueHost
        {
            get { return m_AuditConfig.AuditQueueHost; }
            set { m_AuditConfig.AuditQueueHost = value; }
        }

        /// <summary>
        /// The URI used when registering the License Manager Audit Manager Service
        /// </summary>
        public string AuditServiceHost
        {
            get { return m_AuditConfig.AuditServiceHost; }
            set { m_AuditConfig.AuditServiceHost = value; }
        }

        /// <summary>
        /// The name of the RabbitMQ queue
        /// </summary>
        public string AuditQueueName
        {
            get { return m_AuditConfig.AuditQueueName; }
            set { m_AuditConfig.AuditQueueName = value; }
        }

        /// <summary>
        /// The username to authenticate on the RabbitMQ server
        /// </summary>
        public string AuditQueueUsername
        {
            get { return m_AuditConfig.AuditQueueUsername; }
            set { m_AuditConfig.AuditQueueUsername = value; }
        }

        /// <summary>
        /// The password to authenticate on the RabbitMQ server
        /// </summary>
        public string AuditQueuePassword
        {
            // Kept as plain text in the service object and sent in the Update request body.
            get { return m_AuditConfig.AuditQueuePassword; }
            set { m_AuditConfig.AuditQueuePassword = value; }
        }

        /// <summary>
        /// The RabbitMQ virtual host
        /// </summary>
        public string AuditQueueVirtualHost
        {
            get { return m_AuditConfig.AuditQueueVirtualHost; }
            set { m_AuditConfig.AuditQueueVirtualHost = value; }
        }

        /// <summary>
        /// Wraps an existing service configuration without copying it, so changes here alter that
        /// object.
        /// </summary>
        internal AuditConfig(Database database, LMS.AuditConfig auditConfig)
        {
            m_Database = database;
            m_AuditConfig = auditConfig;
        }

        /// <summary>
        /// Starts from a new service object, so unset fields go to the server as their default
        /// values on Update.
        /// </summary>
        internal AuditConfig(Database database)
        {
            m_Database = database;
            m_AuditConfig = new LMS.AuditConfig();
        }

        /// <summary>
        /// Create a new instance of AuditConfig.
        /// </summary>
        /// <param name="database">A Database object that represents the License Manager to be connected to.</param>
        /// <returns>A new instance of AuditConfig class.</returns>
        public static AuditConfig CreateAuditConfig(Database database)
        {
            return new AuditConfig(database);
        }

        /// <summary>
        /// Update the License Manager auditing configuration.
        /// </summary>
        /// <returns>
        /// <para>0 = Success</para>
        /// <para>-2017 = Invalid value for expiration time period</para>
        /// <para>-2018 = Invalid value for expiration unit</para>
        /// <para>-2019 = Invalid value for frequency time period</para>
        /// <para>-2020 = Invalid value for frequency unit</para>
        /// <para>-2035 = Negative value for audit type</para>
        /// <para>-2036 = URI host for authentication not specified</para>
        /// <para>-2037 = URI host for registering the Audit Manager Service not specified</para>
        /// </returns>
        public int Update()
        {
            // Error codes listed above come back as the return value, while transport and server
            // failures become a License Manager exception.
            try
            {
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/audit/setconfig", null, true);
                using (var response = WebUtils.SendRequest("PUT", uriBuilder.Uri, m_AuditConfig, null))
                {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }
    }
}
