using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.WebStorage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Xml;

namespace Obnevio.WebAccess.Common.Searching
{
    [Serializable]
    public class RecentSearch
    {
        public string searchTerm { get; set; }
        public string searchXml { get; set; }
        public int index { get; set; }
    }

    [Serializable]
    public class RecentSearchBuffer
    {
        /// <summary>
        /// Used in the old implementation of the search manager to access the list of recent searches
        /// </summary>
        private const string ROOT_NODE = "recentsearches";

        /// <summary>
        /// Used in the old implementation of the search manager to access the list of recent searches
        /// </summary>
        private const string SEARCH_NODE = "search";

        /// <summary>
        /// Used in the old implementation of the search manager to access the list of recent searches
        /// </summary>
        private const string SEARCH_TERM_ATTR = "SearchTerm";

        /// <summary>
        /// Used in the old implementation of the search manager to access the list of recent searches
        /// </summary>
        private const string ATTRIBUTE_NAME = "XmlRecentSearches";

        /// <summary>
        /// Used in the old implementation of the search manager to access the list of recent searches
        /// </summary>
        private const string SETTING_NAME = "Data";

        /// <summary>
        /// At most 10 searches are kept; EnqueueUnique drops the oldest ones beyond this.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 10;
        private WARepository m_repo;
        /// <summary>
        /// The repository name is appended, so each repository keeps its own per-user buffer.
        /// </summary>
        private const string BUFFER_KEY_SHARED = "RecentSearchBuffer_Shared/";

        public RecentSearchBuffer(WARepository repo)
        {
            this.m_repo = repo;
        }

        /// <summary>
        /// Buffers searches across the application.
        /// </summary>
        /// <param name="searchXml"></param>
        /// <remarks>
        /// Searches are Buffered across the application and persisted in:
        ///     1) The WA Session
        ///     2) The WebStorage for the current repository
        /// </remarks>
        public void BufferRecentSearch(string searchXml)
        {
            // Any failure here is only logged, so a search that cannot be buffered never breaks
            // the search itself.
            CallTracer.GetCallTracer().TraceMethod(null, "BufferRecentSearch");
            try
            {
                // Return if search is empty
                string searchTerm = GetSearchTermFromXml(searchXml);
                // Searches with no BasicString text, or an empty one, are never buffered.
                if (string.IsNullOrEmpty(searchTerm))
                {
                    return;
                }

                List<RecentSearch> searchBuffer = GetPersistedQueue();
                RecentSearch recentSearch = new RecentSearch { searchTerm = searchTerm, searchXml = searchXml };
                // Read, change and write are separate steps, so two concurrent requests for one
                // user can overwrite each other's addition.
                EnqueueUnique(ref searchBuffer, recentSearch);
                PersistResult(searchBuffer);
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
        }

        public List<RecentSearch> GetRecentSearches(int requested)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetRecentSearches");
            try
            {
                if (requested <= 0)
                {
                    return new List<RecentSearch>();
                }

                List<RecentSearch> allSearches = GetPersistedQueue().ToList();
                // The buffer is stored oldest first; reversing puts the newest first, so GetRange
                // keeps the most recent. With 10 stored and 3 requested, the last 3 added come
                // back newest first.
                allSearches.Reverse();
                if (allSearches.Count > requested)
                {
                    return allSearches.GetRange(0, requested);
                }
                return allSearches;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                return new List<RecentSearch>();
            }
        }

        /// <summary>
        /// Convert the recent searches to an xml object and attempt to persist it.
        /// </summary>
        /// <remarks>
        /// This method should be called when the user logs out.
        /// </remarks>
        public void FlushRecentSearches()
        {
            CallTracer.GetCallTracer().TraceMethod(null, "FlushRecentSearches");
            try
            {
                var userSettings = m_repo.SettingsCache.GetUserSettings(m_repo, true);
                // Reads the same key that PersistResult writes, so the flush sees the latest
                // buffered searches.
                var webStorageBuffer = m_repo.WebStorage.GetPersistedObject<List<string>>(BUFFER_KEY_SHARED + m_repo.Name, WebStorageTech.Database, WebStorageType.PerUser);

                List<RecentSearch> storedSearches = null;
                if (webStorageBuffer.Value != null && webStorageBuffer.Value.Count > 0)
                {
                    storedSearches = new List<RecentSearch>();
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    for (int i = 0; i < webStorageBuffer.Value.Count; i++)
                    {
                        storedSearches.Add(serializer.Deserialize<RecentSearch>(webStorageBuffer.Value[i]));
                    }
                    // The stored strings are put back in saved order by index, which
                    // SerializeSearchBuffer sets to the list position.
                    storedSearches = storedSearches.OrderBy(x => x.index).ToList();
                }

                // Store searches in user settings upon logout
                if (storedSearches?.Count > 0)
                {
                    string xmlRecentSearches = WriteRecentSearchesXml(storedSearches);
                    userSettings.SetXmlAttribute(ATTRIBUTE_NAME, SETTING_NAME, xmlRecentSearches);
                    userSettings.Update();
                }
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
        }

        private List<RecentSearch> GetPersistedQueue()
        {
            // Retrieve buffer that is serialized and stored into WebStorage
            var webStorageBuffer = m_repo.WebStorage.GetPersistedObject<List<string>>(BUFFER_KEY_SHARED + m_repo.Name, WebStorageTech.Database, WebStorageType.PerUser);
            List<string> recentSearchesStringBuffer = webStorageBuffer.Value;
            List<RecentSearch> persistedRecentSearches = null;

            // Dezerialize the string from WebStorage
            if (recentSearchesStringBuffer != null && recentSearchesStringBuffer.Count > 0)
            {
                persistedRecentSearches = new List<RecentSearch>();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                for (int i = 0; i < recentSearchesStringBuffer.Count; i++)
                {
                    persistedRecentSearches.Add(serializer.Deserialize<RecentSearch>(recentSearchesStringBuffer[i]));
                }
                // Sorting by index restores the order from the last write, oldest first.
                persistedRecentSearches = persistedRecentSearches.OrderBy(x => x.index).ToList();
            }

            // No recent searches stored in WebStorage
            if (persistedRecentSearches == null)
            {
                // Retrieve recent searches from legacy user setting
                persistedRecentSearches = GetRecentSearchesFromSettings();

                // Serialize will be null if no legacy user setting
                webStorageBuffer.Value = SerializeSearchBuffer(persistedRecentSearches);
            }

            return persistedRecentSearches;
        }

        /// <summary>
        /// Serialize a list of RecentSearch objects into one serialized string.
        /// </summary>
        /// <param name="recentSearches"></param>
        /// <returns></returns>
        private List<string> SerializeSearchBuffer(List<RecentSearch> recentSearches)
        {
            if (recentSearches == null || recentSearches.Count == 0)
            {
                // Null rather than an empty list, so readers treat no searches and no buffer the
                // same way.
                return null;
            }

            List<string> serializedRecentSearches = new List<string>();
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            for (int i = 0; i < recentSearches.Count; i++)
            {
                RecentSearch recentSearch = recentSearches[i];
                // Overwrites index on the caller's objects so it always equals the position in
                // this list, e.g. 0 to 9 for a full buffer.
                recentSearch.index = i;
                serializedRecentSearches.Add(serializer.Serialize(recentSearch));
            }
            return serializedRecentSearches;
        }


        //Persist the current buffer
        private void PersistResult(List<RecentSearch> searchBuffer)
        {
            var persistentObject = m_repo.WebStorage.GetPersistedObject<List<string>>(BUFFER_KEY_SHARED + m_repo.Name, WebStorageTech.Database, WebStorageType.PerUser);
            persistentObject.Value = SerializeSearchBuffer(searchBuffer);
        }

        /// <summary>
        /// Tries to pull the query term from the first instance of BasicString
        /// </summary>
        /// <param name="searchXml"></param>
        /// <returns></returns>
        private string GetSearchTermFromXml(string searchXml)
        {
            if (string.IsNullOrEmpty(searchXml))
            {
                return string.Empty;
            }

            // Greedy (.*) without Singleline stops at a line break and takes text up to the last
            // closing tag on that line, so two BasicString elements on one line come back as one
            // term.
            string pattern = @"(?: *)<BasicString>(.*)</BasicString>(?: *)";
            Regex r = new Regex(pattern, RegexOptions.IgnoreCase);
            var matches = r.Matches(searchXml);
            if (matches.Count > 0 && matches[0].Success)
            {
                return matches[0].Groups[1].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Add a recent search to the search buffer, overwrite the old one if the query string was already buffered
        /// </summary>
        /// <param name="buffer">The buffered searches</param>
        /// <param name="recentSearch">The search to add</param>
        private void EnqueueUnique(ref List<RecentSearch> buffer, RecentSearch recentSearch)
        {
            // remove old copies of the recent search
            RecentSearch recentInstance = buffer.SingleOrDefault(x => x.searchTerm == recentSearch.searchTerm);
            if (recentInstance != null)
            {
                buffer.Remove(recentInstance);
            }

            // add recent searched term to the end of the collection
            buffer.Add(recentSearch); 

            // remove oldest recent searches until the collection is under the maximum buffer size
            while (buffer.Count > MAX_BUFFER_SIZE)
            {
                // Index 0 is the oldest, so an 11th search drops the first one added.
                buffer.RemoveAt(0);
            }
        }

        /// <summary>
        /// Legacy method to turn a list of recent searches into one large searches object as an xml string
        /// </summary>
        /// <param name="searchBuffer"></param>
        /// <returns></returns>
        private string WriteRecentSearchesXml(List<RecentSearch> searchBuffer)
        {
            XmlDocument recentSearchesDoc = new XmlDocument();
            XmlNode rootNode = recentSearchesDoc.CreateElement(ROOT_NODE);
            recentSearchesDoc.AppendChild(rootNode);

            foreach (var item in searchBuffer)
            {
                XmlElement newNode = recentSearchesDoc.CreateElement(SEARCH_NODE);
                newNode.SetAttribute(SEARCH_TERM_ATTR, item.searchTerm);
                // InnerXml parses the stored search, so a search that is not well-formed XML
                // throws and the whole flush is only logged.
                newNode.InnerXml = item.searchXml;
                rootNode.AppendChild(newNode);
            }

            XmlWriterSettings formattingSettings = new XmlWriterSettings();
            formattingSettings.Indent = true;
            formattingSettings.IndentChars = "\t";
            using (var sw = new StringWriter())
            using (XmlWriter writer = XmlWriter.Create(sw, formattingSettings))
            {
                recentSearchesDoc.WriteTo(writer);
                writer.Flush();
                return sw.GetStringBuilder().ToString();
            }
        }

        /// <summary>
        /// The old method for moving searches into the WebStorage.  This is now only used when the WebStorage doesn't contain a buffer of searches.
        /// </summary>
        /// <returns></returns>
        private List<RecentSearch> GetRecentSearchesFromSettings()
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetRecentSearchesFromSettings");
            try
            {
                WAUserSettings userSettings = m_repo.SettingsCache.GetUserSettings(m_repo, true);
                // The key has the form "[XmlRecentSearches]Data", the attribute and setting names
                // that FlushRecentSearches writes.
                string recentSearches = userSettings.GetUserAttribute(string.Format("[{0}]{1}", ATTRIBUTE_NAME, SETTING_NAME), true);
                return ReadRecentSearchesXml(recentSearches);
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                return new List<RecentSearch>();
            }
        }

        /// <summary>
        /// Given an xml string of all recent searches retrieve a list.
        /// Schema:
        /// 
        /// <recentsearches>
        ///   <search SearchTerm="">
        ///     <SearchXml/>
        ///   </search>
        /// </recentsearches>
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private List<RecentSearch> ReadRecentSearchesXml(string strXml)
        {
            List<RecentSearch> recentSearches = new List<RecentSearch>();
            if (string.IsNullOrEmpty(strXml))
            {
                return recentSearches;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                using (var reader = new StringReader(strXml))
                {
                    // Settings that cannot be parsed give an empty list instead of an error.
                    doc.Load(reader);
                }
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                return recentSearches;
            }
            XmlNode rootNode = doc.SelectSingleNode(string.Format("/{0}", ROOT_NODE));
            if (rootNode != null)
            {
                foreach (XmlNode childNode in rootNode.ChildNodes)
                {
                    if (childNode.NodeType == XmlNodeType.Element)
                    {
                        // Elements without SearchTerm are skipped; the element name itself is not
                        // checked.
                        if (childNode.Attributes[SEARCH_TERM_ATTR] != null)
                        {
                            string searchTerm = childNode.Attributes[SEARCH_TERM_ATTR].Value;
                            string searchXml = childNode.InnerXml;
                            recentSearches.Add(new RecentSearch { searchTerm = searchTerm, searchXml = searchXml });
                        }
                    }
                }
            }
            return recentSearches;
        }
    }
}
