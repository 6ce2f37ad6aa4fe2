using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The settings node of the group-watermark (access delegation) integration.
    /// </summary>
    public class LIGSIntegrationSettings : ConfigNode
    {
        public LIGSIntegrationSettings(XPathNavigator node)
            : base(node)
        {
        }
    }
}
