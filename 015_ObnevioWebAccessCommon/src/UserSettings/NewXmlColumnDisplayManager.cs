using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// The listing layouts of a user (or of Everyone), kept as XML in the setting
    /// "[XmlColumnDisplay]Data":
    /// &lt;ColumnDisplay&gt;&lt;Layout name="…"&gt;&lt;Column type="…" code="…" width="…" sortPriority="…" sortAscending="…"/&gt;…
    /// </summary>
    public partial class NewXmlColumnDisplayManager
    {
        public const string DATA_ATTRIBUTE = "[XmlColumnDisplay]Data";

        private readonly Dictionary<string, NewXmlColumnLayout> m_layouts = new Dictionary<string, NewXmlColumnLayout>(StringComparer.OrdinalIgnoreCase);

        public void SetLayout(string name, List<NewXmlColumnInstance> columns)
        {
            m_layouts[name] = new NewXmlColumnLayout { m_vColumns = columns };
        }

        public bool GetLayoutDefinition(string name, out NewXmlColumnLayout layout)
        {
            return m_layouts.TryGetValue(name, out layout);
        }

        /// <summary>The user's layouts, or Everyone's.</summary>
        public static NewXmlColumnDisplayManager ReadColumnDisplay(WARepository repo, bool everyone)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            string xml = everyone ? settings.GetEveryoneAttribute(DATA_ATTRIBUTE) : settings.GetUserAttribute(DATA_ATTRIBUTE, true);
            NewXmlColumnDisplayManager manager = new NewXmlColumnDisplayManager();
            if (string.IsNullOrEmpty(xml))
            {
                return manager;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            foreach (XmlElement layout in doc.SelectNodes("/ColumnDisplay/Layout"))
            {
                List<NewXmlColumnInstance> columns = new List<NewXmlColumnInstance>();
                foreach (XmlElement column in layout.SelectNodes("Column"))
                {
                    NewXmlColumnType type;
                    Enum.TryParse(column.GetAttribute("type"), out type);
                    NewXmlColumnInstance instance = new NewXmlColumnInstance(type, column.GetAttribute("code"), StringUtil.GetIntValue(column.GetAttribute("width"), 0));
                    instance.m_nSortPriority = StringUtil.GetIntValue(column.GetAttribute("sortPriority"), 0);
                    instance.m_bSortAscending = StringUtil.GetBooleanValue(column.GetAttribute("sortAscending"), true);
                    columns.Add(instance);
                }
                manager.SetLayout(layout.GetAttribute("name"), columns);
            }
            return manager;
        }

        /// <summary>Stores the user's layouts; null removes them.</summary>
        public static void SaveColumnDisplayXML(NewXmlColumnDisplayManager manager, WARepository repo)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            if (manager == null)
            {
                settings.RemoveAttribute(DATA_ATTRIBUTE);
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("ColumnDisplay");
                doc.AppendChild(root);
                foreach (KeyValuePair<string, NewXmlColumnLayout> layout in manager.m_layouts)
                {
                    XmlElement layoutElement = doc.CreateElement("Layout");
                    layoutElement.SetAttribute("name", layout.Key);
                    root.AppendChild(layoutElement);
                    foreach (NewXmlColumnInstance column in layout.Value.m_vColumns)
                    {
                        XmlElement columnElement = doc.CreateElement("Column");
                        columnElement.SetAttribute("type", column.m_nColumnType.ToString());
                        columnElement.SetAttribute("code", column.m_strColCode ?? "");
                        columnElement.SetAttribute("width", column.m_nWidth.ToString(CultureInfo.InvariantCulture));
                        columnElement.SetAttribute("sortPriority", column.m_nSortPriority.ToString(CultureInfo.InvariantCulture));
                        columnElement.SetAttribute("sortAscending", column.m_bSortAscending ? "true" : "false");
                        layoutElement.AppendChild(columnElement);
                    }
                }
                settings.SetUserAttribute(DATA_ATTRIBUTE, doc.OuterXml);
            }
            settings.Update();
        }
    }
}
