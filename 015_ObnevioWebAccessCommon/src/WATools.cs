/*
 * Builds, merges and stores the toolbar layouts, or toolsets, of each ToolType. A static
 * constructor reads every known action and the default toolsets from embedded XML once, and each
 * instance holds the toolsets and user-exposed toolsets loaded from XmlDocuments. Read paths such
 * as GetToolset and ProcessAvailableToolset lay exposed tools over the defaults and mark each
 * tool's exposed flag. Write paths turn Tool arrays back into the same <DefaultTools><Type><Item>
 * XML through AddTools, which GetTool can read again. A JSON copy of the merged toolsets is cached
 * until one of the reload methods clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Web.Script.Serialization;
using Obnevio.WebAccess.Common.Util;
using Uri = System.Uri;
using Html = System.Web.HttpUtility;
using System.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// WebAccess Tools that need to be in a tool set.
    /// </summary>
    public class WATools
    {
        /// <summary>
        /// Every known action keyed by its ID, filled once by LoadDefaultToolsAndToolsets; GetTool
        /// clones entries from it and IsToolAllowed checks keys against it.
        /// </summary>
        private static Dictionary<string, Tool> s_tools = null;
        /// <summary>
        /// Default toolset per type, built with a null repository so every ToolType present in the
        /// default XML is loaded; shared by all instances and cloned before callers change it.
        /// </summary>
        private static Dictionary<ToolType, Tool[]> s_defaultToolsets = null;
        /// <summary>
        /// Toolsets from the XmlDocument constructor or ReloadToolsets; UpdateToolsets merges into
        /// it and writes all of it back out.
        /// </summary>
        private Dictionary<ToolType, Tool[]> m_toolsets = null;
        /// <summary>
        /// User-exposed toolsets; a missing or null entry for a type means the defaults apply, as
        /// GetExposedToolset, GetToolset and GetUsingDefaults all treat it.
        /// </summary>
        private Dictionary<ToolType, Tool[]> m_exposedToolsets = null;
        /// <summary>
        /// Cached result of GetToolsetsJson; set to null by both reload methods so the next call
        /// serializes again.
        /// </summary>
        private string m_toolsetsJson = null;

        /// <summary>
        /// Keys that IsAnnotationInDocview removes from the document viewer toolbar, so annotation
        /// commands show only in the Annotations toolset.
        /// </summary>
        private static string[] AnnotationItems = { "CMD_HIGHLIGHT", "CMD_REDACTION", "CMD_STICKY_NOTE", "CMD_STAMP", "CMD_TEXT_BOX", "CMD_UNDERLINE", "CMD_STRIKETHROUGH", "CMD_CALLOUT_TEXT", "CMD_FREEHAND", "CMD_LINE", "CMD_POLYGON", "CMD_RECTANGLE", "CMD_ROUNDED_RECTANGLE", "CMD_ELLIPSE", "CMD_IMAGE", "CMD_ATTACHMENT" };

        /// <summary>
        /// Runs once per application domain before first use, so s_tools and s_defaultToolsets
        /// exist before any instance or static method reads them; an exception escaping here would
        /// make the type unusable.
        /// </summary>
        static WATools()
        {
            LoadDefaultToolsAndToolsets();
        }

        /// <summary>
        /// Create a WATools object.
        /// </summary>
        /// <param name="repo">WARepository.</param>
        /// <param name="xmlDoc">XmlDocument that contains tool sets.</param>
        public WATools(WARepository repo, XmlDocument xmlDoc)
        {
            // Also resets m_toolsetsJson and leaves m_exposedToolsets null, so GetExposedToolset
            // must not run on an instance built this way before ReloadExposedToolsets.
            ReloadToolsets(repo, xmlDoc);
        }

        /// <summary>
        /// Create a WATools object.
        /// </summary>
        /// <param name="repo">WARepository.</param>
        /// <param name="userSettings">User Settings.</param>
        public WATools(WARepository repo, UserSettings.WAUserSettings userSettings)
        {
            // Computed once here, so the records toolbar is loaded only when the repository has
            // the Records Management feature and privilege.
            IEnumerable<ToolType> allowedToolTypes = GetAllowedToolTypes(repo);
            // Each call replaces just the entry for its type before loading; a null document
            // leaves that entry null, which later reads treat as use-the-defaults.
            ReloadExposedToolsets(repo, userSettings.ToolsetFolderBrowser, ToolType.BrowseToolbar);
            if (allowedToolTypes.Contains(ToolType.RecordToolbar))
            {
                ReloadExposedToolsets(repo, userSettings.ToolsetRecordManagement, ToolType.RecordToolbar);
            }
            ReloadExposedToolsets(repo, userSettings.ToolsetDocumentViewer, ToolType.DocViewerToolbar);
            ReloadExposedToolsets(repo, userSettings.ToolsetAnnotations, ToolType.Annotations);
        }

        /// <summary>
        /// Load all the tools and toolsets that we support with their default values.
        /// </summary>
        private static void LoadDefaultToolsAndToolsets()
        {
            // Action definitions come first because LoadToolsets, through GetTool, looks up every
            // toolbar item in s_tools.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(Resource.ActionsXml);

            s_tools = new Dictionary<string, Tool>();
            XmlNodeList nodes = xmlDoc.SelectNodes("/Actions/ActionDefinition");
            foreach (XmlNode node in nodes)
            {
                try
                {
                    // GET ID
                    XmlAttribute idAttr = node.Attributes["ID"];
                    if (idAttr != null)
                    {
                        Tool tool = new Tool();
                        // Key and title both start as the ID, so an action without a Title element
                        // is shown by its ID.
                        tool.key = tool.title = idAttr.InnerText;

                        // GET TITLE IN ActionDefinition
                        XmlNode recordIDNode = node.SelectSingleNode("Title");
                        if (recordIDNode != null)
                        {
                            tool.title = recordIDNode.InnerText;
                        }

                        // GET ICON CLASS IN ActionDefinition
                        recordIDNode = node.SelectSingleNode("IconClass");
                        if (recordIDNode != null)
                        {
                            tool.iconClass = recordIDNode.InnerText;
                        }

                        // GET CATEGORY IN ActionDefinition
                        recordIDNode = node.SelectSingleNode("Category");
                        if (recordIDNode != null)
                        {
                            // Enum.Parse throws on a name that is not a ToolCategory; the catch
                            // below then skips only this action, not the whole list.
                            tool.category = (ToolCategory)Enum.Parse(typeof(ToolCategory), recordIDNode.InnerText);
                        }

                        // GET SHORTCUT IN ActionDefinition
                        recordIDNode = node.SelectSingleNode("Shortcut");
                        if (recordIDNode != null)
                        {
                            tool.shortcut = GetToolShortcut(recordIDNode);
                        }

                        // GET TYPE IN ActionDefinition
                        recordIDNode = node.SelectSingleNode("Type");
                        if (recordIDNode != null)
                        {
                            tool.type = recordIDNode.InnerText;
                        }

                        // Indexer assignment, so a later definition with the same ID replaces an
                        // earlier one instead of throwing.
                        s_tools[tool.key] = tool;
                    }
                }
                catch (Exception e)
                {
                    // Per-action failures are only logged, so one bad definition never stops the
                    // rest from loading.
                    Logger.LogDebugException(e);
                }
            }

            xmlDoc = new XmlDocument();
            // Not inside a try, so malformed default toolset XML throws out of the static
            // constructor.
            xmlDoc.LoadXml(Resource.DefaultToolsXml);

            s_defaultToolsets = new Dictionary<ToolType, Tool[]>();
            // A null repository makes GetAllowedToolTypes return every ToolType, so the defaults
            // include the records toolbar whatever the user's rights.
            LoadToolsets(null, xmlDoc, s_defaultToolsets);
        }

        /// <summary>
        /// Reads /DefaultTools/&lt;TypeName&gt; for each allowed type and writes each one found
        /// into dict, so a single document can replace several types at once; types with no section
        /// keep their existing entries.
        /// </summary>
        private static void LoadToolsets(WARepository repo, XmlDocument xmlDoc, Dictionary<ToolType, Tool[]> dict)
        {
            // Round-trips each type through its name: the enum name is both the XML element name
            // and the value Enum.Parse restores.
            var toolTypes = GetAllowedToolTypes(repo);
            foreach (string type in toolTypes.Select(t => t.ToString()))
            {
                XmlNode rootNode = xmlDoc.SelectSingleNode("/DefaultTools/" + type);
                if (rootNode != null)
                {
                    // Drops items GetTool could not resolve; business process items, titled
                    // START_BP or keyed CMD_START_BP_..., are also dropped when hidden features
                    // say to hide business processes. With that flag set, items [CMD_A, START_BP,
                    // unknown] give [CMD_A].
                    dict[(ToolType)Enum.Parse(typeof(ToolType), type)] = rootNode.ChildNodes.Cast<XmlNode>().Select(n => GetTool(n)).Where(
                        t => t != null && (!(t.title == "START_BP" || t.key.StartsWith("CMD_START_BP_")) || !HiddenFeatures.GetHiddenFeatures().HideBusinessProcesses)).ToArray();
                }
            }
        }

        /// <summary>
        /// Resolves a toolbar Item node to a Tool: known action IDs are cloned from s_tools, IDs
        /// starting with CUSTOM_ get a fresh tool, CMD_START_BP_ IDs become business process tools,
        /// and anything else gives null.
        /// </summary>
        private static Tool GetTool(XmlNode node)
        {
            XmlNode child = node.SelectSingleNode("ID");
            // Items written by AddTools for a null tool or empty key have no ID and so come back
            // as null here.
            if (child == null)
            {
                return null;
            }

            string id = child.InnerText;
            if (s_tools.ContainsKey(id) || IsCustomAction(id))
            {
                // Cloning keeps the per-toolbar overrides below from changing the shared
                // definition in s_tools.
                Tool tool = s_tools.ContainsKey(id) ? s_tools[child.InnerText].Clone() : new Tool() { key = id, iconClass = "custom" };

                // GET CHILDREN OF TOOLBAR
                child = node.SelectSingleNode("Children");
                if (child != null && child.ChildNodes != null && child.ChildNodes.Count > 0)
                {
                    // Recursive, and unlike LoadToolsets it keeps nulls, so children arrays may
                    // hold null entries for unresolvable IDs.
                    tool.children = child.ChildNodes.Cast<XmlNode>().Select(n => GetTool(n)).ToArray();
                }

                // GET SHORTCUT IN TOOLBAR ITEM
                child = node.SelectSingleNode("Shortcut");
                if (child != null)
                {
                    tool.shortcut = GetToolShortcut(child);
                }

                // GET CATEGORY IN TOOLBAR ITEM
                child = node.SelectSingleNode("Category");
                if (child != null)
                {
                    tool.category = (ToolCategory)Enum.Parse(typeof(ToolCategory), child.InnerText);
                }

                // GET TITLE IN TOOLBAR ITEM
                if (!IsCustomAction(id))
                { // since Title is the only fields used to put your own text in the toolbar, custom actions shouldn't override the title.
                    // An empty Title element is ignored, so the definition's title stays.
                    child = node.SelectSingleNode("Title");
                    if (child != null && !String.IsNullOrEmpty(child.InnerText))
                    {
                        tool.title = child.InnerText;
                    }
                }

                // GET ICONCLASS IN TOOLBAR ITEM
                child = node.SelectSingleNode("IconClass");
                // Empty values are skipped so a blank IconClass cannot wipe the definition's
                // class.
                if (child != null && !String.IsNullOrEmpty(child.InnerText))
                {
                    tool.iconClass = child.InnerText;
                }

                // GET EXPOSED IN TOOLBAR ITEM
                XmlAttribute idAttr = node.Attributes["Exposed"];
                if (idAttr != null)
                {
                    // don't show items that aren't exposed
                    bool result;
                    // Any text that is not true or false, such as "yes", hides the item; with no
                    // Exposed attribute the value cloned from the definition stays.
                    if (!Boolean.TryParse(idAttr.InnerText, out result))
                    {
                        tool.exposed = false;
                    }
                    else
                    {
                        tool.exposed = result;
                    }
                }

                // Known and custom IDs return here, so an ID starting with CMD_START_BP_ that is
                // also in s_tools keeps its definition instead of taking the branch below.
                return tool;
            }
            else if (id.StartsWith("CMD_START_BP_"))
            {
                // The IconClass written by AddTools for a business process is its bpClass, so it
                // is read back into bpClass while the shown icon is fixed as bp-18.
                string bpClass = node.SelectSingleNode("IconClass")?.InnerText;
                // Null when the item has no Title element.
                string title = node.SelectSingleNode("Title")?.InnerText;
                return new Tool()
                {
                    key = id,
                    title = title,
                    iconClass = "bp-18",
                    bpClass = bpClass,
                    exposed = true
                };
            }
            // Unknown IDs give null, which LoadToolsets filters out and child arrays keep.
            return null;
        }

        /// <summary>
        /// Builds a ToolShortcut from a Shortcut element: the text is stored as an int key code
        /// when Code parses as true, otherwise as the raw string. For &lt;Shortcut Flags="2"
        /// Code="True"&gt;65&lt;/Shortcut&gt; the result has flags 2 and shortcut int 65.
        /// </summary>
        private static ToolShortcut GetToolShortcut(XmlNode node)
        {
            try
            {
                ToolShortcut shortcut = new ToolShortcut();

                XmlAttribute flags = node.Attributes["Flags"];
                XmlAttribute isCode = node.Attributes["Code"];
                string key = node.InnerText;

                if (flags != null)
                {
                    // Int32.Parse throws on non-numeric flags; the catch then returns null, so the
                    // tool has no shortcut at all.
                    shortcut.flags = Int32.Parse(flags.InnerText);
                }
                bool tempBool = false;
                if (isCode != null && Boolean.TryParse(isCode.InnerText, out tempBool) && tempBool)
                {
                    // Fails the same way if Code is true but the text is not an integer.
                    shortcut.shortcut = Int32.Parse(key);
                }
                else
                {
                    shortcut.shortcut = key;
                }

                return shortcut;
            }
            catch (Exception e)
            {
                Logger.LogDebugException(e);
                // Callers assign this null directly to tool.shortcut.
                return null;
            }
        }

        /// <summary>
        /// Keeps a tool in an exposed toolset unless it is an annotation in the document viewer, or
        /// its key is neither a known action, a custom action nor a business process; null entries
        /// pass through.
        /// </summary>
        private static bool IsToolAllowed(ToolType type, Tool t)
        {
            if (IsAnnotationInDocview(t, type))
            {
                return false;
            }
            // Checked again on read because stored user XML may name actions no longer defined.
            return t == null || s_tools.ContainsKey(t.key) || IsCustomAction(t.key) || IsBusinessProcess(t.key);
        }

        /// <summary>
        /// Returns null when the user has no stored toolset for the type, which callers take as
        /// use-the-defaults; otherwise the stored set minus disallowed tools.
        /// </summary>
        private Tool[] GetExposedToolset(ToolType type)
        {
            Tool[] toolset = null;
            if (m_exposedToolsets.TryGetValue(type, out toolset) && toolset != null)
            {
                // Filtered on every call rather than when loading, so the check always uses the
                // current s_tools.
                toolset = ProcessExposedToolset(type, toolset);
            }
            return toolset;
        }

        private Tool[] ProcessExposedToolset(ToolType type, Tool[] toolset)
        {
            if (toolset != null)
            {
                // Builds a new array, so the stored m_exposedToolsets entry itself is not changed.
                toolset = toolset.Where(t => IsToolAllowed(type, t)).ToArray();
            }
            return toolset;
        }

        /// <summary>
        /// Return the toolset with the given type.
        /// </summary>
        /// <param name="type">Type of the toolset we want to return.</param>
        /// <returns>Array of tools.</returns>
        public Tool[] GetToolset(ToolType type)
        {
            List<Tool> returnedTools = new List<Tool>();

            try
            {
                Tool[] exposed = GetExposedToolset(type);

                if (exposed != null)
                {
                    returnedTools = exposed.ToList();
                    // Groups are identified by title and other tools by key, the same rule
                    // ProcessAvailableToolset uses.
                    HashSet<string> seenKeys = new HashSet<string>();
                    foreach (Tool t in returnedTools)
                    {
                        if (t != null)
                        {
                            seenKeys.Add(t.key != "BUTTONS_GROUP" ? t.key : t.title);
                        }
                    }

                    // Appended defaults let the client still offer tools the user has not exposed.
                    // With exposed [A, B] and defaults [A, C, group G with children B and D], the
                    // result is A, B, C (hidden), G (hidden, children [D]).
                    foreach (Tool defaultTool in s_defaultToolsets[type])
                    {
                        if (defaultTool == null)
                        {
                            // Null defaults are copied through unchanged.
                            returnedTools.Add(defaultTool);
                        }
                        else
                        {
                            string toCheck = defaultTool.key != "BUTTONS_GROUP" ? defaultTool.key : defaultTool.title;
                            if (!seenKeys.Contains(toCheck))
                            {
                                // Cloned because exposed is set to false and children are replaced
                                // below, and the default must stay untouched for later calls.
                                Tool defaultToAdd = defaultTool.Clone();
                                defaultToAdd.exposed = false;
                                returnedTools.Add(defaultToAdd);

                                if (defaultToAdd.key == "BUTTONS_GROUP" && defaultToAdd.children != null)
                                {
                                    List<Tool> children = new List<Tool>();
                                    foreach (Tool child in defaultToAdd.children)
                                    {
                                        // Children already exposed on their own are removed so a
                                        // tool does not appear twice.
                                        if (child == null || !seenKeys.Contains(child.key))
                                        {
                                            children.Add(child);
                                        }
                                    }
                                    defaultToAdd.children = children.ToArray();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With nothing exposed the list holds the shared default Tool objects
                    // themselves, not clones.
                    returnedTools = s_defaultToolsets[type].ToList();
                }
            }
            catch (Exception e)
            {
                // On failure the list as built so far is returned, possibly empty.
                Logger.LogInformationalException(e);
            }

            return returnedTools.ToArray();
        }



        /// <summary>
        /// Return the user defined subset of each toolset.
        /// </summary>
        /// <param name="repo">WARepository</param>
        /// <returns>Dictionary ToolType, Tool Array</returns>
        public Dictionary<ToolType, Tool[]> GetExposedToolsets(WARepository repo)
        {
            // Cloned copies of each allowed type's exposed tools, or the exposed defaults where
            // the user stored none.
            return GetAllowedToolTypes(repo).ToDictionary(t => t, t => GetExposedTools(t, false));
        }

        /// <summary>
        /// Reads the toolsets stored for everyone in the repository's settings and builds exposed
        /// and available lists per allowed type, falling back to the default exposed tools when an
        /// attribute is missing, empty or fails to load.
        /// </summary>
        public ToolsetSettings GetEveryoneToolsetSettings(WARepository repo, UserSettings.WAUserSettings settings, BusinessProcessCache bpCache)
        {
            // Cleared first so GetEveryoneAttribute below reads current values, not ones cached by
            // an earlier request.
            repo.SettingsCache.ClearEveryoneAttributes(repo.Name);
            ToolsetSettings toolsetSettings = new ToolsetSettings();
            Dictionary<ToolType, Tool[]> everyoneExposedToolsets = new Dictionary<ToolType, Tool[]>();
            
            foreach (ToolType type in GetAllowedToolTypes(repo))
            {
                try
                {
                    XmlDocument everyoneXmlDoc = new XmlDocument();
                    string attributeValue = null;
                    string attributeName = ToolTypeToAttributeName(type);
                    if (!string.IsNullOrEmpty(attributeName))
                    {
                        attributeValue = repo.SettingsCache.GetEveryoneAttribute(repo, attributeName);
                    }
                    if (!string.IsNullOrEmpty(attributeValue))
                    {
                        // Throws on malformed XML; the catch logs it and the finally block puts
                        // the defaults in place.
                        everyoneXmlDoc.LoadXml(attributeValue);

                        // get everyone's exposed toolset for the current toolset type
                        Dictionary<ToolType, Tool[]> everyoneExposedToolsetsTemp = new Dictionary<ToolType, Tool[]>();
                        // The stored document may hold more than one type, so it is loaded into a
                        // temporary dictionary and only the current type is taken.
                        LoadToolsets(repo, everyoneXmlDoc, everyoneExposedToolsetsTemp);
                        Tool[] everyoneExposedToolset;
                        if (everyoneExposedToolsetsTemp.TryGetValue(type, out everyoneExposedToolset))
                        {
                            everyoneExposedToolsets[type] = ProcessExposedToolset(type, everyoneExposedToolset);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogDebugException(ex);
                }
                finally
                {
                    // if we were unable to get the real everyone attribute, set it to the default
                    Tool[] te = null;
                    // Runs on success as well, filling any type whose stored document was absent
                    // or had no section for that type.
                    if (!everyoneExposedToolsets.TryGetValue(type, out te) || te == null)
                    {
                        // Annotation tools are filtered here because ProcessExposedToolset, which
                        // does that filtering, was not applied to the defaults.
                        everyoneExposedToolsets[type] = GetWADefaultExposedToolset(type).Where(t => !IsAnnotationInDocview(t, type)).ToArray();
                    }
                }
            }

            // get mapping between toolset type and exposed toolset
            toolsetSettings.EveryoneExposedToolsets = everyoneExposedToolsets.ToDictionary(
                p => p.Key.ToString(),
                p => p.Value);

            // get mapping between toolset type and available toolset
            toolsetSettings.EveryoneAvailableToolsets = everyoneExposedToolsets.ToDictionary(
                p => p.Key.ToString(),
                p => ProcessAvailableToolset(settings, bpCache, p.Key, p.Value, false));

            return toolsetSettings;
        }

        /// <summary>
        /// Presents the everyone settings as a user's own available and exposed toolsets; the
        /// everyone and using-defaults fields stay unset.
        /// </summary>
        public ToolsetSettings GetDefaultToolsetSettings(WARepository repo, UserSettings.WAUserSettings settings, BusinessProcessCache bpCache)
        {
            var everyoneSettings = GetEveryoneToolsetSettings(repo, settings, bpCache);
            return new ToolsetSettings() {
                AvailableToolsets = everyoneSettings.EveryoneAvailableToolsets,
                ExposedToolsets = everyoneSettings.EveryoneExposedToolsets
            };
        }

        public Dictionary<ToolType, Tool[]> GetDefaultEveryoneExposedToolsets(WARepository repo)
        {
            // Clones of each default tool flagged exposed, ignoring anything the user stored.
            return GetAllowedToolTypes(repo).ToDictionary(t => t, t => GetWADefaultExposedToolset(t));
        }

        /// <summary>
        /// Returns clones of the user's exposed tools, or the exposed defaults when useDefault is
        /// true or the user has none; the result can always be changed by the caller.
        /// </summary>
        private Tool[] GetExposedTools(ToolType type, bool useDefault)
        {
            Tool[] toolset = new Tool[] { };
            Tool[] exposed = GetExposedToolset(type);


            if (!useDefault && exposed != null)
            {
                // Null entries stay in place as nulls so positions match the stored toolset.
                toolset = exposed.Select(t => t != null ? t.Clone() : null).ToArray();
            }
            else
            {
                toolset = GetWADefaultExposedToolset(type);
            }

            return toolset;
        }

        private static Tool[] GetWADefaultExposedToolset(ToolType type)
        {
            // Nulls and unexposed tools are removed before cloning, so the Select's null check
            // never matters here.
            return s_defaultToolsets[type].Where(t => t != null && t.exposed).Select(t => t != null ? t.Clone() : null).ToArray();
        }

        /// <summary>
        /// Get available tools sets.
        /// </summary>
        /// <param name="repo">WARepository.</param>
        /// <param name="settings">The WAUserSettings of a user.</param>
        /// <param name="bpCache">The BusinessProcessCache of a session.</param>
        /// <returns>A dictionary of available toolsets.</returns>
        public Dictionary<ToolType, Tool[]> GetAvailableToolsets(WARepository repo, UserSettings.WAUserSettings settings, BusinessProcessCache bpCache)
        {
            // Each allowed type's full default list with exposed flags taken from the user's
            // exposed toolset.
            return GetAllowedToolTypes(repo).ToDictionary(t => t, t => GetAvailableTools(settings, bpCache, t, false));
        }

        public Dictionary<ToolType, Tool[]> GetDefaultEveryoneAvailableToolsets(WARepository repo, UserSettings.WAUserSettings settings, BusinessProcessCache bpCache)
        {
            // Like GetAvailableToolsets but using the default exposed tools for every type instead
            // of any stored choice.
            return GetDefaultEveryoneExposedToolsets(repo).ToDictionary(
                p => p.Key,
                p => ProcessAvailableToolset(settings, bpCache, p.Key, p.Value, false));
        }

        /// <summary>
        /// Passes null on to ProcessAvailableToolset when the user stored nothing, which makes it
        /// use the default exposed flags.
        /// </summary>
        private Tool[] GetAvailableTools(UserSettings.WAUserSettings settings, BusinessProcessCache bpCache, ToolType type, bool useDefault)
        {
            Tool[] exposedToolset = GetExposedToolset(type);
            return ProcessAvailableToolset(settings, bpCache, type, exposedToolset, useDefault);
        }

        /// <summary>
        /// Returns clones of every default tool for the type, annotation tools removed from the
        /// document viewer, each with exposed set by whether it is in exposedToolset; a START_BP
        /// tool gets one child per favorite business process that is not already exposed.
        /// </summary>
        private Tool[] ProcessAvailableToolset(UserSettings.WAUserSettings settings, BusinessProcessCache bpCache, ToolType type, Tool[] exposedToolset, bool useDefault)
        {
            // Cloned because exposed flags and START_BP children are changed below.
            Tool[] toolset = s_defaultToolsets[type].Select(t => t != null ? t.Clone() : null).ToArray();

            // Exclude annotation tools from available viewer tools
            toolset = toolset.Where(t => !IsAnnotationInDocview(t, type)).ToArray();

            if (useDefault || exposedToolset == null)
            {
                // A null or ignored exposedToolset is replaced by the defaults' own exposed tools,
                // so every later step has a set to check.
                exposedToolset = toolset.Where(t => t != null && t.exposed).ToArray();
            }

            HashSet<string> exposedTools = new HashSet<string>();
            foreach (Tool t in exposedToolset)
            {
                if (t != null)
                {
                    // Group titles stand in for keys, matching how GetToolset identifies groups.
                    if (t.key == "BUTTONS_GROUP")
                    {
                        exposedTools.Add(t.title);
                    }
                    else
                    {
                        exposedTools.Add(t.key);
                    }
                }
            }

            foreach (Tool t in toolset)
            {
                // We shouldn't have any null tools in the default set.
                if (t != null)
                {
                    // We need to create a child tool for each favorite.
                    if (t.title == "START_BP" && settings != null && bpCache != null)
                    {
                        // Only add tools for favorite business processes if they're not already exposed.
                        t.children = new FavoriteBusinessProcesses().GetFavoriteIds(settings).Select(id =>
                        {
                            string name, bpclass;
                            // Favorites the cache cannot describe are skipped, and so are
                            // favorites already exposed on the toolbar, so neither shows twice.
                            if (bpCache.GetInfo(id, out name, out bpclass))
                            {
                                // Hide the bp if it's exposed already so we don't show duplicates.
                                if (exposedToolset == null || !exposedTools.Contains("CMD_START_BP_" + id))
                                {
                                    return new Tool
                                    {
                                        key = "CMD_START_BP_" + id,
                                        iconClass = "bp-18",
                                        bpClass = bpclass,
                                        title = name
                                    };
                                }
                            }
                            return null;
                        }).Where(bp => bp != null).ToArray();
                    }

                    // If the default tool is exposed, we can show that to the user.
                    if (exposedTools.Contains(t.key != "BUTTONS_GROUP" ? t.key : t.title))
                    {
                        // Children keep their own flags when the parent is exposed, since the
                        // whole parent is shown.
                        t.exposed = true;
                    }
                    else
                    {
                        // Otherwise, 1. don't include since not exposed.
                        t.exposed = false;

                        // and 2. see if any of the children are exposed
                        if (t.children != null && t.title != "START_BP")
                        {
                            foreach (Tool childTool in t.children)
                            {
                                if (childTool != null && exposedTools.Contains(childTool.key))
                                {
                                    childTool.exposed = true;
                                }
                            }
                        }
                    }
                }
            }

            return toolset;
        }

        /// <summary>
        /// Gets the available, exposed, everyone and using-defaults toolset settings of a user.
        /// </summary>
        /// <param name="repo">WARepository.</param>
        /// <param name="userSettingsObj">The WAUserSettings of a user.</param>
        /// <returns>ToolsetSettings keyed by tool type name.</returns>
        public static ToolsetSettings GetToolsetSettings(WARepository repo, UserSettings.WAUserSettings userSettingsObj)
        {
            WATools tools = repo.WATools;
            // Null settings and cache mean the everyone available lists get no favorite business
            // process children.
            ToolsetSettings everyoneSettings = tools.GetEveryoneToolsetSettings(repo, null, null);
            return new ToolsetSettings()
            {
                AvailableToolsets = tools.GetAvailableToolsets(repo, userSettingsObj, repo.BusinessProcessCache).ToDictionary(
                    p => p.Key.ToString(),
                    p => p.Value),
                ExposedToolsets = tools.GetExposedToolsets(repo).ToDictionary(
                    p => p.Key.ToString(),
                    p => p.Value),
                EveryoneExposedToolsets = everyoneSettings.EveryoneExposedToolsets,
                EveryoneAvailableToolsets = everyoneSettings.EveryoneAvailableToolsets,
                UsingDefaults = tools.GetUsingDefaults(repo, userSettingsObj).ToDictionary(
                    p => p.Key.ToString(),
                    p => p.Value)
            };
        }

        /// <summary>
        /// Creates a JSON string of each toolset, keyed by tool type name.
        /// </summary>
        /// <param name="repo">WARepository.</param>
        /// <returns>JSON string of toolsets.</returns>
        public string GetToolsetsJson(WARepository repo)
        {
            // Later calls return the cached string whatever repository is passed, until
            // ReloadToolsets or ReloadExposedToolsets clears it.
            if (String.IsNullOrEmpty(m_toolsetsJson))
            {
                // Keys are type names and values come from GetToolset, so the JSON holds each
                // merged toolset with exposed and hidden tools together.
                m_toolsetsJson = new JavaScriptSerializer().Serialize(GetAllowedToolTypes(repo).ToDictionary(t => t.ToString(), t => GetToolset(t)));
            }

            return m_toolsetsJson;
        }

        /// <summary>
        /// Returns each allowed toolset, with both its exposed and its available tools.
        /// </summary>
        /// <param name="repo">WARepository.</param>
        /// <returns>Dictionary with all the toolsets (both available and exposed)</returns>
        public Dictionary<ToolType, Tool[]> GetAllToolsets(WARepository repo)
        {
            // Same merged lists as GetToolsetsJson, keyed by ToolType and never cached.
            return GetAllowedToolTypes(repo).Select(t => new KeyValuePair<ToolType, Tool[]>(t, GetToolset(t))).ToDictionary(i => i.Key, i => i.Value);
        }

        /// <summary>
        /// Updates WATools to hold newly passed tool sets.
        /// </summary>
        /// <param name="repo">WARepository.</param>
        /// <param name="xmlDoc">XmlDocument that contains tool sets.</param>
        public void ReloadToolsets(WARepository repo, XmlDocument xmlDoc)
        {
            // Replaced, not cleared, so a null document leaves the instance with no toolsets at
            // all.
            m_toolsets = new Dictionary<ToolType, Tool[]>();
            m_toolsetsJson = null;
            if (xmlDoc != null)
            {
                try
                {
                    // A failure is logged and leaves whatever types were loaded before it.
                    LoadToolsets(repo, xmlDoc, m_toolsets);
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                }
            }
        }

        /// <summary>
        /// Replaces the user's exposed toolset for one type from XML; a null document leaves that
        /// type null, meaning defaults.
        /// </summary>
        public void ReloadExposedToolsets(WARepository repo, XmlDocument xmlDoc, ToolType type)
        {
            // Created on first use because the XmlDocument constructor never sets it.
            if (m_exposedToolsets == null)
            {
                m_exposedToolsets = new Dictionary<ToolType, Tool[]>();
            }

            // Cleared before loading so a document without this type's section still removes the
            // old set.
            m_exposedToolsets[type] = null;
            m_toolsetsJson = null;
            if (xmlDoc != null)
            {
                try
                {
                    LoadToolsets(repo, xmlDoc, m_exposedToolsets);
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                }
            }
        }

        /// <summary>
        /// Updates WATools's tool sets with passed tool sets.
        /// </summary>
        /// <param name="dict">Tool sets to be updated in WebAccess.</param>
        /// <returns>XmlDocument that contains all tool sets.</returns>
        public XmlDocument UpdateToolsets(Dictionary<ToolType, Tool[]> dict)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // No resolver, so loading never fetches external resources.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml("<DefaultTools></DefaultTools>");
            if (dict != null)
            {
                foreach (var pair in dict)
                {
                    // A null value is stored too; AddTools then writes an empty section for that
                    // type.
                    m_toolsets[pair.Key] = pair.Value;
                }
            }

            var navigator = xmlDoc.CreateNavigator();
            foreach (var pair in m_toolsets)
            {
                // AppendChildElement returns nothing, so the new element is found again by
                // selecting the path and moving to it.
                var parent = navigator.Select("/DefaultTools");
                String toolType = pair.Key.ToString();
                parent.MoveNext();
                // The element name is the enum name, which LoadToolsets parses back into the
                // ToolType.
                parent.Current.AppendChildElement(null, toolType, null, null);

                var current = navigator.Select("/DefaultTools/" + toolType);
                current.MoveNext();
                AddTools(current.Current, pair.Value);
            }

            return xmlDoc;
        }

        /// <summary>
        /// Updates WATools's EXPOSED tool sets with passed tool sets.
        /// </summary>
        /// <param name="dict">Tool sets to be updated in WebAccess.</param>
        /// <param name="userSettings">The WAUserSettings of a user.</param>
        public void UpdateExposedToolsets(Dictionary<ToolType, Tool[]> dict, UserSettings.WAUserSettings userSettings)
        {
            foreach (var pair in dict)
            {
                XmlDocument xmlDoc = null;
                if (pair.Value != null)
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml("<DefaultTools></DefaultTools>");

                    var navigator = xmlDoc.CreateNavigator();
                    var parent = navigator.Select("/DefaultTools");
                    String toolType = pair.Key.ToString();
                    parent.MoveNext();
                    parent.Current.AppendChildElement(null, toolType, null, null);

                    var current = navigator.Select("/DefaultTools/" + toolType);
                    current.MoveNext();
                    AddTools(current.Current, pair.Value);
                }

                // SetToolSetting writes to ToolsetXml for any type outside the four named ones.
                SetToolSetting(userSettings, pair.Key, xmlDoc);
            }

            userSettings.Update();
        }

        /// <summary>
        /// Updates everyone's exposed toolsets and updates lockdowns
        /// </summary>
        /// <param name="userSettings"></param>
        /// <param name="toolsets"></param>
        /// <param name="toLockdowns"></param>
        public void UpdateEveryoneExposedToolsets(UserSettings.WAUserSettings userSettings, Dictionary<ToolType, Tool[]> toolsets, Dictionary<ToolType, bool> toLockdowns)
        {
            foreach (var pair in toolsets)
            {
                // ToolTypeToAttributeName returns null for types outside the four mapped ones.
                string attributeName = ToolTypeToAttributeName(pair.Key);
                if (pair.Value == null)
                {
                    userSettings.SetEveryoneAttribute(attributeName, null);
                    continue;
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml("<DefaultTools></DefaultTools>");

                var navigator = xmlDoc.CreateNavigator();
                var parent = navigator.Select("/DefaultTools");
                String toolType = pair.Key.ToString();
                parent.MoveNext();
                parent.Current.AppendChildElement(null, toolType, null, null);

                var current = navigator.Select("/DefaultTools/" + toolType);
                current.MoveNext();
                AddTools(current.Current, pair.Value);

                userSettings.SetEveryoneAttribute(attributeName, xmlDoc.OuterXml);
            }

            UserSettings.Lockdown lockdown = new UserSettings.Lockdown();
            // Only types flagged true are passed, each through Convert, which throws for any type
            // but the three toolbars, so toLockdowns must not flag Annotations true. The last
            // array names the lockdown properties this call manages.
            lockdown.SetLockdownProps("S-1-1-0", userSettings, toLockdowns.Where(pair => pair.Value).Select(pair => Convert(pair.Key)), new[] {
                    UserSettings.LockdownProp.BrowseToolbar,
                    UserSettings.LockdownProp.DocViewerToolbar,
                    UserSettings.LockdownProp.RecordToolbar
                });
            // One Update covers both the attribute changes and the lockdown changes.
            userSettings.Update();
        }

        private static UserSettings.LockdownProp Convert(ToolType toolType)
        {
            switch (toolType)
            {
                case ToolType.BrowseToolbar:
                    return UserSettings.LockdownProp.BrowseToolbar;
                case ToolType.DocViewerToolbar:
                    return UserSettings.LockdownProp.DocViewerToolbar;
                case ToolType.RecordToolbar:
                    return UserSettings.LockdownProp.RecordToolbar;
            }
            // Reached for Annotations and any other type without a lockdown property.
            throw new ArgumentException("Invalid ToolType: " + toolType);
        }

        /// <summary>
        /// Maps a type to the user setting that stores its exposed toolset; the default branch
        /// catches every other type.
        /// </summary>
        private static void SetToolSetting(UserSettings.WAUserSettings userSettings, ToolType type, XmlDocument xmlDoc)
        {
            switch (type)
            {
                case ToolType.BrowseToolbar:
                    userSettings.ToolsetFolderBrowser = xmlDoc;
                    break;
                case ToolType.RecordToolbar:
                    userSettings.ToolsetRecordManagement = xmlDoc;
                    break;
                case ToolType.DocViewerToolbar:
                    userSettings.ToolsetDocumentViewer = xmlDoc;
                    break;
                case ToolType.Annotations:
                    userSettings.ToolsetAnnotations = xmlDoc;
                    break;
                default:
                    userSettings.ToolsetXml = xmlDoc;
                    break;
            }
        }

        /// <summary>
        /// Reads the user's lockdown flag for the type; types outside the four listed give false.
        /// </summary>
        private static bool IsToolTypeLocked(UserSettings.WAUserSettings userSettings, ToolType type)
        {
            bool isLocked = false;
            switch (type)
            {
                case ToolType.BrowseToolbar:
                    isLocked = userSettings.LockedDownBrowseToolbar;
                    break;
               case ToolType.RecordToolbar:
                    isLocked = userSettings.LockedDownRecordToolbar;
                    break;
                case ToolType.DocViewerToolbar:
                    isLocked = userSettings.LockedDownDocViewerToolbar;
                    break;
                case ToolType.Annotations:
                    isLocked = userSettings.LockedDownAnnotationsToolbar;
                    break;
            }
            return isLocked;
        }

        /// <summary>
        /// Appends one Item per tool under the current element, recursing into children. A null
        /// tool or empty key still adds an empty Item, which GetTool reads back as null, so
        /// positions are kept.
        /// </summary>
        private static void AddTools(XPathNavigator currentNavigator, Tool[] tools)
        {
            if (tools != null)
            {
                XPathNavigator itemNavigator;
                foreach (Tool t in tools)
                {
                    currentNavigator.AppendChildElement(null, "Item", null, null);

                    // The element just appended is found by its position, last(), because
                    // AppendChildElement gives no navigator for it.
                    var item = currentNavigator.Select("Item[last()]");
                    item.MoveNext();
                    itemNavigator = item.Current;
                    if (t != null && !String.IsNullOrEmpty(t.key))
                    {
                        itemNavigator.AppendChildElement(null, "ID", null, t.key);
                        // Written as True or False from bool.ToString, which Boolean.TryParse in
                        // GetTool accepts.
                        itemNavigator.CreateAttribute(null, "Exposed", null, "" + t.exposed);

                        if (!String.IsNullOrEmpty(t.title))
                        {
                            itemNavigator.AppendChildElement(null, "Title", null, t.title);
                        }

                        if (!String.IsNullOrEmpty(t.iconClass))
                        {
                            // For business process tools the bpClass is written, and GetTool reads
                            // it back into bpClass; the condition checks iconClass even then.
                            itemNavigator.AppendChildElement(null, "IconClass", null, t.key.StartsWith("CMD_START_BP_") ? t.bpClass : t.iconClass);
                        }

                        if (t.children != null && t.children.Length > 0)
                        {
                            itemNavigator.AppendChildElement(null, "Children", null, null);
                            var child = itemNavigator.Select("Children[last()]");
                            child.MoveNext();
                            AddTools(child.Current, t.children);
                        }

                        if (t.shortcut != null)
                        {
                            itemNavigator.AppendChildElement(null, "Shortcut", null, "" + t.shortcut.shortcut);
                            var child = itemNavigator.Select("Shortcut[last()]");
                            child.MoveNext();
                            XPathNavigator childN = child.Current;

                            // Flags are written only when positive; GetToolShortcut then leaves
                            // flags at their default.
                            if (t.shortcut.flags > 0)
                            {
                                childN.CreateAttribute("", "Flags", "", "" + t.shortcut.flags);
                            }
                            if (t.shortcut.shortcut is int)
                            {
                                // Marks an int shortcut so GetToolShortcut parses it back as an
                                // int rather than a string.
                                childN.CreateAttribute("", "Code", "", "True");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get all the available tools that we support.
        /// </summary>
        /// <returns>List of Tools.</returns>
        public Tool[] GetAllAvailableTools()
        {
            // Clones, so callers can change the tools without touching s_tools.
            return s_tools.Values.Select(t => t.Clone()).ToArray();
        }

        /// <summary>
        /// Verify if the tool is a business process. It needs to start with CMD_START_BP.
        /// </summary>
        /// <param name="id">string.</param>
        /// <returns>true, it the tool is valid.</returns>
        private static bool IsBusinessProcess(string id)
        {
            // The prefix has no trailing underscore, so it also accepts every CMD_START_BP_ key.
            return id.StartsWith("CMD_START_BP");
        }

        /// <summary>
        /// Verify if the tool is a custom action. It needs to start with CUSTOM_.
        /// </summary>
        /// <param name="id">string.</param>
        /// <returns>true, it the tool is valid.</returns>
        private static bool IsCustomAction(string id)
        {
            // IDs with this prefix are accepted even though they are not in s_tools.
            return id.StartsWith("CUSTOM_");
        }

        /// <summary>
        /// Verify if the tool is an annotation tool in docview.
        /// </summary>
        /// <param name="t">Tool.</param>
        /// <param name="type">ToolType.</param>
        /// <returns>true, it the tool is invalid.</returns>
        private static bool IsAnnotationInDocview(Tool t, ToolType type)
        {
            // False for every toolbar other than the document viewer; there a tool is excluded
            // when it is the ANNOTATIONS group or an AnnotationItems command.
            return type == ToolType.DocViewerToolbar && (
                (t.title != null && t.title.Equals("ANNOTATIONS")) // contains ANNOTATIONS
                || (t.key != null && AnnotationItems.Contains(t.key))); // is an annotation option
        }

        /// <summary>
        /// Name of the user and everyone attribute that holds a type's stored toolset; null for
        /// types without one, which GetEveryoneToolsetSettings skips.
        /// </summary>
        private static string ToolTypeToAttributeName(ToolType type)
        {
            switch (type)
            {
                case ToolType.BrowseToolbar:
                    return "[WebAccess]ToolsetFolderBrowser";
                case ToolType.RecordToolbar:
                    return "[WebAccess]ToolsetRecordManagement";
                case ToolType.DocViewerToolbar:
                    return "[WebAccess]ToolsetDocumentViewer";
                case ToolType.Annotations:
                    return "[WebAccess]ToolsetAnnotations";
            }

            return null;
        }

        /// <summary>
        /// True for a type when the user has no loaded exposed toolset or the stored user attribute
        /// is empty, meaning the toolbar shows the defaults.
        /// </summary>
        private Dictionary<ToolType, bool> GetUsingDefaults(WARepository repo, UserSettings.WAUserSettings userSettings)
        {
            return GetAllowedToolTypes(repo).ToDictionary(
                toolType => toolType,
                toolType => !m_exposedToolsets.ContainsKey(toolType) || m_exposedToolsets[toolType] == null 
                || String.IsNullOrEmpty(userSettings.GetUserAttribute(ToolTypeToAttributeName(toolType), true)));
        }

        private static IEnumerable<ToolType> GetAllowedToolTypes(WARepository repo)
        {
            // A null repository allows every type, which is how the static defaults are loaded;
            // otherwise the records toolbar needs both the server's Records Management feature and
            // the session's privilege.
            bool hasRM = repo == null || (repo.Server.Features.Contains("Records Management") && repo.SessionAdapter.HasAnyPrivileges(Obnevio.RepositoryAccess.Privileges.RecordsManagement));
            // hasRM is computed once, but the Where is lazy and runs again each time the result is
            // enumerated.
            return ((ToolType[])Enum.GetValues(typeof(ToolType))).Where(toolType =>
                toolType != ToolType.RecordToolbar || hasRM != false);
        }
    }
}
