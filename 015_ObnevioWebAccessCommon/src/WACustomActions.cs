using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using System.Xml;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The custom actions of the web app and the toolsets they appear in. The actions are kept in
    /// the custom action file (&lt;CustomActions&gt;&lt;CustomAction Id Title FillColor Publish&gt;
    /// &lt;ActionScript Verified&gt;…&lt;/ActionScript&gt;&lt;EnableScript Verified&gt;…&lt;/EnableScript&gt;
    /// &lt;/CustomAction&gt;…), the toolsets in the custom tools file (&lt;CustomTools&gt;&lt;Toolset
    /// Type Title Button&gt;&lt;Action Id/&gt;…&lt;/Toolset&gt;…). Only administrators change them.
    /// </summary>
    public static class WACustomActions
    {
        private static readonly ICustomActionSource s_source = new OnPremisesCustomActionSource();
        private const string IdPrefix = "CUSTOM_";

        /// <summary>Both files in one document, &lt;CustomConfiguration&gt;, as the configuration download gives it.</summary>
        public static XmlDocument GetConfiguration(WARepository repo)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("CustomConfiguration");
            doc.AppendChild(root);
            root.AppendChild(doc.ImportNode(ActionsFile(repo.Name).DocumentElement, true));
            root.AppendChild(doc.ImportNode(ToolsFile(repo.Name).DocumentElement, true));
            return doc;
        }

        /// <summary>Replaces both files with the ones of an uploaded configuration document.</summary>
        public static void SetConfiguration(WARepository repo, XmlDocument config)
        {
            IsAdminRoleCheck(repo);
            XmlElement actions = config.DocumentElement == null || config.DocumentElement.Name != "CustomConfiguration" ? null : config.DocumentElement["CustomActions"];
            XmlElement tools = actions == null ? null : config.DocumentElement["CustomTools"];
            if (tools == null)
            {
                throw new ArgumentException(StringTable.GetString("INVALID_CONFIGURATION_FILE"));
            }
            s_source.WriteCustomActionFile(Document(actions), repo.Name);
            s_source.WriteCustomToolsFile(Document(tools), repo.Name);
        }

        /// <summary>Every action and toolset, as the administration pages edit them.</summary>
        public static CustomActionConfiguration GetCustomActionConfiguration(WARepository repo)
        {
            return new CustomActionConfiguration
            {
                CustomActions = ReadActions(repo.Name).ToArray(),
                CustomActionMenus = ReadToolsets(repo.Name),
            };
        }

        /// <summary>The published actions and the toolsets that hold them, as the user's pages show them.</summary>
        public static CustomActionConfiguration GetCustomActions(WARepository repo)
        {
            List<CustomAction> published = ReadActions(repo.Name).Where(a => a.Publish).ToList();
            Dictionary<string, CustomActionMenu> menus = ReadToolsets(repo.Name);
            foreach (CustomActionMenu menu in menus.Values)
            {
                menu.Actions = menu.Actions.Where(id => published.Any(a => a.Id == id)).ToList();
            }
            return new CustomActionConfiguration { CustomActions = published.ToArray(), CustomActionMenus = menus };
        }

        /// <summary>The action with the id; null when there is none.</summary>
        public static CustomAction GetCustomAction(WARepository repo, string id)
        {
            return ReadActions(repo.Name).FirstOrDefault(a => a.Id == id);
        }

        /// <summary>The toolset of a place in the user interface; null when it was never set up.</summary>
        public static CustomActionMenu GetCustomToolset(string repoName, CustomToolType type)
        {
            CustomActionMenu menu;
            return ReadToolsets(repoName).TryGetValue(type.ToString(), out menu) ? menu : null;
        }

        /// <summary>Adds an action with a new id, shown in the toolsets of the types given.</summary>
        public static void AddCustomAction(WARepository repo, CustomAction action, CustomToolType[] types)
        {
            IsAdminRoleCheck(repo);
            CheckAction(action);
            action.Id = IdPrefix + Guid.NewGuid().ToString("N");
            XmlDocument actions = ActionsFile(repo.Name);
            actions.DocumentElement.AppendChild(ToElement(actions, action));
            s_source.WriteCustomActionFile(actions, repo.Name);
            SetToolsets(repo.Name, action.Id, types ?? new CustomToolType[0]);
        }

        /// <summary>Changes an action; with types given, it is shown in exactly those toolsets.</summary>
        public static void EditCustomAction(WARepository repo, CustomAction action, CustomToolType[] types)
        {
            IsAdminRoleCheck(repo);
            CheckAction(action);
            XmlDocument actions = ActionsFile(repo.Name);
            XmlElement old = FindAction(actions, action.Id);
            actions.DocumentElement.ReplaceChild(ToElement(actions, action), old);
            s_source.WriteCustomActionFile(actions, repo.Name);
            if (types != null)
            {
                SetToolsets(repo.Name, action.Id, types);
            }
        }

        public static void DeleteCustomAction(WARepository repo, string id)
        {
            IsAdminRoleCheck(repo);
            XmlDocument actions = ActionsFile(repo.Name);
            actions.DocumentElement.RemoveChild(FindAction(actions, id));
            s_source.WriteCustomActionFile(actions, repo.Name);
            SetToolsets(repo.Name, id, new CustomToolType[0]);
        }

        /// <summary>Moves an action to a place in the list (0 first; places past the end move it last).</summary>
        public static void ReorderCustomAction(WARepository repo, string id, int newLocation)
        {
            IsAdminRoleCheck(repo);
            XmlDocument actions = ActionsFile(repo.Name);
            XmlElement element = FindAction(actions, id);
            actions.DocumentElement.RemoveChild(element);
            List<XmlElement> rest = actions.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
            if (newLocation < 0 || newLocation >= rest.Count)
            {
                actions.DocumentElement.AppendChild(element);
            }
            else
            {
                actions.DocumentElement.InsertBefore(element, rest[newLocation]);
            }
            s_source.WriteCustomActionFile(actions, repo.Name);
        }

        private static void IsAdminRoleCheck(WARepository repo)
        {
            if (!repo.AdminRole)
            {
                throw new InvalidCredentialException(StringTable.GetString("ACCESS_IS_DENIED"));
            }
        }

        private static void CheckAction(CustomAction action)
        {
            if (action == null || string.IsNullOrEmpty(action.Title))
            {
                throw new ArgumentException();
            }
        }

        // The source hands out its cached documents: changes are made on copies.
        private static XmlDocument ActionsFile(string repoName)
        {
            return (XmlDocument)s_source.ReadCustomActionFile(repoName).Clone();
        }

        private static XmlDocument ToolsFile(string repoName)
        {
            return (XmlDocument)s_source.ReadCustomToolsFile(repoName).Clone();
        }

        private static XmlDocument Document(XmlElement root)
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.ImportNode(root, true));
            return doc;
        }

        private static XmlElement FindAction(XmlDocument actions, string id)
        {
            XmlElement element = actions.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.GetAttribute("Id") == id);
            if (element == null)
            {
                throw new ArgumentException(StringTable.GetString("CUSTOM_ACTION_NOT_FOUND"));
            }
            return element;
        }

        private static List<CustomAction> ReadActions(string repoName)
        {
            return s_source.ReadCustomActionFile(repoName).DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "CustomAction")
                .Select(e => new CustomAction
                {
                    Id = e.GetAttribute("Id"),
                    Title = e.GetAttribute("Title"),
                    FillColor = int.TryParse(e.GetAttribute("FillColor"), out int color) ? color : -1,
                    Publish = e.GetAttribute("Publish") == "true",
                    ActionScript = e["ActionScript"] == null ? "" : e["ActionScript"].InnerText,
                    ActionScriptVerified = e["ActionScript"] != null && e["ActionScript"].GetAttribute("Verified") == "true",
                    EnableScript = e["EnableScript"] == null ? "" : e["EnableScript"].InnerText,
                    EnableScriptVerified = e["EnableScript"] != null && e["EnableScript"].GetAttribute("Verified") == "true",
                }).ToList();
        }

        private static XmlElement ToElement(XmlDocument doc, CustomAction action)
        {
            XmlElement e = doc.CreateElement("CustomAction");
            e.SetAttribute("Id", action.Id);
            e.SetAttribute("Title", action.Title);
            e.SetAttribute("FillColor", action.FillColor.ToString());
            e.SetAttribute("Publish", action.Publish ? "true" : "false");
            XmlElement script = doc.CreateElement("ActionScript");
            script.SetAttribute("Verified", action.ActionScriptVerified ? "true" : "false");
            script.InnerText = action.ActionScript ?? "";
            e.AppendChild(script);
            XmlElement enable = doc.CreateElement("EnableScript");
            enable.SetAttribute("Verified", action.EnableScriptVerified ? "true" : "false");
            enable.InnerText = action.EnableScript ?? "";
            e.AppendChild(enable);
            return e;
        }

        /// <summary>The toolsets by type name.</summary>
        private static Dictionary<string, CustomActionMenu> ReadToolsets(string repoName)
        {
            return s_source.ReadCustomToolsFile(repoName).DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Toolset")
                .ToDictionary(e => e.GetAttribute("Type"), e => new CustomActionMenu
                {
                    Title = e.GetAttribute("Title"),
                    Button = e.GetAttribute("Button") == "true",
                    Actions = e.ChildNodes.OfType<XmlElement>().Select(a => a.GetAttribute("Id")).ToList(),
                });
        }

        /// <summary>Makes the action appear in the toolsets of the types given, and in no other.</summary>
        private static void SetToolsets(string repoName, string id, CustomToolType[] types)
        {
            XmlDocument tools = ToolsFile(repoName);
            foreach (CustomToolType type in Enum.GetValues(typeof(CustomToolType)).Cast<CustomToolType>().Distinct())
            {
                XmlElement toolset = tools.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.GetAttribute("Type") == type.ToString());
                XmlElement item = toolset == null ? null : toolset.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.GetAttribute("Id") == id);
                if (types.Contains(type) && item == null)
                {
                    if (toolset == null)
                    {
                        toolset = tools.CreateElement("Toolset");
                        toolset.SetAttribute("Type", type.ToString());
                        tools.DocumentElement.AppendChild(toolset);
                    }
                    item = tools.CreateElement("Action");
                    item.SetAttribute("Id", id);
                    toolset.AppendChild(item);
                }
                else if (!types.Contains(type) && item != null)
                {
                    toolset.RemoveChild(item);
                }
            }
            s_source.WriteCustomToolsFile(tools, repoName);
        }
    }
}
