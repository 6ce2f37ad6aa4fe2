using System.Collections.Generic;

using CDO = Obnevio.LicenseManager.CrossDomainObject;
using LMS = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// This is an event type setting class used when modifing the auditing configuration with the AuditConfig class.
    /// Whether to track success and/or failure event is contained in this class. 
    /// </summary>
    public class EventTypeSetting
    {
        /// <summary>
        /// The public constructor creates its own service object; the internal one shares the one
        /// passed in.
        /// </summary>
        private LMS.EventTypeSetting m_EventTypeSetting;

        /// <summary>
        /// Create a new instance of EventTypeSetting.
        /// </summary>
        /// <param name="success">Whether to track success auditing. Default is true.</param>
        /// <param name="failure">Whether to track failure auditing. Default is true.</param>
        public EventTypeSetting(bool success = true, bool failure = true)
        {
            m_EventTypeSetting = new LMS.EventTypeSetting();
            SuccessEnabled = success;
            FailureEnabled = failure;
        }

        /// <summary>
        /// The setting is not copied, so edits through this wrapper change the passed-in service
        /// object.
        /// </summary>
        internal EventTypeSetting(LMS.EventTypeSetting setting)
        {
            m_EventTypeSetting = setting;
        }

        /// <summary>
        /// Indicate whether success event should be audited. 
        /// </summary>
        public bool SuccessEnabled
        {
            get { return m_EventTypeSetting.SuccessEnabled; }
            set { m_EventTypeSetting.SuccessEnabled = value; }
        }

        /// <summary>
        /// Indicate whether failure event should be audited. 
        /// </summary>
        public bool FailureEnabled
        {
            get { return m_EventTypeSetting.FailureEnabled; }
            set { m_EventTypeSetting.FailureEnabled = value; }
        }
    }

    /// <summary>
    /// An EventTypeSetting dictionary used to collect a set of EventTypeSetting objects.
    /// </summary>
    public class EventTypeSettingsMap : Dictionary<int, EventTypeSetting>
    {
        /// <summary>
        /// Create a new instance of EventTypeSettingsMap. 
        /// </summary>
        public EventTypeSettingsMap() { }

        /// <summary>
        /// Associates a specified event type with a specified EventTypeSetting object.
        /// </summary>
        /// <param name="eventType">Specify the event type to be associated with the EventTypeSetting object. If the event type already exists in the EventTypeSettingsMap, the existing EventTypeSetting is kept.</param>
        /// <param name="setting">Specify the EventTypeSetting object to be associated with the event type.</param>
        public void Add(int eventType, EventTypeSetting setting)
        {
            // Hides Dictionary.Add: a duplicate key is ignored instead of throwing, and the first
            // setting stays in place.
            if (!ContainsKey(eventType))
            {
                this[eventType] = setting;
            }
        }

        /// <summary>
        /// Enables tracking success event.
        /// </summary>
        /// <param name="eventType">Specify the event type for which EventTypeSetting object will be enabled tracking success event.</param>
        public void EnableSuccessEvent(int eventType)
        {
            // Each enable and disable method does nothing when the event type is absent; it never
            // adds an entry.
            if (ContainsKey(eventType))
            {
                this[eventType].SuccessEnabled = true;
            }
        }

        /// <summary>
        /// Enables tracking failure event.
        /// </summary>
        /// <param name="eventType">Specify the event type for which EventTypeSetting object will be enabled tracking failure event.</param>
        public void EnableFailureEvent(int eventType)
        {
            if (ContainsKey(eventType))
            {
                this[eventType].FailureEnabled = true;
            }
        }

        /// <summary>
        /// Disables tracking failure event.
        /// </summary>
        /// <param name="eventType">Specify the event type for which EventTypeSetting object will be disabled tracking failure event.</param>
        public void DisableFailureEvent(int eventType)
        {
            if (ContainsKey(eventType))
            {
                this[eventType].FailureEnabled = false;
            }
        }

        /// <summary>
        /// Disables tracking success event.
        /// </summary>
        /// <param name="eventType">Specify the event type for which EventTypeSetting object will be disabled tracking success event.</param>
        public void DisableSuccessEvent(int eventType)
        {
            if (ContainsKey(eventType))
            {
                this[eventType].SuccessEnabled = false;
            }
        }
    }
}
