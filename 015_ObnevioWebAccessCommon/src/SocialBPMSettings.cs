using System.Xml.XPath;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The discussions service the web app joins: whether it is on, its address, and the address
    /// of the web app that the service links back to.
    /// </summary>
    public class SocialBPMSettings : ConfigNode, ISocialBPMSettings
    {
        public SocialBPMSettings(XPathNavigator node) : base(node)
        {
        }

        public bool Enabled
        {
            get { return StringUtil.GetBooleanValue(GetAttribute("Enabled"), false); }
            set { SetAttribute("Enabled", value.ToString()); }
        }

        public string BaseUrl
        {
            get { return GetAttribute("BaseUrl"); }
            set { SetAttribute("BaseUrl", value); }
        }

        public string WADefaultBaseUrl
        {
            get { return GetAttribute("WADefaultBaseUrl"); }
        }
    }
}
