/*
 * Turns a service-side event-type setting change into a public audit event holding the old setting
 * and the new setting, each wrapped as an EventTypeSetting, plus the event type as a plain int.
 */
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class EventTypeSettingEvent : AuditEvent
    {
        private EventTypeSetting m_OldSetting;
        private EventTypeSetting m_NewSetting;
        private int m_EventType;
        /// <summary>
        /// Unlike most wrappers here, these three properties have public setters, so callers can
        /// replace the values after construction.
        /// </summary>
        public EventTypeSetting OldSetting
        {
            get
            {
                return m_OldSetting;
            }
            set
            {
                m_OldSetting = value;
            }
        }

        public EventTypeSetting NewSetting
        {
            get
            {
                return m_NewSetting;
            }
            set
            {
                m_NewSetting = value;
            }
        }

        public int EventType
        {
            get
            {
                return m_EventType;
            }
            set
            {
                m_EventType = value;
            }
        }

        internal EventTypeSettingEvent(LicenseManagerService.EventTypeSettingEvent settingEvent) : base(settingEvent.AuditEvent)
        {
            // Both sides of the change are wrapped separately, so OldSetting and NewSetting are
            // distinct objects. Their shape comes only from the EventTypeSetting constructor.
            m_OldSetting = new EventTypeSetting(settingEvent.OldSetting);
            m_NewSetting = new EventTypeSetting(settingEvent.NewSetting);
            m_EventType = settingEvent.EventType;
        }
    }
}
