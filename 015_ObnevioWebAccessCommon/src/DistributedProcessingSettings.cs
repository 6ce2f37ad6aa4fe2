/*
 * Reads and writes the distributed processing attributes of a configuration element as typed
 * values, with fallbacks for missing or unreadable text.
 */
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class DistributedProcessingSettings : ConfigNode
    {
        public DistributedProcessingSettings(XPathNavigator node)
            : base(node)
        {
        }

        public bool Enabled
        {
            get
            {
                string attrib = GetAttribute("Enabled");
                return StringUtil.IsYesTrueOrOne(attrib);
            }
            set
            {
                // bool.ToString stores "True" or "False".
                this.SetAttribute("Enabled", value.ToString());
            }
        }

        public string SchedulerName
        {
            get
            {
                return GetAttribute("SchedulerName");
            }
            set
            {
                this.SetAttribute("SchedulerName", value);
            }
        }

        public int PortNumber
        {
            get
            {
                int value;
                // A missing, empty or non-numeric attribute falls back to port 8108. The number is
                // not range-checked, so 0 or 70000 come back as written.
                if (!int.TryParse(GetAttribute("PortNumber"), out value))
                {
                    value = 8108;
                }
                return value;
            }
            set
            {
                this.SetAttribute("PortNumber", value.ToString());
            }
        }

        public int StatusTimeoutInMinutes
        {
            get
            {
                int value;
                // Missing or non-numeric text gives 3 days in minutes: 3 × 1440 = 4320.
                if ( !int.TryParse( GetAttribute("StatusTimeoutInMinutes"), out value ) )
                {
                    value = (3 * 1440); // 3 days
                }
                return value;
            }
            set
            {
                this.SetAttribute("StatusTimeoutInMinutes", value.ToString());
            }
        }
    }
}
