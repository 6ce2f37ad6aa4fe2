using Obnevio.WebAccess.Common.LfWopi;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Settings for the LF-WOPI server; every discovery call first copies these values into the
    /// shared discovery state.
    /// </summary>
    internal class LfWopiServerSettings : ConfigNode, ILfWopiServerSettings
    {
        public LfWopiServerSettings(XPathNavigator node) : base(node)
        {
        }

        /// <summary>
        /// Base Url for LF-WOPI
        /// </summary>
        public string BaseUrl
        {
            get { return GetAttribute("BaseUrl"); }
            set { SetAttribute("BaseUrl", value); }
        }

        /// <summary>
        /// Determines if discovery is turned on
        /// </summary>
        public bool Enabled
        {
            get { return StringUtil.GetBooleanValue(GetAttribute("Enabled"), false); }
            set { SetAttribute("Enabled", value.ToString()); }
        }

        /// <summary>
        /// Refreshes the special values such as new files if needed
        /// </summary>
        public void Refresh()
        {
            // Copies current settings first so the refresh runs against the stored URL and switch.
            Init();
            LfWopiDiscovery.Refresh();
        }

        /// <summary>
        /// Retrieves all the information from LF-WOPI
        /// </summary>
        public Dictionary<string, LfWopiInfo> GetLfWopiInfos()
        {
            // Synchronises settings before the query, so edits take effect without a separate
            // refresh.
            Init();
            return LfWopiDiscovery.GetLfWopiInfos();
        }

        private void Init()
        {
            LfWopiDiscovery.BaseUrl = BaseUrl;
            LfWopiDiscovery.Enabled = Enabled;
        }
    }
}
