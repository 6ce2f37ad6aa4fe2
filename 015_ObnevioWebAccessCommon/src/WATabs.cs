using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using System.Web.Script.Serialization;
using System.Xml;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The tab bar's tabs: the built-in tabs and the custom tabs (WACustomTabs), in the order, with
    /// the locations and visibility, that the administrator saved for the site.
    /// </summary>
    public class WATabs
    {
        private static ITabsSource tabSource = new TabsSource();

        /// <summary>
        /// The tabs in the saved order; tabs the order does not name (new custom tabs) follow in
        /// their default order. Hidden tabs are left out unless showAllToAdmin is set and the user
        /// is an administrator.
        /// </summary>
        public static WADisplayTab[] GetTabs(WARepository repo, bool showAllToAdmin)
        {
            Dictionary<string, WADisplayTab> tabs = GetDefaultTabOrder(repo, true).ToDictionary(t => t.Id);
            List<WADisplayTab> ordered = new List<WADisplayTab>();
            foreach (XmlElement node in tabSource.ReadTabOrderFile(repo).SelectNodes("/TabOrder/Tab"))
            {
                WADisplayTab tab;
                if (!tabs.TryGetValue(node.GetAttribute("Id"), out tab))
                {
                    continue; // a custom tab removed since
                }
                tabs.Remove(tab.Id);
                int location;
                if (!tab.IsCustom && int.TryParse(node.GetAttribute("Location"), out location))
                {
                    tab.Location = location;
                }
                tab.Visible = StringUtil.GetBooleanValue(node.GetAttribute("Visible"), true);
                ordered.Add(tab);
            }
            ordered.AddRange(GetDefaultTabOrder(repo, true).Where(t => tabs.ContainsKey(t.Id)));
            return Filter(repo, ordered, showAllToAdmin);
        }

        /// <summary>A serialized array of the tabs shown on the pages of the given location (Unspecified: all).</summary>
        public static string GetTabsJson(WARepository repo, CustomTabLocation locationFlag, bool showAllToAdmin)
        {
            return new JavaScriptSerializer().Serialize(GetTabs(repo, showAllToAdmin)
                .Where(t => locationFlag == CustomTabLocation.Unspecified || ((int)locationFlag & t.Location) > 0).ToArray());
        }

        /// <summary>The built-in tabs in their default order, then the custom tabs, all shown.</summary>
        public static WADisplayTab[] GetDefaultTabOrder(WARepository repo, bool showAllToAdmin)
        {
            List<WADisplayTab> tabs = new List<WADisplayTab>();
            foreach (XmlElement node in tabSource.ReadDefaultTabsFile(repo).SelectNodes("/DefaultTabs/Tab"))
            {
                string name = node.GetAttribute("Name");
                tabs.Add(new WADisplayTab { Id = name, Name = StringTable.GetString(name), Location = int.Parse(node.GetAttribute("Location")), Visible = true });
            }
            tabs.AddRange(WACustomTabs.GetCustomTabs(repo).Select(t => new WADisplayTab { Id = t.Guid, Name = t.Name, IsCustom = true, Location = t.Location, Visible = true }));
            return Filter(repo, tabs, showAllToAdmin);
        }

        /// <summary>Saves the order of the tabs (administrators only) and returns the tabs in it.</summary>
        public static WADisplayTab[] SaveTabOrder(WARepository repo, WATabOrder[] tabOrders)
        {
            if (tabOrders == null)
            {
                throw new System.ArgumentException();
            }
            IsAdminRoleCheck(repo);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resource.TabOrderDefaultXml);
            foreach (WATabOrder order in tabOrders.Where(o => o != null && !string.IsNullOrEmpty(o.Id)))
            {
                XmlElement node = doc.CreateElement("Tab");
                node.SetAttribute("Id", order.Id);
                node.SetAttribute("Location", order.Location.ToString());
                node.SetAttribute("Visible", order.Visible.ToString());
                doc.DocumentElement.AppendChild(node);
            }
            tabSource.WriteTabOrderFile(repo, doc);
            return GetTabs(repo, true);
        }

        /// <summary>Puts the default order back (administrators only) and returns it.</summary>
        public static WADisplayTab[] ResetTabOrder(WARepository repo)
        {
            IsAdminRoleCheck(repo);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resource.TabOrderDefaultXml);
            tabSource.WriteTabOrderFile(repo, doc);
            return GetTabs(repo, true);
        }

        private static WADisplayTab[] Filter(WARepository repo, IEnumerable<WADisplayTab> tabs, bool showAllToAdmin)
        {
            bool showAll = showAllToAdmin && repo.AdminRole;
            return tabs.Where(t => showAll || t.Visible).ToArray();
        }

        private static void IsAdminRoleCheck(WARepository repo)
        {
            if (repo.AdminRole == false)
            {
                throw new InvalidCredentialException(StringTable.GetString("ACCESS_IS_DENIED"));
            }
        }
    }
}
