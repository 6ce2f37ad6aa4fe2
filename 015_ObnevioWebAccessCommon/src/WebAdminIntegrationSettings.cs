using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The link to the web administration console.
    /// </summary>
    public class WebAdminIntegrationSettings : ConfigNode, IWebAdminIntegrationSettings
    {
        public WebAdminIntegrationSettings(XPathNavigator node)
            : base(node)
        {
        }

        public string Url
        {
            get { return GetAttribute("Url"); }
            set { SetAttribute("Url", value ?? ""); }
        }

        public bool Enabled
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("Enabled")); }
            set { SetAttribute("Enabled", value ? "Yes" : "No"); }
        }
    }
}
