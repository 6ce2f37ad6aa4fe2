using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The WX integration settings (its address, time-out and the shared secret of access
    /// delegation), as attributes of the WXSettings element.
    /// </summary>
    public class WXSettings : ConfigNode, IWXSettings
    {
        public WXSettings(XPathNavigator node)
            : base(node)
        {
        }

        public bool Enabled
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("Enabled")); }
            set { SetAttribute("Enabled", value ? "True" : "False"); }
        }

        public string BaseUrl
        {
            get { return GetAttribute("BaseUrl"); }
            set { SetAttribute("BaseUrl", value ?? ""); }
        }

        public int TimeoutMinutes
        {
            get { return StringUtil.GetIntValue(GetAttribute("TimeoutMinutes"), 30); }
            set { SetAttribute("TimeoutMinutes", value.ToString()); }
        }

        public string ProtectedSharedSecret
        {
            get { return GetAttribute("ProtectedSharedSecret"); }
            set { SetAttribute("ProtectedSharedSecret", value ?? ""); }
        }

        public bool LoadTestEnabled
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("LoadTestEnabled")); }
            set { SetAttribute("LoadTestEnabled", value ? "True" : "False"); }
        }
    }
}
