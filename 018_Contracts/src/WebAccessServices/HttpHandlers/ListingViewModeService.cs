using System;
using System.Collections.Generic;
using System.Xml;
using System.Web;
using System.Web.SessionState;
using System.IO;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;

using Contracts.WebAccess;

namespace WebAccessServices.HttpHandlers
{
    public class ListingViewModeService : WebAccessServices.HttpHandlers.BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IListingViewModeService
    {
        #region Private and Internal Members

        private const string SettingsName = "Data";
        private const string AttributeName = "XmlViewModeSettings";

        private const string RootNode = "viewmodesettings";
        private const string SettingNode = "viewmodesetting";

        private const string FolderIdAttr = "FolderId";
        private const string ViewModeAttr = "ViewMode";

        private const ListingViewMode DefaultView = ListingViewMode.List;

        private XmlDocument m_xmlDoc;

        #endregion

        public static ListingViewMode GetListingViewMode(WARepository repo, int folderId)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                // Get all view mode settings from the user settings
                Dictionary<string, ListingViewMode> viewModeSettings = GetUserViewModeSettings(repo);

                // See if the view mode is saved for the correct entry id
                if (viewModeSettings.ContainsKey(folderId.ToString()))
                {
                    return viewModeSettings[folderId.ToString()];
                }

                return DefaultView;
            }
            catch (Exception ex)
            {
                // Any failure, including bad stored entries, degrades to the plain list rather
                // than failing the read.
                ErrorHandler.Standardize(ex);
                return DefaultView;
            }
        }

        private static Dictionary<string, ListingViewMode> GetUserViewModeSettings(WARepository repo)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                // Get the list view mode settings xml string from the user settings in the repository
                WAUserSettings warepoUserSettings = repo.SettingsCache.GetUserSettings(repo, true);
                // For example, this looks up the key "[XmlViewModeSettings]Data".
                string strXml = warepoUserSettings.GetUserAttribute(String.Format("[{0}]{1}", AttributeName, SettingsName), true);

                // Parse the xml string into a dictionary for usage
                return ReadViewModeSettingsXml(strXml);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        private static Dictionary<string, ListingViewMode> ReadViewModeSettingsXml(string strXml)
        {
            Dictionary<string, ListingViewMode> viewModeSettings = new Dictionary<string, ListingViewMode>();

            // If the xml string is empty, return the dictionary with no settings
            if (String.IsNullOrEmpty(strXml))
            {
                // Null and "" both mean nothing is saved, so every folder gets DefaultView.
                return viewModeSettings;
            }


            // Load the xml string into a XmlDocument for easy parsing
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode rootNode = null;
            try
            {
                using (StringReader stringReader = new StringReader(strXml))
                {
                    xmlDoc.Load(stringReader);
                }
            }
            catch (Exception ex)
            {
                // Only unparseable XML is absorbed here, giving an empty set. A later save then
                // replaces the stored value with freshly written XML.
                Logger.LogInformationalException(ex);
                // If we can't read the xml file for some reason, return the default Dictionary
                return viewModeSettings;
            }
            // Entries are read only when the document element is named viewmodesettings. Any other
            // root yields an empty dictionary.
            rootNode = xmlDoc.SelectSingleNode(String.Format("/{0}", RootNode));


            if (rootNode != null)
            {
                for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                {
                    XmlNode child = rootNode.ChildNodes[i];
                    // Comments, whitespace and other non-element children are skipped, as are
                    // elements missing either attribute. The element name itself is not checked.
                    if (child.NodeType == XmlNodeType.Element && child.Attributes[FolderIdAttr] != null && child.Attributes[ViewModeAttr] != null)
                    {
                        // Get the folder id and view mode from the xml and add it to the dictionary
                        string folderId = child.Attributes[FolderIdAttr].Value;
                        string viewMode = child.Attributes[ViewModeAttr].Value;

                        // Enum.Parse is case-sensitive and throws on an unknown name. A numeric
                        // string is accepted even if no member has that value. The throw is not
                        // caught here.
                        ListingViewMode enumViewMode = (ListingViewMode) Enum.Parse(typeof(ListingViewMode), viewMode);

                        // Add throws if two elements share a FolderId. Like a bad ViewMode, this
                        // escapes to GetUserViewModeSettings and is rethrown. The getter then
                        // falls back to DefaultView, but SetListingViewMode fails and saves
                        // nothing.
                        viewModeSettings.Add(folderId, enumViewMode);
                    }
                }
            }

            return viewModeSettings;
        }

        /// <summary>
        /// Sets the default listing (normal/thumbnail/filmstrip) of the current user's preference.
        /// </summary>
        /// <param name="repoName">The name of the repository that should be examined.</param>
        /// <param name="folderId">The folder id of the preference.</param>
        /// <param name="viewMode">The view mode.</param>
        [WAWebMethod]
        public void SetListingViewMode(string repoName, int folderId, ListingViewMode viewMode)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WebAccessSession.GetSessionObject(context.Session), repoName);
                WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);

                Dictionary<string, ListingViewMode> viewModeSettings = GetUserViewModeSettings(repo);

                // Determine if we're adding or removing
                if (viewMode == ListingViewMode.List)
                {
                    //remove from the settings
                    viewModeSettings.Remove(folderId.ToString());
                }
                else
                {
                    //add the new view mode
                    viewModeSettings[folderId.ToString()] = viewMode;
                }

                // Set the xml value
                string strXml = WriteViewModeSettingsXml(viewModeSettings);
                // The whole settings set is rewritten each time, not merged with the stored value.
                // The change is not persisted until Update runs.
                userSettings.SetXmlAttribute(AttributeName, SettingsName, strXml);

                // Update the settings
                userSettings.Update();
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        private string WriteViewModeSettingsXml(Dictionary<string, ListingViewMode> viewModeSettings)
        {
            // Create the XmlDocument to be filled
            m_xmlDoc = new XmlDocument();
            // Create and add the root node to the document
            XmlNode rootNode = m_xmlDoc.CreateElement(RootNode);
            m_xmlDoc.AppendChild(rootNode);
            // Add the attribute that this xml was generated by the webclient
            m_xmlDoc.DocumentElement.SetAttribute("generatedby", String.Format("Obnevio web client {0}", LoginInfo.GetWebAccessVersion()));

            // Add all of the view mode settings to the xml document
            foreach (KeyValuePair<string, ListingViewMode> viewModeSetting in viewModeSettings)
            {
                XmlElement settingsNode = m_xmlDoc.CreateElement(SettingNode);
                settingsNode.SetAttribute(FolderIdAttr, viewModeSetting.Key);
                settingsNode.SetAttribute(ViewModeAttr,viewModeSetting.Value.ToString());

                rootNode.AppendChild(settingsNode);
            }

            // Set up the xml writer to give us a nice formatted result
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "\t";
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
                {
                    // Write the new xml doc with the writer
                    m_xmlDoc.WriteTo(writer);
                    // Flush pushes buffered output into the StringWriter before it is read. The
                    // return happens while the writer is still open, inside the using block.
                    writer.Flush();
                    return stringWriter.GetStringBuilder().ToString();
                }
            }
        }
    }
}
