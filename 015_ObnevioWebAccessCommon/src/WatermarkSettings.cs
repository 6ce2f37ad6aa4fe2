/*
 * Stores the watermark text and whether it shows in the document view as attributes of one
 * configuration element; only the exact text "1" turns the view switch on, and the setter writes
 * "1" or "0".
 */
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class WatermarkSettings : ConfigNode
    {
        public WatermarkSettings(XPathNavigator node)
            : base(node)
        {
        }

        public string WatermarkText
        {
            get
            {
                return GetAttribute("WatermarkText");
            }
            set
            {
                SetAttribute("WatermarkText", value);
            }
        }

        public Boolean EnabledInDocView
        {
            get
            {
                return GetAttribute("EnabledInDocView") == "1";
            }
            set
            {
                SetAttribute("EnabledInDocView", value ? "1" : "0");
            }
        }
    }
}
