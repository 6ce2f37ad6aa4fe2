/*
 * Exposes a cluster config element's attributes as typed properties, reading and writing through
 * the ConfigNode base. Enabled is also gated by the HiddenFeatures OCR switch, and the numeric
 * values fall back to fixed defaults when the attribute is missing or is not an integer.
 */
using System.Xml.XPath;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    internal class DistributedComputingClusterSettings : ConfigNode, IDistributedComputingClusterSettings
    {
        public DistributedComputingClusterSettings(XPathNavigator node) : base(node)
        {
        }

        public bool Enabled
        {
            get 
            {
                // A set HideOCR flag makes Enabled read false whatever the stored attribute says;
                // the setter still writes the attribute.
                HiddenFeatures hiddenFeatures = HiddenFeatures.GetHiddenFeatures();
                if (hiddenFeatures.HideOCR)
                {
                    return false;
                }
                return StringUtil.GetBooleanValue(GetAttribute("Enabled"), false);
            }
            set
            {
                SetAttribute("Enabled", value.ToString());
            }
        }

        public string SchedulerName
        {
            get { return GetAttribute("SchedulerName"); }
            set { SetAttribute("SchedulerName", value); }
        }

        public int PortNumber
        {
            get
            {
                int p;
                // Text that isn't an integer falls back to 8108; any integer, including zero or a
                // negative, passes through unchanged.
                if (!int.TryParse(GetAttribute("PortNumber"), out p))
                {
                    p = 8108;
                }

                return p;
            }
            set { SetAttribute("PortNumber", value.ToString()); }
        }

        public int StatusTimeoutInMinutes
        {
            get
            {
                int p;
                if (!int.TryParse(GetAttribute("StatusTimeoutInMinutes"), out p))
                {
                    // 4320 minutes is three days.
                    p = 4320;
                }

                return p;
            }
            set { SetAttribute("StatusTimeoutInMinutes", value.ToString()); }
        }
    }
}
