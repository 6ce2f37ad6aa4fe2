using System.Collections.Generic;
using System.Xml.XPath;
using Obnevio.Integration.Wopi;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Settings for office web apps discovery; values are mirrored into the shared WopiDiscovery
    /// state before each use.
    /// </summary>
    internal class OfficeWebAppsSettings : ConfigNode, IOfficeWebAppsSettings
    {
        public OfficeWebAppsSettings(XPathNavigator node) : base(node)
        {
        }

        /// <summary>
        /// base Url for sharepoint's mwa
        /// </summary>
        public string BaseUrl
        {
            get { return GetAttribute("BaseUrl"); }
            set { SetAttribute("BaseUrl", value); }
        }

        /// <summary>
        /// determines if discovery is turned on
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Reading this has a side effect: when the stored value differs from the discovery
                // state, that state is updated and refreshed.
                bool ret = StringUtil.GetBooleanValue(GetAttribute("Enabled"), false);
                if (ret != WopiDiscovery.Enabled)
                {
                    Logger.LogMessage(Logger.LogLevel.Informational, "OfficeWebAppsSettings.Enabled changed, refreshing...");
                    WopiDiscovery.Enabled = ret;
                    WopiDiscovery.Refresh();
                }
                return ret;
            }
            set { SetAttribute("Enabled", value.ToString()); }
        }

        /// <summary>
        /// determines if portal/internal urls are used
        /// </summary>
        public bool UseInternal
        {
            get { return StringUtil.GetBooleanValue(GetAttribute("UseInternal"), false); }
            set { SetAttribute("UseInternal", value.ToString()); }
        }

        /// <summary>
        /// Determines if business users are required
        /// </summary>
        public bool RequireBusinessUser
        {
            get { return StringUtil.GetBooleanValue(GetAttribute("RequireBusinessUser"), false); }
            set { SetAttribute("RequireBusinessUser", value.ToString()); }
        }

        /// <summary>
        /// Refreshes the special values such as new files if needed
        /// </summary>
        public void Refresh()
        {
            Init();
            WopiDiscovery.Refresh();
        }

        /// <summary>
        /// Retrieves the ActionUrl that should be used given the extension and WopiAction
        /// </summary>
        /// <param name="extension"></param>
        /// <param name="wopiAction"></param>
        /// <returns></returns>
        public string GetActionUrl(string extension, WopiAction wopiAction)
        {
            // Init pushes all four settings into discovery so the action URL reflects the current
            // stored values.
            Init();
            return WopiDiscovery.GetActionUrl(extension, wopiAction, null);
        }

        /// <summary>
        /// Retrieves wopi information from MWA
        /// </summary>
        public Dictionary<string, WopiInfo> GetWopiInfos()
        {
            Init();
            return WopiDiscovery.GetWopiInfos();
        }

        private void Init()
        {
            WopiDiscovery.BaseUrl = BaseUrl;
            // Reading Enabled here may itself trigger a refresh if the value changed, before
            // UseInternal and RequireBusinessUser are copied.
            WopiDiscovery.Enabled = Enabled;
            WopiDiscovery.UseInternal = UseInternal;
            WopiDiscovery.RequireBusinessUser = RequireBusinessUser;
        }
    }
}
