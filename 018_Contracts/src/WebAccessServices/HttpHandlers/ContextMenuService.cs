/*
 * Builds the context-menu definitions that clients receive as a JSON string. It reads an XML file
 * from the site's Config folder, or the copy embedded in the assembly when that file does not
 * exist. Each child element of the ContextMenus root becomes a key mapped to a list of items, and
 * GetContextItem turns each item node into a ContextItem recursively. The serialized result is
 * kept in a static field, so the XML is read only on the first call that produces a non-empty
 * string.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Contracts.WebAccess;

namespace WebAccessServices.HttpHandlers
{
    public class ContextMenuService : BaseWAIHttpHandler, IContextMenuService
    {
        /// <summary>
        /// Shared by every instance of the handler; once filled, later edits to the XML are not
        /// seen until the process restarts.
        /// </summary>
        private static string s_cachedSerializedContextItem = null;

        [WAWebMethod]
        public string GetContextMenuItems()
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetContextMenuItems");

            try
            {
                // An empty or null cache means nothing has been built yet, so the XML is loaded.
                if (!string.IsNullOrEmpty(s_cachedSerializedContextItem))
                    return s_cachedSerializedContextItem;

                string configPath = context.Server.MapPath("~/Config/CustomContextMenu.xml");
                XmlDocument xmlDoc = null;
                if (File.Exists(configPath))
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.Load(configPath);
                }

                // The embedded resource is the fallback only when the on-disk file is absent, not
                // when it fails to load.
                if (xmlDoc == null)
                {
                    xmlDoc = new XmlDocument();
                    Stream str =
                        Assembly.GetExecutingAssembly().GetManifestResourceStream("Obnevio.WebAccess.ReleaseConfig.CustomContextMenu.xml");
                    xmlDoc.Load(str);
                }

                Dictionary<string, object> result = new Dictionary<string, object>();
                if (xmlDoc != null)
                {
                    // The document must have a ContextMenus root element; without one the node is
                    // null, the loop throws, and the catch below standardizes the error.
                    XmlNode node = xmlDoc.SelectSingleNode("/ContextMenus");

                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        List<ContextItem> items = new List<ContextItem>();
                        for (int j = 0; j < node.ChildNodes[i].ChildNodes.Count; j++)
                        {
                            items.Add(GetContextItem(node.ChildNodes[i].ChildNodes[j]));
                        }
                        // The element name is the dictionary key, so two menus with the same name
                        // leave only the later one.
                        result[node.ChildNodes[i].Name] = items;
                    }
                }

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                s_cachedSerializedContextItem = serializer.Serialize(result);
                return s_cachedSerializedContextItem;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Any node without an Action child, an XML comment node included, becomes a spacer with no
        /// other fields set. Action and StringTableName have CRLF pairs removed, are upper-cased
        /// and are trimmed, so "\r\n open \r\n" gives "OPEN". Name only loses its CRLF pairs and
        /// keeps its case and spaces. A Children element marks the item as a menu and recurses once
        /// per child node.
        /// </summary>
        private ContextItem GetContextItem(XmlNode node)
        {
            var contextItem = new ContextItem();
            var nodeItem = node.SelectSingleNode("Action");

            if (nodeItem != null)
            {
                contextItem.Action = nodeItem.InnerText.Replace("\r\n", "").ToUpper().Trim();
                nodeItem = node.SelectSingleNode("StringTableName");
                if (nodeItem != null)
                {
                    contextItem.StringTableName = nodeItem.InnerText.Replace("\r\n", "").ToUpper().Trim();
                }
                nodeItem = node.SelectSingleNode("Name");
                if (nodeItem != null)
                {
                    contextItem.Name = nodeItem.InnerText.Replace("\r\n", "");
                }

                nodeItem = node.SelectSingleNode("Children");
                if (nodeItem != null)
                {
                    contextItem.IsMenu = true;
                    contextItem.MenuChildren = new ContextItem[nodeItem.ChildNodes.Count];
                    for (int i = 0; i < nodeItem.ChildNodes.Count; i++)
                    {
                        contextItem.MenuChildren[i] = GetContextItem(nodeItem.ChildNodes[i]);
                    }
                }
            }
            else
            {
                contextItem.IsSpacer = true;
            }

            return contextItem;
        }
    }
}
