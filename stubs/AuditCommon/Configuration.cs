// Stand-in for the audit service's AuditCommon.Settings.Configuration: the installation mode, read from the site's appSettings.
using System;
using System.Configuration;

namespace AuditCommon.Settings
{
    public static class Configuration
    {
        /// <summary>The appSettings value "AuditMode" (a Mode name); AuditTrail when it is not set.</summary>
        public static Mode Mode
        {
            get
            {
                string value = ConfigurationManager.AppSettings["AuditMode"];
                return string.IsNullOrEmpty(value) ? Mode.AuditTrail : (Mode)Enum.Parse(typeof(Mode), value, true);
            }
        }
    }
}
