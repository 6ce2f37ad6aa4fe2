/*
 * Keeps a user's quick search choices for a repository in that user's settings, and converts the
 * legacy form (an integer flag attribute plus numbered text attributes) into an XML list the first
 * time it is read. The methods that take a repository name each get the session, look up the
 * repository by name and fetch its settings object before reading or writing attributes.
 * "[Search]SelectedQuickSearches" holds one comma-separated list that mixes built-in search flags,
 * written as integers, with custom search guids. Everyone-scope selections are stored apart from
 * it. The file also defines an XSLT context that resolves a case-insensitive equals() function for
 * XPath, and plain data classes for search definitions and saved searches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using LFSO91Lib;
using System.Xml.XPath;
using Obnevio.WebAccess.Resources;
using System.Xml.Xsl;
using SearchTypeFlags = Obnevio.WebAccess.Common.Searching.SearchTypeFlags;

namespace Obnevio.WebAccess.Common.Searches {
    #region Custom Quick Search
    public class CustomQuickSearch {

        /// <summary>
        /// Replaces the stored personal quick search XML with the given items. The selection
        /// attribute is left as it was, so a guid selected for an item that is no longer in the
        /// list simply matches nothing when the list is loaded.
        /// </summary>
        public static void SaveCustomQuickSearches(string repoName, CustomQuickSearchData[] items) {
            WebAccessSession sessionobj = WebAccessSession.GetSessionObject();
            LFDatabase repo = sessionobj.ConnectionManager.GetRepositoryByName(repoName);
            Obnevio.WebAccess.Common.UserSettings.UserSettings settingsobj = sessionobj.ConnectionManager.GetUserSettings(repo);
            CreateQuickSearchXml(items, settingsobj);
        }

        public static void SaveQuickSearches(string repoName, SearchDefinition searchinfo) {
            WebAccessSession sessionobj = WebAccessSession.GetSessionObject();
            LFDatabase repo = sessionobj.ConnectionManager.GetRepositoryByName(repoName);
            Obnevio.WebAccess.Common.UserSettings.UserSettings settingsobj = sessionobj.ConnectionManager.GetUserSettings(repo);
            // Standard QuickSearch
            string newQuickSearches = string.Empty;
            // Only the exact text "1" turns a built-in search on. Each flag is written with a
            // trailing comma, and UserItems follows unchanged. For example, SearchText and
            // SearchNames set with UserItems "g1" produce "<text flag>,<name flag>,g1".
            if(searchinfo.SearchText == "1")
                newQuickSearches += string.Format("{0},", (int)SearchTypeFlags.SearchTypeText);
            if (searchinfo.SearchAnnotations == "1")
                newQuickSearches += string.Format("{0},", (int)SearchTypeFlags.SearchTypeAnnotations);
            if (searchinfo.SearchFields == "1")
                newQuickSearches += string.Format("{0},", (int)SearchTypeFlags.SearchTypeFields);
            if (searchinfo.SearchNames == "1")
                newQuickSearches += string.Format("{0},", (int)SearchTypeFlags.SearchTypeEntryName);
            newQuickSearches += searchinfo.UserItems;

            // TrimEnd removes the comma left over when UserItems is empty or null, so the list
            // never ends in an empty entry.
            settingsobj.SetAttribute("[Search]SelectedQuickSearches", newQuickSearches.TrimEnd(','));

            // Everyone Quick Search
            string newEveryoneQuickSearches = searchinfo.EveryoneItems ?? String.Empty;

            settingsobj.SetAttribute("[Search]SelectedEveryoneQuickSearches", newEveryoneQuickSearches);

            // Both selection attributes are set before this single Update call.
            settingsobj.Update();
        }


        /// <summary>
        /// In the XML format, the built-in flags are rebuilt by ORing every list entry that parses
        /// as an integer. An empty list falls back to Text|Fields. In the legacy format, the whole
        /// flag attribute is parsed as one integer, and a missing value gives 0.
        /// </summary>
        public static int GetDefaultSearchFlags(string repoName) {
            WebAccessSession sessionobj = WebAccessSession.GetSessionObject();
            LFDatabase repo = sessionobj.ConnectionManager.GetRepositoryByName(repoName);
            Obnevio.WebAccess.Common.UserSettings.UserSettings settingsobj = sessionobj.ConnectionManager.GetUserSettings(repo);

            if (UsingNewQuickSearch(settingsobj)) {
                string selectedSearches = settingsobj.GetAttribute("[Search]SelectedQuickSearches");

                if(String.IsNullOrEmpty(selectedSearches))
                    return (int)SearchTypeFlags.SearchTypeText | (int)SearchTypeFlags.SearchTypeFields;

                string[] selectedSearchArr = selectedSearches.Split(',');

                int searchFlags = 0;
                int temp = 0;

                foreach (string selectedSearch in selectedSearchArr) {
                    temp = 0;
                    
                    // Guid entries fail TryParse and add nothing. For example, "1,4,g1" gives 1|4
                    // = 5.
                    if (int.TryParse(selectedSearch, out temp)) {
                        searchFlags |= temp;
                    }
                }

                return searchFlags;
            }
            else {
                string flags = settingsobj.GetAttribute("[SEARCH]QuickSearchFlags");
                if (!string.IsNullOrEmpty(flags))
                    return int.Parse(flags);
            }
            return 0;
        }

        /// <summary>
        /// Returns the personal items first and the everyone-scope items after them. When the
        /// settings do not yet count as XML format, the legacy entries are read, each one's checked
        /// state is taken from the legacy flags, and the result is written back as XML so that
        /// later calls can read it from there.
        /// </summary>
        public static CustomQuickSearchData[] GetCustomQuickSearchItems(string repoName) {

            WebAccessSession sessionobj = WebAccessSession.GetSessionObject();
            LFDatabase repo = sessionobj.ConnectionManager.GetRepositoryByName(repoName);
            Obnevio.WebAccess.Common.UserSettings.UserSettings settingsobj = sessionobj.ConnectionManager.GetUserSettings(repo);

            List<CustomQuickSearchData> items = new List<CustomQuickSearchData>();

            if (UsingNewQuickSearch(settingsobj)) {
                // Get personal quick searches
                XmlDocument xmlDoc = settingsobj.GetXmlAttribute("[Search]CustomQuickSearchXml");
                items.AddRange(LoadQuickSearchXML(xmlDoc, settingsobj.GetAttribute("[Search]SelectedQuickSearches"), false));
            }
            else {
                // Get Legacy Settings
                string preference = settingsobj.GetAttribute("[SEARCH]QuickSearchFlags");

                int SearchFlags = 0;
                // A missing flag attribute leaves 0, so no legacy item starts checked.
                if (preference != null)
                    SearchFlags = int.Parse(preference);

                // Reads CustomQuickSearch1, CustomQuickSearch2 and so on, and stops at the first
                // index that is missing, empty or has no newline. Entries after a gap are never
                // read.
                for (int i = 1; settingsobj.GetAttribute("[SETTINGS]CustomQuickSearch" + i.ToString()) != null; i++) {

                    string quicksearchdefnString = settingsobj.GetAttribute("[SETTINGS]CustomQuickSearch" + i.ToString());

                    if (quicksearchdefnString.Length <= 0)
                        break;

                    int NewlineIndex = quicksearchdefnString.IndexOf('\n');
                    if (NewlineIndex == -1)
                        break;

                    string name = StringTable.GetString("SEARCH") + i.ToString();
                    // The text before the first newline is the name and the text after it is the
                    // query. For example, "Invoices\nquery" gives the name "Invoices"; "\nquery"
                    // at index 2 gives the localized "SEARCH" string followed by "2".
                    items.Add(new CustomQuickSearchData((quicksearchdefnString.Substring(0, NewlineIndex).Length == 0) ? name : quicksearchdefnString.Substring(0, NewlineIndex), quicksearchdefnString.Substring(NewlineIndex + 1), IsCustomQuickSearchItemChecked(SearchFlags, i), false));
                }
                CreateNewQuickSearch(items.ToArray(), settingsobj);
            }

            XmlDocument xmlDocEveryone = settingsobj.GetXmlAttributeEveryone("[Search]CustomQuickSearchXml");
            items.AddRange(LoadQuickSearchXML(xmlDocEveryone, settingsobj.GetAttribute("[Search]SelectedEveryoneQuickSearches"), true));

            return items.ToArray();
        }

        /// <summary>
        /// Custom item bits sit above the built-in flags. The shift is the number of enum values
        /// minus one, plus nItem minus one. For example, with 5 enum values, item 1 reads bit 4 and
        /// item 2 reads bit 5.
        /// </summary>
        public static bool IsCustomQuickSearchItemChecked(int SearchFlags, int nItem) {

            int tempflags = Enum.GetValues(typeof(SearchTypeFlags)).Length - 1;
            int tempOrFlags = SearchFlags >> (tempflags + nItem - 1);
            if ((tempOrFlags & 1) == 0)
                return false;

            return true;
        }

        /// <summary>
        /// An item is checked when its guid is in the comma list; the match ignores case. A null
        /// document gives an empty array.
        /// </summary>
        private static CustomQuickSearchData[] LoadQuickSearchXML(XmlDocument xmlDoc, string selectedSearchesStr, bool isEveryone) {
            List<CustomQuickSearchData> items = new List<CustomQuickSearchData>();

            Dictionary<string, bool> selectedSearches = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

            // Only check Quick Searched if they're in the list of selected quick serches
            if (!String.IsNullOrEmpty(selectedSearchesStr)) {
                string[] selectedSearchArr = selectedSearchesStr.Split(',');

                foreach (string selectedSearch in selectedSearchArr) {
                    // A repeated entry overwrites itself, so duplicates have no effect.
                    selectedSearches[selectedSearch] = true;
                }
            }

            if (xmlDoc != null) {
                XmlNodeList nodeList = xmlDoc.SelectNodes("/QuickSearches/QuickSearch");
                // A QuickSearch element that lacks a name, query or guid attribute throws inside
                // the try block and is skipped without stopping the loop.
                foreach (XmlNode node in nodeList) {
                    try {
                        string name = node.Attributes["name"].Value;
                        string query = node.Attributes["query"].Value;
                        string guid = node.Attributes["guid"].Value;
                        items.Add(new CustomQuickSearchData(name, query, guid, selectedSearches.ContainsKey(guid), isEveryone));
                    }
                    catch {
                    }
                }
            }

            return items.ToArray();
        }

        // Determine if the settings doc has the new quick search xml, or if it needs to be migrated form the legacy format.
        private static bool UsingNewQuickSearch(Obnevio.WebAccess.Common.UserSettings.UserSettings settingsobj) {
            // Returns false when the personal XML is empty or identical to the everyone-scope XML.
            // In that case callers take the legacy path, which writes a personal XML list again.
            string xml = settingsobj.GetAttribute("[Search]CustomQuickSearchXml");
            string xmlEveryone = settingsobj.GetAttributeEveryone("[Search]CustomQuickSearchXml");

            return !String.IsNullOrEmpty(xml) && !string.Equals(xml, xmlEveryone);
        }

        /// <summary>
        /// Builds a new document with one QuickSearch element per item, carrying name, query and
        /// guid attributes. A null or empty array stores just the empty root, which clears the
        /// personal list.
        /// </summary>
        private static void CreateQuickSearchXml(CustomQuickSearchData[] items, Obnevio.WebAccess.Common.UserSettings.UserSettings settingsobj) {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version='1.0' encoding='Unicode'?><QuickSearches></QuickSearches>");
            XPathNavigator rootNav = doc.CreateNavigator();
            XPathNodeIterator iter = rootNav.Select("/QuickSearches");
            // MoveNext to root node
            iter.MoveNext();

            if (items != null && items.Length != 0) {
                foreach (CustomQuickSearchData item in items) {
                    // Create a node with the pieces, set all the attributes, then append
                    XmlNode node = doc.CreateNode(XmlNodeType.Element, "QuickSearch", "");
                    XPathNavigator nav = node.CreateNavigator();
                    nav.MoveToChild("QuickSearch", "");
                    nav.CreateAttribute("", "name", "", item.Name);
                    nav.CreateAttribute("", "query", "", item.Data);
                    nav.CreateAttribute("", "guid", "", item.Guid);

                    // AppendChild copies the navigator's node into the document under the root;
                    // the standalone node itself is not attached.
                    iter.Current.AppendChild(nav);
                }
            }

            settingsobj.SetAttibute("[Search]CustomQuickSearchXml", doc.InnerXml);
            settingsobj.Update();
        }


        /// <summary>
        /// Writes the same XML as CreateQuickSearchXml. It also builds a new selection list: first
        /// the legacy built-in flags as separate integers, then the guid of each checked item. The
        /// result matches the list format SaveQuickSearches writes and GetDefaultSearchFlags reads.
        /// </summary>
        private static void CreateNewQuickSearch(CustomQuickSearchData[] items, Obnevio.WebAccess.Common.UserSettings.UserSettings settingsobj) {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version='1.0' encoding='Unicode'?><QuickSearches></QuickSearches>");
            XPathNavigator rootNav = doc.CreateNavigator();
            XPathNodeIterator iter = rootNav.Select("/QuickSearches");
            // MoveNext to root node
            iter.MoveNext();

            string activeQuickSearches = string.Empty;

            // Get new flags from the legacy searches 
            string legacyStr = settingsobj.GetAttribute("[SEARCH]QuickSearchFlags");

            if (!String.IsNullOrEmpty(legacyStr)) {
                try {
                    int legacyVal = int.Parse(legacyStr);
                    // The enum's values are cast to int[] so each one can be tested as a bit mask
                    // against the legacy integer.
                    int[] values = (int[])Enum.GetValues(typeof(SearchTypeFlags));

                    foreach (var value in values) {
                        // None is skipped. Any other value that shares a bit with the legacy
                        // integer is listed. For example, legacy 5 with values 1, 2 and 4 gives
                        // "1,4,".
                        if (value != (int)SearchTypeFlags.None && (value & legacyVal) > 0) {
                            activeQuickSearches += string.Format("{0},", value);
                        }
                    }
                }
                catch { }
            }

            if (items != null && items.Length != 0) {
                foreach (CustomQuickSearchData item in items) {
                    XmlNode node = doc.CreateNode(XmlNodeType.Element, "QuickSearch", "");
                    XPathNavigator nav = node.CreateNavigator();
                    nav.MoveToChild("QuickSearch", "");
                    nav.CreateAttribute("", "name", "", item.Name);
                    nav.CreateAttribute("", "query", "", item.Data);
                    nav.CreateAttribute("", "guid", "", item.Guid);
                    
                    iter.Current.AppendChild(nav);

                    if(item.IsChecked) {
                        activeQuickSearches += item.Guid + ",";
                    }
                }
            }

            settingsobj.SetAttibute("[Search]CustomQuickSearchXml", doc.InnerXml);
            // The trailing comma from either loop is trimmed before the list is stored.
            settingsobj.SetAttibute("[Search]SelectedQuickSearches", activeQuickSearches.TrimEnd(','));
            settingsobj.Update();
        }
    }

    /// <summary>
    /// XSLT context used to compile XPath expressions: it resolves a single custom function,
    /// equals, by namespace, defines no variables, treats all documents as equal in order and keeps
    /// whitespace.
    /// </summary>
    class CustomXsltContext : XsltContext
    {
        public CustomXsltContext() : base() { }

        public CustomXsltContext(NameTable table) : base(table) { }


        public override bool Whitespace
        {
            get { return true; }

        }

        public override int CompareDocument(string baseUri, string nextbaseUri)
        {
            return 0;
        }

        public override bool PreserveWhitespace(XPathNavigator node)
        {
            return true;
        }

        private class EqualsFunction : IXsltContextFunction
        {
            public const string Namespace = "http://lfwebaccessSearch.local/";
            public const string FunctionName = "equals";

            private XPathResultType[] m_argTypes = new XPathResultType[] { XPathResultType.Any, XPathResultType.Any };
            public XPathResultType[] ArgTypes
            {
                get { return m_argTypes; }
            }

            /// <summary>
            /// A string is used as is. A node-set gives the string value of its first node, and an
            /// empty node-set throws. Any other argument type, such as a number or a boolean, also
            /// throws.
            /// </summary>
            private string GetStringFromInvokeArgument(object arg)
            {
                string result = null;
                if(arg is string)
                    result = (string)arg;
                else if(arg is XPathNodeIterator)
                {
                    XPathNodeIterator iter = (XPathNodeIterator)arg;
                    if(iter.MoveNext())
                    {
                        XPathNavigator nav = iter.Current;
                        result = nav.ToString();
                    }
                    else
                        throw new ArgumentException("One of argument doesn't expand as string.");
                }
                else
                    throw new ArgumentException("equals() only support string or node path");
                return result;
            }

            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                if(args.Length != 2)
                    throw new ArgumentException("equals() only takes two arguments");

                string firstArg = GetStringFromInvokeArgument(args[0]);
                string secondArg = GetStringFromInvokeArgument(args[1]);

                // The comparison uses the current culture and ignores case, so "ABC" equals "abc".
                // The boolean matches the declared Boolean return type.
                bool equal = String.Equals(firstArg, secondArg, StringComparison.CurrentCultureIgnoreCase);

                return equal;
            }

            public int Maxargs
            {
                get { return 2; }
            }

            public int Minargs
            {
                get { return 2; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.Boolean; }
            }
        }

        /// <summary>
        /// The prefix is mapped through the namespaces registered on this context, so a query must
        /// bind its prefix to EqualsFunction.Namespace. An unknown namespace or function name
        /// returns null, meaning the function is not resolved.
        /// </summary>
        public override IXsltContextFunction ResolveFunction(string prefix, string name,
            XPathResultType[] ArgTypes)
        {
            IXsltContextFunction function = null;
            string ns = this.LookupNamespace(prefix);

            if(ns == CustomXsltContext.EqualsFunction.Namespace)
            {
                switch(name)
                {
                    case CustomXsltContext.EqualsFunction.FunctionName:
                        function = new EqualsFunction();
                        break;

                    default:
                        break;
                }
            }


            return function;
        }

        /// <summary>
        /// The context defines no variables, so every variable reference resolves to null.
        /// </summary>
        public override IXsltContextVariable ResolveVariable(string prefix, string name)
        {
            return null;
        }

    }

    #endregion
    #region Search Definition
    /// <summary>
    /// Input to SaveQuickSearches. The Search* fields act as switches that count only when they
    /// equal "1". UserItems is appended verbatim to the personal selection list, and EveryoneItems
    /// is stored verbatim, with null stored as an empty string.
    /// </summary>
    public class SearchDefinition {
        public string Name;
        public string BasicString;
        public string SearchText;
        public string SearchNames;
        public string SearchFields;
        public string SearchAnnotations;
        public SearchAttribute[] Attributes;
        public string CustomItems;
        public string UserItems;
        public string EveryoneItems;
    }

    public class SearchAttribute {
        public string ID;
        public bool IsIndexedFieldSearch;
        /// <summary>
        /// Name/value pairs that describe a single search attribute.
        /// </summary>
        public SearchAttributeProp[] Definition;
    }

    public class SearchAttributeProp {
        public string Name;
        public string Value;
        public SearchAttributeProp() { }
        public SearchAttributeProp(string name, string value) {
            this.Name = name;
            this.Value = value;
        }
    }

    #endregion
    
    #region Save Search
    /// <summary>
    /// Holds a saved search's name, the XmlNode that defines it and two type flags. The constructor
    /// stores the node reference as given.
    /// </summary>
    public class SavedSearchItem {
        public string Name;
        public XmlNode Data;
        public bool IsGlobalType;
        public bool IsLiteType;

        public SavedSearchItem() { }
        public SavedSearchItem(string name, XmlNode data, bool isGlobaltype, bool isLiteType) {
            this.Name = name;
            this.Data = data;
            this.IsGlobalType = isGlobaltype;
            this.IsLiteType = isLiteType;
        }
    }
    #endregion
}
