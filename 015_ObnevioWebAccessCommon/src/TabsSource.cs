using System.Xml;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The built-in tabs (a resource) and the site's tab order file, ~/Config/TabOrder.xml, kept
    /// beside the custom tabs file; a missing file reads as the default order.
    /// </summary>
    internal class TabsSource : OnPremisesCustomSource, ITabsSource
    {
        private const string TAB_ORDER_PATH = "~/Config/TabOrder.xml";

        public XmlDocument ReadDefaultTabsFile(WARepository repo)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(Resource.DefaultTabsXml);
            return doc;
        }

        public XmlDocument ReadTabOrderFile(WARepository repo)
        {
            return ReadFile(repo.Name, TAB_ORDER_PATH, Resource.TabOrderDefaultXml);
        }

        public void WriteTabOrderFile(WARepository repo, XmlDocument doc)
        {
            WriteFile(doc, repo.Name, TAB_ORDER_PATH);
        }
    }
}
