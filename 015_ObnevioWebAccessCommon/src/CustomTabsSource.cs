using System.Xml;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The site's custom tabs file, ~/Config/CustomTabs.xml; a missing file reads as no tabs.
    /// </summary>
    internal class CustomTabsSource : OnPremisesCustomSource, ICustomTabsSource
    {
        private const string CUSTOM_TABS_PATH = "~/Config/CustomTabs.xml";

        public XmlDocument ReadCustomTabsFile(WARepository repo)
        {
            return ReadFile(repo.Name, CUSTOM_TABS_PATH, Resource.CustomTabsDefaultXml);
        }

        public void WriteCustomTabsFile(WARepository repo, XmlDocument doc)
        {
            WriteFile(doc, repo.Name, CUSTOM_TABS_PATH);
        }
    }
}
