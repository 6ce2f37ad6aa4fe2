using System.Diagnostics;

namespace Obnevio.OfficePlugin.Base.Utility
{
    public enum OPWebsites
    {
        OIHelp,
        OfficeIntegrationUserGuide,
        ObnevioWebSite,
        ObnevioSite,
        ObnevioSupport,
        ObnevioSupportSite,
    }

    public static class WebsiteUtil
    {
        /// <summary>
        /// Opens the site's address (HelpUrl, WebSiteUrl or SupportUrl setting) in the browser.
        /// </summary>
        public static void GotoWebSite(OPWebsites site)
        {
            string key;
            switch (site)
            {
                case OPWebsites.OIHelp:
                case OPWebsites.OfficeIntegrationUserGuide:
                    key = "HelpUrl";
                    break;
                case OPWebsites.ObnevioWebSite:
                case OPWebsites.ObnevioSite:
                    key = "WebSiteUrl";
                    break;
                default:
                    key = "SupportUrl";
                    break;
            }
            var url = OPSettings.Get(key);
            if (string.IsNullOrEmpty(url))
            {
                EventLogger.LogWarning("No address is set for " + site + " (" + key + ").");
                return;
            }
            Process.Start(url);
        }
    }
}
