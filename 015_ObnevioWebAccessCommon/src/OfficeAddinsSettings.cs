using System.Linq;
using System.Xml.XPath;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Settings for Office add-ins, stored as attributes.
    /// </summary>
    internal class OfficeAddinsSettings : ConfigNode, IOfficeAddinsSettings
    {
        public OfficeAddinsSettings(XPathNavigator node) : base(node)
        {
        }

        /// <summary>
        /// Base Url for Office 2016 extensions
        /// </summary>
        public string BaseUrl
        {
            get { return GetAttribute("BaseUrl"); }
            set { SetAttribute("BaseUrl", value); }
        }

        /// <summary>
        /// Determines if Office 2016 extensions are enabled from the server
        /// </summary>
        public bool Enabled
        {
            // Disabled when the attribute is missing or unreadable.
            get { return StringUtil.GetBooleanValue(GetAttribute("Enabled"), false); }
            set { SetAttribute("Enabled", value.ToString()); }
        }
    }
}
