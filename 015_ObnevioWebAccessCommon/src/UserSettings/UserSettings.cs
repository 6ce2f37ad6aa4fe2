/*
 * Reads and writes per-trustee settings stored as repository trustee attributes named
 * "[SECTION]Key", and turns them into typed properties and a script object literal for the web
 * client. Reads go through per-session section caches: EnsurePrefixInMaps loads a whole
 * upper-cased section for the current trustee, GetAttributeFromCurrentUser reads from it, and
 * GetAttributeFromEveryoneUser falls back to the Everyone trustee through a per-session section
 * map and a static cross-session value cache. SetXmlAttribute splits values of 3000 characters or
 * more into a "MULTI-ATTR:n" header plus numbered chunks, and the Retrieve methods join them back.
 * Subclasses supply the database, the trustee objects, the indexer and Update, which the migration
 * helpers call after writing their flag attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Web;
using System.Web.SessionState;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Xml;
using System.Diagnostics;
using System.Threading;


namespace Obnevio.WebAccess.Common.UserSettings
{
    using LFSO91Lib;
    using Web.Util;
    using Web.Util.Cache;
    using Obnevio.WebAccess.Common.Util;
	
    /// <summary>
    /// Abstract class containing logic for manipulating trustee and repository settings.
    /// </summary>
    public abstract class UserSettings
    {
        #region Private - Inner logic
        /// <summary>
        /// A stored value starting with this marker is a header, not data: the text after it is the
        /// decimal chunk count. For example, "MULTI-ATTR:3" means three chunks follow under the
        /// same name with 0, 1 and 2 appended.
        /// </summary>
        private const string MULTIATTRIBUTE = "MULTI-ATTR:";
        /// <summary>
        /// A chunk name is the full attribute name followed by the zero-based index, so chunk 1 of
        /// "[SETTINGS]Foo" is "[SETTINGS]Foo1".
        /// </summary>
        private const string MULTIFORMAT = "{0}{1}";
        /// <summary>
        /// Legacy chunk name with a trailing "$", e.g. "[SETTINGS]Foo1$". It is read only as a
        /// fallback when the current-format chunk is null or empty, and nothing here writes it.
        /// </summary>
        private const string OLD_MULTIFORMAT = "{0}{1}$";

        /// <summary>
        /// Chunk size for SetXmlAttribute, which splits strings of this length or longer. A
        /// 7000-character string gives ceiling(7000/3000) = 3 chunks of 3000, 3000 and 1000
        /// characters. Exactly 3000 characters still becomes a header plus one chunk.
        /// </summary>
        private const int MAXSIZE = 3000;
        /// <summary>
        /// Well-known Windows SID for the Everyone group. Sections are fetched for it to serve as
        /// the fallback values behind the current trustee's own attributes.
        /// </summary>
        private const string EveryoneTrusteeSID = "S-1-1-0";

        private static readonly int EVERYONE_ATTRIBUTE_MAP_TIMEOUT = 1800000; // Half an hour
        /// <summary>
        /// Static, so it is shared by every instance and every session in the process. It maps
        /// "databaseName_attributeName" to the Everyone value, null results included, so a missing
        /// Everyone attribute is not looked up again while the cached dictionary lives.
        /// </summary>
        private static readonly CachedValue<Dictionary<string, string>> s_EveryAttributeMap = new CachedValue<Dictionary<string, string>>(EVERYONE_ATTRIBUTE_MAP_TIMEOUT);
        /// <summary>
        /// Guards the dictionary held by s_EveryAttributeMap: lookups take the reader side and
        /// inserts take the writer side.
        /// </summary>
        private static readonly ReaderWriterLockSlim s_EveryAttributeMapLock = new ReaderWriterLockSlim();
        

        /// <summary>
        /// # of seconds to keep this object in session
        /// </summary>
        private const int MAXAGE_SECONDS = 1200;

        /// <summary>
        /// Set by subclasses, and Expired measures age from it. Left at its default DateTime value,
        /// the object reports itself expired at once.
        /// </summary>
        protected DateTime initTime;

        #region IsExpired
        /// <summary>
        /// Determines whether this object should be thrown out or not.
        /// </summary>
        public bool Expired()
        {
            // Uses local wall-clock time. The object is expired only once more than 1200 seconds
            // have passed, so an age of exactly 1200 seconds still counts as valid.
            TimeSpan ts = DateTime.Now.Subtract(initTime);

            if (ts.TotalSeconds > MAXAGE_SECONDS) return true; //expired
            return false;
        }
        #endregion

        protected bool m_waitToUpdate;

        /// <summary>
        /// Session whose attribute maps and locks are used. When it is null, each method uses the
        /// session returned by WebAccessSession.GetSessionObject() instead.
        /// </summary>
        protected WebAccessSession m_waSession;
        #endregion

        #region Abstract - Trustee access
        /// <summary>
        /// Implemented by subclasses. MigrateColumnProfile and MigrateColumnDisplay call it as
        /// their final step, after setting their HasMigrated flags.
        /// </summary>
        public abstract void Update();

        public abstract string AccountName
        {
            get;
        }

        public abstract bool IsObnevioAccount
        {
            get;
        }

        public abstract Trustee_Type TrusteeType
        {
            get;
        }

        public abstract ILFDatabase LFDatabase
        {
            get;
        }

        public abstract ILFSecurableTrustee SecurableTrustee
        {
            get;
        }

        /// <summary>
        /// GetJsonRepresentation checks this for null and treats any exception from reading it or
        /// its privilege as "no bypass".
        /// </summary>
        public abstract ILFSecurableTrustee GetEveryoneTrustee
        {
            get;
        }
        #endregion

        #region Static - GetAttribute, GetUserSettings
        /// <summary>
        /// Reads an attribute straight from the given trustee, bypassing every session cache, and
        /// joins chunked values. A failure on the first read is swallowed and yields null, and a
        /// failed current-format chunk read counts as empty. Exceptions from the legacy-format
        /// chunk read and from parsing the header count reach the caller.
        /// </summary>
        public static string RetrieveAttribute(ILFSecurableTrustee secured, String attribute)
        {
            String retVal = null;

            String attr = null;
            try
            {
                attr = secured.get_Attribute(attribute);
            }
            catch (Exception) { }

            // Any value that does not start with the marker, null included, is returned unchanged.
            if ((attr != null) && (attr.StartsWith(MULTIATTRIBUTE)))
            {
                String strN = attr.Substring(MULTIATTRIBUTE.Length);
                // A header such as "MULTI-ATTR:x" makes int.Parse throw FormatException. A count
                // of 0 yields an empty string rather than null.
                int n = int.Parse(strN);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < n; i++)
                {
                    String subattr = string.Format(MULTIFORMAT, attribute, i);
                    String subattribute = "";
                    try
                    {
                        subattribute = secured.get_Attribute(subattr);
                    }
                    catch (Exception) { }

                    if (string.IsNullOrEmpty(subattribute))
                    {
                        // WebAccess 8.0.X used a different split algorithm that resulted in the
                        // subattr being legacy formatted.  Look for the subattr in legacy format before giving up.
                        subattr = string.Format(OLD_MULTIFORMAT, attribute, i);
                        subattribute = secured.get_Attribute(subattr);
                    }
                    // A chunk missing under both names appends nothing, because
                    // StringBuilder.Append of a null string is a no-op. The joined value then
                    // lacks that slice without any error.
                    sb.Append(subattribute);
                }
                retVal = sb.ToString();
            }
            else
            {
                retVal = attr;
            }

            return retVal;
        }

        /// <summary>
        /// Returns the section name between a leading "[" and the first "]", upper-cased with the
        /// invariant culture: "[Settings]Zoom" gives "SETTINGS". The result is empty when the name
        /// is shorter than two characters, does not start with "[", has no closing "]", or is
        /// "[]x". A null name throws NullReferenceException on the length check.
        /// </summary>
        private string ExtractPrefix(String name)
        {
            if (name.Length < 2 || name[0] != '[' )                return string.Empty;

            StringBuilder sb = new StringBuilder();
            int sz = name.Length;
            int i = 1;
            while (i < sz)
            {
                if (name[i] == ']')                    return sb.ToString();
                sb.Append(char.ToUpperInvariant(name[i]));
                i++;
            }

            return string.Empty;
        }
		
        /// <summary>
        /// Loads the current trustee's whole "[PREFIX]" section into the session's
        /// CurrentUserAttributeMap, keyed by the upper-cased prefix; calls for a prefix already in
        /// the map do nothing. An empty or null prefix is only logged, so unbracketed names never
        /// get a current-user section. The SID is the session's CurrentTrusteeSID, or, when that is
        /// empty, the SID of the trustee on the database's current connection.
        /// </summary>
        protected void EnsurePrefixInMaps(String prefix)
        {
            if (String.IsNullOrEmpty(prefix))
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "EnsurePrefixInMaps empty/null prefix detected.");
                return;
            }

            var waSession = m_waSession ?? WebAccessSession.GetSessionObject();

            LFDatabase lfdb = (LFDatabase)this.LFDatabase;
            var effectivePrefix = prefix.ToUpper();

            // The existence check and the load run under the session's trustee-attributes lock, so
            // two threads sharing the session cannot both fetch the same section.
            lock (waSession.TrusteeAttributesLock) {

                var retVal = waSession.CurrentUserAttributeMap;
                var trusteeSid = waSession.CurrentTrusteeSID;
                if (string.IsNullOrEmpty(trusteeSid))
                {
                    trusteeSid = ((ILFSecurableTrustee)((ILFConnection)lfdb.CurrentConnection).Trustee).SID;
                }

                if (!retVal.ContainsKey(effectivePrefix))
                {
                    // The section is requested by its bracketed, upper-cased name, e.g.
                    // "[SETTINGS]" for an input of "Settings".
                    retVal[effectivePrefix] = lfdb.GetTrusteeAttributesBySidEx(trusteeSid, "[" + effectivePrefix + "]", 900000);
                }
            }
        }

        /// <summary>
        /// Helper method to find the attribute given the name.
        /// We use the waSession to choose the correct user.
        /// IMPORTANT: Pulls the entire section and caches it. The next time an attribute from the same section
        /// is requested the cached values are returned instead of performing another database call.
        /// </summary>
        /// <param name="name">Name of the attribute to get.</param>
        /// <returns>The value of the attribute, or null if any fail happens.</returns>
        protected string GetAttributeFromCurrentUser(String name)
        {
            var waSession = m_waSession ?? WebAccessSession.GetSessionObject();

            lock (waSession.TrusteeAttributesLock)
            {
                String retVal = null;
                var prefix = ExtractPrefix(name);
                var CurrentUserAttributeMap = waSession.CurrentUserAttributeMap;
                // Missing sections are not loaded here. If EnsurePrefixInMaps has not run for this
                // prefix, the result is null, and GetRawAttribute then falls back to Everyone.
                if (CurrentUserAttributeMap.ContainsKey(prefix))
                {
                    var attribs = (LFTrusteeAttributes)CurrentUserAttributeMap[prefix];

                    attribs.Update();
                    if (attribs.HasAttribute(name))
                    {
                        retVal = attribs.GetAttribute(name);
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Two-level lookup of an Everyone value. The static cross-session dictionary keyed
        /// "dbName_name" is checked first, then the session's Everyone section map, which loads a
        /// section per prefix on demand. Whatever the second level finds, null included, is written
        /// to the static dictionary, so later calls from any session return it without consulting
        /// the session map.
        /// </summary>
        protected string GetAttributeFromEveryoneUser(String dbName, String name)
        {
            string value = null;
            Dictionary<string, string> everyAttributeMap = s_EveryAttributeMap.Value;
            var cacheKey = string.Format("{0}_{1}", dbName, name);

            // When the cache yields no dictionary, an empty one is created and stored before the
            // lookup.
            if (everyAttributeMap == null)
            {
                s_EveryAttributeMap.Value = everyAttributeMap = new Dictionary<string, string>();
            }

            using (Lock.GetReaderLock(s_EveryAttributeMapLock))
            {
                // A hit returns even when the cached value is null. TryGetValue, not a null test,
                // decides whether the session maps are consulted.
                if (everyAttributeMap.TryGetValue(cacheKey, out value))
                {
                    return value;
                }
            }

            var waSession = m_waSession ?? WebAccessSession.GetSessionObject();

            lock (waSession.EveryoneAttributesLock)
            {
                var prefix = this.ExtractPrefix(name);
                Dictionary<String, LFTrusteeAttributes> everyoneAttributesDictionary = waSession.EveryoneUserAttributeMap;
                LFDatabase lfdb = (LFDatabase)this.LFDatabase;

                // Check for existence of the prefix and initialize it if needed
                if (!everyoneAttributesDictionary.ContainsKey(prefix))
                {
                    // An empty prefix is not rejected here, so an unbracketed name requests the
                    // Everyone section "[]". Everyone sections use EVERYONE_ATTRIBUTE_MAP_TIMEOUT,
                    // whereas current-user sections are requested with 900000.
                    everyoneAttributesDictionary[prefix] =
                        lfdb.GetTrusteeAttributesBySidEx(EveryoneTrusteeSID, "[" + prefix + "]", EVERYONE_ATTRIBUTE_MAP_TIMEOUT);
                }

                // Check for the Prefix in the map
                if (everyoneAttributesDictionary.ContainsKey(prefix))
                {
                    LFTrusteeAttributes everyoneAttributes = everyoneAttributesDictionary[prefix];
                    if (everyoneAttributes.HasAttribute(name))
                    {
                        value = everyoneAttributes.GetAttribute(name);
                    }
                }
            }

            // The value is stored only after the session lock has been released, under the writer
            // side of the static map's lock.
            using (Lock.GetWriterLock(s_EveryAttributeMapLock))
            {
                everyAttributeMap[cacheKey] = value;
            }

            return value;
        }

        /// <summary>
        /// Single-attribute read with fallback. It loads the current user's section, returns the
        /// current user's value if present, and otherwise returns the Everyone value. An empty
        /// string from the current user is returned as is and does not trigger the fallback.
        /// Exceptions from the two lookups are swallowed and yield null, but the section load runs
        /// outside the try. Chunk headers are returned undecoded.
        /// </summary>
        protected string GetRawAttribute(string name)
        {
            var prefix = this.ExtractPrefix(name);
            this.EnsurePrefixInMaps(prefix);
            string retVal = null;
            try
            {
                retVal = this.GetAttributeFromCurrentUser(name);
                if (retVal == null)
                {
                    retVal = this.GetAttributeFromEveryoneUser(LFDatabase.Name, name);
                }
            }
            catch (Exception) { }

            return retVal;
        }

        /// <summary>
        /// Retrieve the attibute from Everyone.
        /// </summary>
        protected string RetrieveAttributeEveryone(string attribute)
        {
            String retVal = null;

            // Goes through GetAttributeFromEveryoneUser, so after the first read the header and
            // every chunk are served from the static cross-session cache.
            String attr = GetAttributeFromEveryoneUser(LFDatabase.Name, attribute);

            // Same chunk joining as RetrieveAttribute, but the header comes from Everyone. Chunk
            // reads also come from Everyone, so chunks the current user has under the same name
            // are not used.
            if ((attr != null) && (attr.StartsWith(MULTIATTRIBUTE)))
            {
                String strN = attr.Substring(MULTIATTRIBUTE.Length);
                int n = int.Parse(strN);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < n; i++)
                {
                    String subattr = string.Format(MULTIFORMAT, attribute, i);
                    // Each chunk is its own cache entry, e.g. "dbName_[SETTINGS]Foo0", and a chunk
                    // can be present in the cache while the header has changed.
                    String subattribute = GetAttributeFromEveryoneUser(LFDatabase.Name, subattr);

                    if (string.IsNullOrEmpty(subattribute))
                    {
                        // WebAccess 8.0.X used a different split algorithm that resulted in the
                        // subattr being legacy formatted.  Look for the subattr in legacy format before giving up.
                        subattr = string.Format(OLD_MULTIFORMAT, attribute, i);
                        subattribute = GetAttributeFromEveryoneUser(LFDatabase.Name, subattr);
                    }
                    sb.Append(subattribute);
                }
                retVal = sb.ToString();
            }
            else
            {
                retVal = attr;
            }

            return retVal;

        }

        /// <summary>
        /// Retrieve the attibute from the current user.
        /// </summary>
        protected string RetrieveAttribute(String attribute)
        {
            string retVal = null;

            string attr = GetRawAttribute(attribute);

            if ((attr != null) && (attr.StartsWith(MULTIATTRIBUTE)))
            {
                string strN = attr.Substring(MULTIATTRIBUTE.Length);
                int n = int.Parse(strN);
                var sb = new StringBuilder();
                for (int i = 0; i < n; i++)
                {
                    var subattr = string.Format(MULTIFORMAT, attribute, i);
                    var subattribute = GetRawAttribute(subattr);

                    if (string.IsNullOrEmpty(subattribute))
                    {
                        // WebAccess 8.0.X used a different split algorithm that resulted in the
                        // subattr being legacy formatted.  Look for the subattr in legacy format before giving up.
                        subattr = string.Format(OLD_MULTIFORMAT, attribute, i);
                        subattribute = GetRawAttribute(subattr);
                    }
                    sb.Append(subattribute);
                }
                retVal = sb.ToString();
            }
            else
            {
                retVal = attr;
            }

            return retVal;
        }

        /// <summary>
        /// Writes one attribute into the cached current-user section, loading the section first if
        /// it is absent; values are never split here, whatever their length. The nested
        /// EnsurePrefixInMaps call re-enters TrusteeAttributesLock, which a C# lock allows on the
        /// same thread when both calls resolve to the same session object. With an empty prefix no
        /// section is loaded, so the write happens only if an entry under the empty key already
        /// exists.
        /// </summary>
        public void SetAttibute(String name, String value)
        {
            var waSession = m_waSession ?? WebAccessSession.GetSessionObject();

            lock (waSession.TrusteeAttributesLock) {
                var prefix = ExtractPrefix(name);
                var CurrentUserAttributeMap = waSession.CurrentUserAttributeMap;
                if (!CurrentUserAttributeMap.ContainsKey(prefix))
                {
                    EnsurePrefixInMaps(prefix);
                }

                if (CurrentUserAttributeMap.ContainsKey(prefix))
                {
                    var attribs = (LFTrusteeAttributes)CurrentUserAttributeMap[prefix];
                    // The condition passes for any non-empty name, and for an empty name only when
                    // the section already reports having it.
                    if (attribs.HasAttribute(name) || !String.IsNullOrEmpty(name))
                    {
                        attribs.PutAttribute(name, value);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the attribute from the cached current-user section only when that section
        /// reports having it. Names absent from the section, or whose prefix cannot be loaded, are
        /// ignored without error. Everyone values are never touched, so a later read may return the
        /// Everyone value instead.
        /// </summary>
        public void RemoveAttribute(String name)
        {
            var waSession = m_waSession ?? WebAccessSession.GetSessionObject();
            
            lock(waSession.TrusteeAttributesLock) {
                var prefix = ExtractPrefix(name);
                var CurrentUserAttributeMap = waSession.CurrentUserAttributeMap;
                if (!CurrentUserAttributeMap.ContainsKey(prefix))
                {
                    EnsurePrefixInMaps(prefix);
                }

                if (CurrentUserAttributeMap.ContainsKey(prefix))
                {
                    var attribs = (LFTrusteeAttributes)CurrentUserAttributeMap[prefix];
                    if (attribs.HasAttribute(name))
                    {
                        attribs.RemoveAttribute(name);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a collection of attribute key-names beginning with "[prefix]", but not including the prefix in the returned values.
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public ICollection<string> GetKeysByPrefix(string prefix, bool bCheckEveryone)
        {
            var retVal = new HashSet<string>();
            if (string.IsNullOrEmpty(prefix))
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "GetKeysByPrefix empty/null prefix detected.");
                return retVal;
            }

            var effPrefix = prefix.ToUpper();
			
            var waSession = m_waSession ?? WebAccessSession.GetSessionObject();
			
            LFDatabase lfdb = (LFDatabase)this.LFDatabase;
            GetKeysFromCurrentTrustee(effPrefix, waSession, lfdb, retVal);
            if (bCheckEveryone)
            {
                GetKeysFromEveryoneTrustee(effPrefix, waSession, lfdb, retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Gets a collection of attributes keys that match the backlist but not the whitelist regex
        /// </summary>
        /// <param name="repoName"></param>
        /// <returns></returns>
        public ICollection<string> BlackListGenerator(string repoName)
        {
            try
            {
                var allAttributes = new HashSet<string>();
                var blacklisted = new HashSet<string>();
                // Uses the session from GetSessionObject rather than m_waSession, and reads
                // attributes for the session's CurrentTrusteeSID with no section argument.
                var session = WebAccessSession.GetSessionObject();
                var repo = session.ConnectionManager.GetRepositoryByName(repoName);
                // Called before CurrentTrusteeSID is read; its return value is discarded.
                session.ConnectionManager.GetUserSettings(repo);
                var sid = session.CurrentTrusteeSID;
                var attrMap = repo.GetTrusteeAttributesBySid(sid, 900000);
                // Attribute indexes on the returned object run from 1 to AttributeCount inclusive.
                for (int i = 1; i <= attrMap.AttributeCount; i++)
                {
                    var name = attrMap.get_AttributeName(i);
                    allAttributes.Add(name);
                }
                var allowlist = getWhiteListRegex();
                var denyList = getBlackListRegex();
                foreach (string attr in allAttributes)
                {
                    foreach (string list in denyList)
                    {
                        var regex = new Regex(list, RegexOptions.IgnoreCase);
                        var match = regex.Match(attr);
                        if (match.Success)
                        {
                            blacklisted.Add(attr);
                        }
                    }
                }
                // Allow patterns are applied only after every deny match, so an allow match always
                // removes the name, whichever deny pattern hit it.
                foreach (string list in allowlist)
                {
                    var regex = new Regex(list, RegexOptions.IgnoreCase);
                    foreach (string attr in allAttributes)
                    {
                        var match = regex.Match(attr);
                        if (match.Success)
                        {
                            blacklisted.Remove(attr);
                        }
                    }
                }
                return blacklisted;
            } catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Patterns for names kept out of the result. They are unanchored, so
        /// "\[SEARCH\]QuickSearchFlags" also matches any longer name that contains it.
        /// </summary>
        private HashSet<string> getWhiteListRegex()
        {
            return new HashSet<string>
            {
                @"\[COLUMNPROFILE\]",
                @"\[XmlColumnProfiles\]",
                @"\[WEBACCESSMEMORY\]LastLightSearch",
                @"\[WEBACCESS\]SavedSearches",
                @"\[SAVEDSEARCH\]",
                @"\[SEARCH\]QuickSearchFlags",
                @"\[SETTINGS\]CustomQuickSearch",
                @"\[SETTINGS\]OptionalWatermark",
                @"\[SETTINGS\]SelectedWatermark",
                @"\[SETTINGS\]FavoriteBusinessProcesses",
                @"\[Search\]SelectedQuickSearches",
                @"\[Search\]SelectedEveryoneQuickSearches",
                @"\[Search\]CustomQuickSearchXml"
            };
        }

        /// <summary>
        /// Patterns without a closing "\]", such as "\[WEBACCESS" or "\[SCANNING", also match every
        /// longer section name that starts with that text.
        /// </summary>
        private HashSet<string> getBlackListRegex()
        {
            return new HashSet<string>
            {
                @"\[COLORS\]",
                @"\[DEFAULTS\]",
                @"\[DOCFRAME\]",
                @"\[SEARCH\]",
                @"\[OCR\]",
                @"\[OPTIONS\]",
                @"\[RECENTITEMS\]",
                @"\[SETTINGS\]",
                @"\[SIGNING\]",
                @"\[TOOLBARS\]",
                @"\[TRACING\]",
                @"\[WEBACCESS",
                @"\[SCANNING",
                @"\[BASICSCANNING",
                @"\[HIDDENDIALOGS\]",
                @"\[OFFICEPLUGIN\]",
                @"\[XmlColumnDisplay\]"
            };
        }

        /// <summary>
        /// Adds the Everyone trustee's key names for an already upper-cased section to retVal. The
        /// section is loaded into the session's Everyone map on first use, under
        /// EveryoneAttributesLock. A loaded section is reused from the map afterwards, so the keys
        /// come from that cached object rather than a fresh query.
        /// </summary>
        private static void GetKeysFromEveryoneTrustee(string effPrefix, WebAccessSession waSession, LFDatabase db, HashSet<string> retVal)
        {
            lock (waSession.EveryoneAttributesLock)
            {
                var everyoneAttributesMap = waSession.EveryoneUserAttributeMap;
                if (!everyoneAttributesMap.ContainsKey(effPrefix))
                {
                    // this call is expensive ( > 2 sec), so only do it if the
                    // "Everyone-[prefix] cache is lost (/expired)
                    everyoneAttributesMap[effPrefix] = db.GetTrusteeAttributesBySidEx(EveryoneTrusteeSID,
                        "[" + effPrefix + "]", EVERYONE_ATTRIBUTE_MAP_TIMEOUT);
                }

                var everyoneAttributes = everyoneAttributesMap[effPrefix];

                int attrCount = everyoneAttributes.AttributeCount;
                for (int i = 1; i <= attrCount; i++)
                {
                    var attrName = everyoneAttributes.get_AttributeName(i);
                    if (!retVal.Contains(attrName))
                    {
                        retVal.Add(attrName);
                    }
                }
            }
        }

        /// <summary>
        /// Current-trustee counterpart that loads the section the same way as EnsurePrefixInMaps,
        /// including the fallback to the connection trustee's SID. It then adds each of the
        /// section's key names, with indexes running from 1 to AttributeCount.
        /// </summary>
        private static void GetKeysFromCurrentTrustee(string effPrefix, WebAccessSession waSession, LFDatabase db, HashSet<string> retVal)
        {
            lock (waSession.TrusteeAttributesLock) {
                var currentUserAttributeMap = waSession.CurrentUserAttributeMap;
                var trusteeSid = waSession.CurrentTrusteeSID;
                if (string.IsNullOrEmpty(trusteeSid))
                {
                    trusteeSid = ((ILFSecurableTrustee)((ILFConnection)db.CurrentConnection).Trustee).SID;
                }
                if (!currentUserAttributeMap.ContainsKey(effPrefix))
                {
                    currentUserAttributeMap[effPrefix] = 
                        db.GetTrusteeAttributesBySidEx(trusteeSid, "[" + effPrefix + "]", 900000);
                }

                var currentUserAttributes = currentUserAttributeMap[effPrefix];

                int attrCount = currentUserAttributes.AttributeCount;
                for (int i = 1; i <= attrCount; i++)
                {
                    var attrName = currentUserAttributes.get_AttributeName(i);
                    if (!retVal.Contains(attrName))
                    {
                        retVal.Add(attrName);
                    }
                }
            }
        }

        /// <summary>
        /// Public read that decodes chunked values. The prefix load here is repeated inside
        /// RetrieveAttribute through GetRawAttribute, and that repeat is a no-op once the section
        /// is in the map. The result is null when neither the current user nor Everyone has the
        /// value.
        /// </summary>
        public string GetAttribute(String name)
        {
            var prefix = ExtractPrefix(name);
            EnsurePrefixInMaps(prefix);
            string retVal = null;
            retVal = this.RetrieveAttribute(name);

            return retVal;
        }

        /// <summary>
        /// Despite preloading the current user's section, the header and its chunks are read from
        /// Everyone.
        /// </summary>
        public string GetAttributeEveryone(String name)
        {
            var prefix = ExtractPrefix(name);
            EnsurePrefixInMaps(prefix);
            string retVal = null;
            retVal = this.RetrieveAttributeEveryone(name);

            return retVal;
        }

        /// <summary>
        /// Parses the decoded attribute as XML, with XmlResolver cleared so that external DTDs and
        /// entities are not fetched while loading. If the raw text does not parse, it is
        /// HTML-decoded and tried again, so "&amp;lt;a/&amp;gt;" loads as the element a. The result
        /// is null when the attribute is missing or both parses fail; an empty string fails both
        /// and gives null.
        /// </summary>
        public XmlDocument GetXmlAttribute(String name)
        {
            XmlDocument retVal = new XmlDocument();
            retVal.XmlResolver = null;
            String attr = GetAttribute(name);
            if (attr != null)
            {
                try
                {
                    retVal.LoadXml(attr);
                }
                catch (Exception)
                {
                    try
                    {
                        retVal.LoadXml(HttpUtility.HtmlDecode(attr));
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                return retVal;
            }
            return null;
        }
        /// <summary>
        /// Everyone-only twin of GetXmlAttribute, with the same two-step parse and the same null
        /// results.
        /// </summary>
        public XmlDocument GetXmlAttributeEveryone(String name)
        {
            XmlDocument retVal = new XmlDocument();
            retVal.XmlResolver = null;
            String attr = GetAttributeEveryone(name);
            if (attr != null)
            {
                try
                {
                    retVal.LoadXml(attr);
                }
                catch (Exception)
                {
                    try
                    {
                        retVal.LoadXml(HttpUtility.HtmlDecode(attr));
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                return retVal;
            }
            return null;
        }

        /// <summary>
        /// The category is passed without brackets: ("SETTINGS", "Foo") reads "[SETTINGS]Foo".
        /// </summary>
        public XmlDocument GetXmlAttribute(String category, String name)
        {
            return GetXmlAttribute("[" + category + "]" + name);
        }

        /// <summary>
        /// Correctly spelled alias; both names share the single implementation in SetAttibute.
        /// </summary>
        public void SetAttribute(String name, String value)
        {
            SetAttibute(name, value);
        }

        /// <summary>
        /// Stores a string, splitting it into chunks when it is MAXSIZE characters or longer.
        /// First, if the value GetRawAttribute returns is a header, each old current-format chunk
        /// under the current user is set to null, even when that header came from Everyone; legacy
        /// "$" chunks are not touched. Every exception, during cleanup or during writing, is
        /// swallowed, so the caller gets no signal that a write failed.
        /// </summary>
        public void SetXmlAttribute(String name, String xmlstring)
        {
            try
            {
                //Clean out the old attribute(s)
                try
                {
                    String attr = GetRawAttribute(name);
                    if ((attr != null) && (attr.StartsWith(MULTIATTRIBUTE)))
                    {
                        String strN = attr.Substring(MULTIATTRIBUTE.Length);
                        int n = int.Parse(strN);
                        for (int i = 0; i < n; i++)
                        {
                            String subattr = string.Format(MULTIFORMAT, name, i);
                            SetAttibute(subattr, null);
                        }
                    }
                }
                catch
                {
                }

                // Short values and null go into a single attribute. Writing a plain value where a
                // header was stored replaces the header itself.
                if ((xmlstring == null) || xmlstring.Length < MAXSIZE)
                {
                    SetAttibute(name, xmlstring);
                }
                else
                {
                    // Decimal division avoids integer truncation: 6001 / 3000 = 2.0003, whose
                    // ceiling gives 3 chunks, the last one holding a single character.
                    decimal major = xmlstring.Length / new decimal(MAXSIZE);
                    int n = decimal.ToInt32(decimal.Ceiling(major));
                    // The header is written before the chunks, because the Retrieve methods read
                    // it first to learn how many chunks to join.
                    SetAttibute(name, MULTIATTRIBUTE + n.ToString());
                    for (int i = 0; i < n; i++)
                    {
                        String subname = string.Format(MULTIFORMAT, name, i);
                        // For the last chunk only the remainder is taken, e.g. 7000 - 2 * 3000 =
                        // 1000 characters.
                        int length = Math.Min(MAXSIZE, xmlstring.Length - i * MAXSIZE);
                        SetAttibute(subname, xmlstring.Substring(i * MAXSIZE, length));
                    }
                }
            }
            catch
            {
            }
        }

        public void SetXmlAttribute(String category, String name, String xmlstring)
        {
            SetXmlAttribute("[" + category + "]" + name, xmlstring);
        }

        /// <summary>
        /// Creates a UserSettings object.
        /// </summary>
        /// <returns></returns>

        public static UserSettings GetUserSettings(LFDatabase db)
        {
           // Every call first runs ClearTrusteeAttributeSessionCache on the session returned by
           // GetSessionObject, then returns a new TrusteeSettings bound only to the database.
           WebAccessSession session = WebAccessSession.GetSessionObject();
           session.ClearTrusteeAttributeSessionCache();
           return new TrusteeSettings(db);
        }

        public static UserSettings GetUserSettings(LFDatabase db, WebAccessSession waSession)
        {
            // Same as the overload above, but both the cache clearing and the new object's binding
            // use the given session.
            waSession.ClearTrusteeAttributeSessionCache();
            return new TrusteeSettings(db, waSession);
        }
        #endregion

        #region Bool info - Wait to update

        public bool WaitToUpdate
        {
            get { return m_waitToUpdate; }
            set { m_waitToUpdate = value; }
        }

        #endregion

        #region Public info - Load existing setting values to display in the setting controls

        /// <summary>
        /// LeftPanelWidth, PreviewHeight and ContextHitsPaneHeight use the same rule: missing,
        /// non-numeric, zero or negative values give the default. For example, "0" here yields 300.
        /// </summary>
        public int LeftPanelWidth        
        {
            get{
				int i = 0;
				Int32.TryParse(this["[WEBACCESS]Layout-LPWidth"], out i);
				if(i > 0) return i;
				
				return 300;
            }
        }

        public int PreviewHeight
        {
            get{
				int i = 0;
				Int32.TryParse(this["[WEBACCESS]Layout-PreviewHeight"], out i);
				if(i > 0) return i;
				
				return 250;
            }
        }

        public int ContextHitsPaneHeight
        {
            get{
				int i = 0;
				Int32.TryParse(this["[WEBACCESS]Layout-HitsHeight"], out i);
				if(i > 0) return i;
				
				return 140;
            }

        }

        /// <summary>
        /// Builds the fragment "{ name:'&lt;zone id&gt;' , offset:&lt;minutes&gt; }" describing the
        /// repository locale's offset from the web server's local time. The hour difference is
        /// rounded before the conversion to minutes, which removes the small gap between the two
        /// DateTime.Now calls. Half-hour gaps are rounded to even as well: 5.5 hours gives 360 and
        /// 2.5 hours gives 120. Any exception yields an empty name and an offset of -480.
        /// </summary>
        private string getOffsetSettings(LFConnection conn)
        {
            DateTime dt;
            int offset;
            string retVal;
            try
            {
                dt = conn.Locale.ToLocalTime(DateTime.Now);
                TimeSpan diff = dt - DateTime.Now;
                offset = (int)Math.Floor(Math.Round(diff.TotalHours) * 60);
                retVal = String.Format("{{ {0}:'{1}' , {2}:{3} }}", "name", conn.Locale.TimeZoneID,
                                                        "offset", offset);
            }
            catch (Exception)
            {
                retVal = String.Format("{{ {0}:'{1}' , {2}:{3} }}", "name", "",
                                                        "offset", -480);
            }
            return retVal;
        }

        /// <summary>
        /// Emits the setting text unchanged only if it parses as an invariant-culture
        /// floating-point number, so non-numeric text never appears raw in the generated script;
        /// otherwise, and for null, the fallback is used. Because the original text is kept, " 1.5
        /// " and "1e2" pass through as written.
        /// </summary>
        private static string JsNumber(string value, string fallback)
        {
            double d;
            if (value != null && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return value;
            }
            return fallback;
        }

        /// <summary>
        /// Produces a JavaScript object literal of client-side settings with unquoted keys, so the
        /// output is not strict JSON. Each value is read through the indexer and defaulted when
        /// missing or invalid; strings go through StringUtil.JsEscape and numbers through JsNumber
        /// or integer parsing. It has side effects: it may rewrite [WEBACCESS]Layout-Searches and
        /// it fills the session's cached audit reason counts. HttpContext.Current must be available
        /// together with its session.
        /// </summary>
        public string GetJsonRepresentation()
        {
            LFDatabase repo = (LFDatabase)this.LFDatabase;

            HttpSessionState session = HttpContext.Current.Session;
            WebAccessSession waS = WebAccessSession.GetSessionObject(session);

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            // Fuzzy search is on unless [SEARCH]Option is exactly "0", so a missing value means
            // on.
            sb.AppendFormat("Fuzzy: {0}, ", (String.Equals(this["[SEARCH]Option"],"0")? "false":"true") );

            // The value is clamped to 80..2048: "5000" gives 2048, "10" gives 80, and a missing or
            // non-numeric value gives 80.
            int effectiveCtxtHitLen = 80;
            if (!String.IsNullOrEmpty(this["[SEARCH]ContextHitLength"]))
            {
                if (Int32.TryParse(this["[SEARCH]ContextHitLength"], out effectiveCtxtHitLen))
                {
                    effectiveCtxtHitLen = Math.Max(80, Math.Min(effectiveCtxtHitLen, 2048));
                }
                else
                {
                    effectiveCtxtHitLen = 80;
                }
            }
            sb.AppendFormat("ContextHitLength: {0}, ", effectiveCtxtHitLen);
            var limitSearchResults = String.IsNullOrEmpty(this["[SETTINGS]LimitSearchResults"]) ? "No" : this["[SETTINGS]LimitSearchResults"];
            sb.AppendFormat("LimitSearchResults: \"{0}\", ", StringUtil.JsEscape(limitSearchResults));

            // Only a positive integer is used; "0", "-5", a missing value or non-numeric text all
            // give 100.
            int effectiveFullTextLimit = 0;
            if (Int32.TryParse(this["[SEARCH]FullTextSearchLimit"], out effectiveFullTextLimit) && effectiveFullTextLimit > 0)
            {
                effectiveFullTextLimit = effectiveFullTextLimit;
            }
            else
            {
                effectiveFullTextLimit = 100;
            }
            sb.AppendFormat("FullTextSearchLimit: {0}, ", effectiveFullTextLimit);

            sb.AppendFormat("LegacySearch: {0}, ", ( StringUtil.IsYesTrueOrOne(this["[SETTINGS]LegacySearch"]) ? "true" : "false") );
            sb.AppendFormat("QuickSearchWithinFolders: {0}, ", ( StringUtil.IsYesTrueOrOne(this["[SEARCH]QuickSearchWithinFolders"]) ? "true" : "false"));
            sb.AppendFormat("PartialMatches: {0}, ", ( String.Equals(this["[SETTINGS]SearchPartialMatches"] , "No")? "false":"true"));
            string defaultZoom = this["[SETTINGS]DefaultZoom"];
            if (defaultZoom == null)
            {
                defaultZoom = "1";
            }
            sb.AppendFormat("DefaultZoom: {0}, ", JsNumber(defaultZoom, "1"));
            sb.AppendFormat("MImportShowTemplate: {0}, ", (String.Equals(this["[SETTINGS]MImportShowTemplate"], "No") ? "false" : "true"));
            sb.AppendFormat("OpenEdocAsDoc: {0}, ", OpenEdocAsDoc ? "true" : "false");
            sb.AppendFormat("ForceEDocOpenAsExport: {0}, ", ForceEDocOpenAsExport ? "true" : "false");
            sb.AppendFormat("OpenPDFAsDoc: {0},", OpenPDFAsDoc ? "true" : "false" );
            sb.AppendFormat("OpenEdocsUsingWebDAV: {0}, ", OpenEdocsUsingWebDAV ? "true" : "false");
            sb.AppendFormat("OpenEdocReadOnly: {0}, ", OpenEdocReadOnly ? "true" : "false");
            sb.AppendFormat("OpenPDFUsingWebDAV: {0}, ", OpenPDFUsingWebDAV ? "true" : "false");
            sb.AppendFormat("OpenPdfReadOnly: {0}, ", OpenPDFReadOnly ? "true" : "false");
            sb.AppendFormat("OpenPagelessWithMetadataDlg: {0},",( String.Equals(this["[SETTINGS]OpenPagelessWithMetadataDlg"], "Yes") ? "true" : "false" ));
            sb.AppendFormat("VersionTrackingEnableOpenDoc: {0},", (String.Equals(this["[SETTINGS]VersionTrackingEnableOpenDoc"], "No") ? "false" : "true"));
            sb.AppendFormat("LinkNewAnnotations: {0}, ", (String.Equals(this["[SETTINGS]LinkNewAnnotations"], "No") ? "false" : "true"));
            sb.AppendFormat("FolderConflictOption: {0}, ", (String.Equals(this["[SETTINGS]FolderConflictOption"], "Yes") ? "true" : "false"));
            String exportImageFormat = this["[SETTINGS]ExportImageFormat"];
            if (exportImageFormat == null) exportImageFormat = "3";
            sb.AppendFormat("ExportImageFormat: {0},", JsNumber(exportImageFormat, "3"));

            String calendar = this["[SETTINGS]Calendar"];
            // UseHijriDate is emitted only when a calendar is set and the current thread culture's
            // three-letter language name is "ARA". Then only the exact value "Hijri" makes it
            // true.
            if (!String.IsNullOrEmpty(calendar) && Thread.CurrentThread.CurrentCulture.ThreeLetterISOLanguageName.ToUpper() == "ARA")
            {
                sb.AppendFormat("UseHijriDate: {0},", calendar == "Hijri" ? "true" : "false");
            }

            // Print the Web Access layout ini variables
            sb.AppendFormat("LPSelectedTab: {0},", ( String.Equals(this["[WEBACCESS]Layout-LPSelectedTab"], "Search") ? "\"Search\"" : "\"FolderTree\""));

            sb.AppendFormat("LPWidth: {0},", LeftPanelWidth);
            sb.AppendFormat("PreviewHeight: {0},", PreviewHeight);
            sb.AppendFormat("HitsHeight: {0},", ContextHitsPaneHeight);

            // Read from the ASP.NET session key TreeMaxFolders, which must hold a boxed int when
            // present; when it is absent the value is 200.
            sb.AppendFormat("MaxFolders: {0}, ", (session["TreeMaxFolders"] == null ? 200 : (int)session["TreeMaxFolders"] ) );
            int fieldsWidth = 0;
            Int32.TryParse(this["[WEBACCESS]Layout-FieldsWidth"], out fieldsWidth);
            // A non-positive or unparsed width gives 350, whereas FieldsColumns below is left out
            // of the output entirely unless it is positive.
            if (fieldsWidth <= 0)
            {
                fieldsWidth = 350;
            }
            sb.AppendFormat("FieldsWidth: {0},", fieldsWidth);
            int iFieldsColumns = 0;
            Int32.TryParse(this["[WEBACCESS]Layout-FieldsColumns"], out iFieldsColumns);
            if (iFieldsColumns > 0)
            {
                sb.AppendFormat("FieldsColumns: {0},", iFieldsColumns);
            }

            String postbackStr = this["[WEBACCESS]Layout-SearchMode"];
            if (!String.IsNullOrEmpty(postbackStr))
            {
                sb.AppendFormat("SearchMode: \"{0}\",", StringUtil.JsEscape(postbackStr));
            }
            else
            {
                sb.Append("SearchMode: \"Builder\",");
            }

            postbackStr = this["[WEBACCESS]Layout-PreviewSelected"];
            if (!String.IsNullOrEmpty(postbackStr))
            {
                sb.AppendFormat("PreviewSelected: \"{0}\",", StringUtil.JsEscape(postbackStr));
            }
            else
            {
                sb.Append("PreviewSelected: \"Preview\",");
            }
            sb.AppendFormat("PreviewCollapsed: {0},", (StringUtil.IsNoFalseOrZero(this["[WEBACCESS]Layout-PreviewCollapsed"]) ? "false":"true") );

            postbackStr = this["[WEBACCESS]Layout-Searches"];

            // When the server lacks the Records Management feature, tokens starting with RM_ are
            // removed from the "|"-separated list and the result is written back through the
            // indexer. "A|RM_x|B" loses "|RM_x" and becomes "A|B"; a leading token is handled by
            // the second pattern, so "RM_x|A" becomes "A". The first test matches "RM_" anywhere,
            // e.g. in "FORM_A", and then nothing is removed but the value is still written back.
            if (!string.IsNullOrEmpty(postbackStr) && Regex.IsMatch(postbackStr, ".*RM_.*") && !repo.Server.HasFeature("Records Management"))
            {
                postbackStr = Regex.Replace(postbackStr, @"\|RM_[^\|]*", "");
                postbackStr = Regex.Replace(postbackStr, @"^RM_[^\|]*\|?", "");
                this["[WEBACCESS]Layout-Searches"] = postbackStr;
            }
            if (!String.IsNullOrEmpty(postbackStr))
            {
                sb.AppendFormat("Searches: \"{0}\",", StringUtil.JsEscape(postbackStr));
            }

            postbackStr = this["[WEBACCESS]Layout-SearchesIsIndexed"];
            if (!String.IsNullOrEmpty(postbackStr))
            {
                sb.AppendFormat("SearchesIsIndexed: \"{0}\",", StringUtil.JsEscape(postbackStr));
            }

            postbackStr = this["[WEBACCESS]Layout-MetadataSelected"];
            if (!String.IsNullOrEmpty(postbackStr))
            {
                sb.AppendFormat("MetadataSelected: \"{0}\",", StringUtil.JsEscape(postbackStr));
            }
            else
            {
                sb.AppendFormat("MetadataSelected: \"Fields\",");
            }

            postbackStr = this["[WEBACCESS]Layout-DocViewPanes"];
            if (!String.IsNullOrEmpty(postbackStr))
            {
                // JsNumber keeps a non-numeric pane count out of the script and sends 0 instead.
                sb.AppendFormat("DocViewPanes: {0},", JsNumber(postbackStr, "0"));
            }
            else
            {
                sb.AppendFormat("DocViewPanes: 0,");
            }

            // Confirm dialog occurrence trustee settings
            sb.AppendFormat("ConfirmPageDelete: {0}, ",(String.Equals(this["[HIDDENDIALOGS]ConfirmPageDelete"],"6")? "false":"true"));
            // Most HIDDENDIALOGS flags switch the confirmation off only for the exact stored value
            // "6". A few compare against "1" or "Yes" instead, and DeleteCounterSignedSignature is
            // inverted, being true only for "6".
            sb.AppendFormat("ConfirmAnnDelete: {0}, ", (String.Equals(this["[HIDDENDIALOGS]ConfirmAnnotDelete"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmMoveCopy: {0}, ", (String.Equals(this["[HIDDENDIALOGS]ConfirmMoveCopy"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmSaveDoc: {0}, ", (String.Equals(this["[HIDDENDIALOGS]ConfirmSaveDocument"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmScanMode: {0}, ", (String.Equals(this["[HIDDENDIALOGS]ConfirmScanMode"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmExitLF: {0}, ", (String.Equals(this["[HIDDENDIALOGS]ConfirmExitLF"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmInsertBeforePage: {0}, ", (String.Equals(this["[HIDDENDIALOGS]InsertBeforePage"], "Yes") ? "false" : "true"));
            sb.AppendFormat("ConfirmDeleteEmptyDoc: {0}, ", (String.Equals(this["[HIDDENDIALOGS]DeleteEmptyDoc"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmRecycleEntries: {0}, ", (String.Equals(this["[HIDDENDIALOGS]RecycleEntries"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmAskToCreateFolderOnImport: {0}, ", (String.Equals(this["[HIDDENDIALOGS]AskToCreateFolderOnImport"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmNoLocationsForRange: {0}, ", (String.Equals(this["[HIDDENDIALOGS]NoLocationsForRange"], "6") ? "false" : "true"));
            // Folder thumbnails are reported as enabled only when FolderListStyle is exactly "4".
            sb.AppendFormat("EnableFolderThumbnails: {0}, ", (String.Equals(this["[SETTINGS]FolderListStyle"], "4") ? "true" : "false"));
            sb.AppendFormat("ConfirmWarnVersionNoSave: {0}, ", (String.Equals(this["[HIDDENDIALOGS]WarnVersionNoSave"], "1") ? "false" : "true"));
            sb.AppendFormat("ConfirmDeleteSignature: {0}, ", (String.Equals(this["[HIDDENDIALOGS]DeleteSignature"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmCancelMultiColumnSort: {0}, ", (String.Equals(this["[HIDDENDIALOGS]ConfirmCancelMultiColumnSort"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmMultiImageExportPage: {0}, ", (String.Equals(this["[HIDDENDIALOGS]ConfirmMultiImageExportPage"], "1") ? "false" : "true"));
            sb.AppendFormat("ConfirmBadAttachChecksum: {0}, ", (String.Equals(this["[HIDDENDIALOGS]IgnoreBadAttachChecksum"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmBadImageExportChecksum: {0}, ", (String.Equals(this["[HIDDENDIALOGS]IgnoreBadImageExportChecksum"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmBadImageDisplayChecksum: {0}, ", (String.Equals(this["[HIDDENDIALOGS]IgnoreBadImageDisplayChecksum"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmBadEdocExportChecksum: {0}, ", (String.Equals(this["[HIDDENDIALOGS]IgnoreBadEdocExportChecksum"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmBadFolderExportChecksum: {0}, ", (String.Equals(this["[HIDDENDIALOGS]IgnoreBadFolderExportChecksum"], "6") ? "false" : "true"));
            sb.AppendFormat("ConfirmBadEmailChecksum: {0}, ", (String.Equals(this["[HIDDENDIALOGS]IgnoreBadEmailChecksum"], "6") ? "false" : "true"));
            sb.AppendFormat("DeleteCounterSignedSignature: {0}, ", (String.Equals(this["[HIDDENDIALOGS]DeleteCounterSignedSignature"], "6") ? "true" : "false"));
            sb.AppendFormat("WarnVersionDeleteNoSave: {0}, ", (String.Equals(this["[HIDDENDIALOGS]WarnVersionDeleteNoSave"], "6") ? "false" : "true"));
            sb.AppendFormat("WarnVersionRevertNoSave: {0}, ", (String.Equals(this["[HIDDENDIALOGS]WarnVersionRevertNoSave"], "6") ? "false" : "true"));
            sb.AppendFormat("WarnVersionStartTracking: {0}, ", (String.Equals(this["[HIDDENDIALOGS]WarnVersionStartTracking"], "6") ? "false" : "true"));

            sb.AppendFormat("AutoSignDocuments: {0}, ", StringUtil.IsYesTrueOrOne(this["[SETTINGS]AutoSignDocuments"]) ? "true":"false");
            sb.AppendFormat("SignOnImport: {0}, ", StringUtil.IsYesTrueOrOne(this["[SETTINGS]SignOnImport"]) ? "true" : "false");
            sb.AppendFormat("EnforceNSASuiteB: {0}, ", StringUtil.IsYesTrueOrOne(this["[SETTINGS]EnforceNSASuiteB"]) ? "true" : "false");
            // Always emitted as false; no setting is read for it.
            sb.AppendFormat("RequireSignOnImport: {0}, ", "false");
            sb.AppendFormat("PersistAnnotationTools: {0}, ", StringUtil.IsYesTrueOrOne(this["[OPTIONS]PersistAnnotationTools"]) ? "true" : "false");

            // Both the user setting and the server's Digital Signature feature are required.
            bool signBriefcaseExport = StringUtil.IsYesTrueOrOne(this["[SETTINGS]SignBriefcaseOnExport"]) && repo.Server.HasFeature("Digital Signature");
            sb.AppendFormat("SignBriefcaseOnExport: {0}, ", signBriefcaseExport ? "true" : "false");

            bool bAutoSignDocuments = StringUtil.IsYesTrueOrOne(this["[SETTINGS]AutoSignDocuments"]);
            sb.AppendFormat("AutoSignDocuments: {0},", bAutoSignDocuments ? "true" : "false");

            String defaultKeyReq = this["[WEBACCESS]SearchDefaultKeywordRequirement"];
            // An empty or missing value sends the literal DEFAULT_INDEX; anything else is escaped.
            sb.AppendFormat("DefaultKeywordMatchOption: \"{0}\", ", (String.IsNullOrEmpty(defaultKeyReq) ? "DEFAULT_INDEX" : StringUtil.JsEscape(defaultKeyReq)));

            String offset = getOffsetSettings(repo.CurrentConnection);
            sb.AppendFormat("UserSettingsOffset: {0},", offset);

            // DocuSignEmail information
            String docuSignEmail = this["[SETTINGS]DocuSignEmail"];
            String docuSignUsername = this["[SETTINGS]DocuSignUsername"];
            String docuSignHash = this["[SETTINGS]DocuSignEmailHash"];
            String webAccessTrusteeSid = waS.CurrentTrusteeSID;
            // The stored email is sent only when both the email and the hash are present and
            // HasValidEmailHash accepts them together with the username and the session's trustee
            // SID. Otherwise an empty string is sent.
            String verifiedDocuSignEmail = (!String.IsNullOrEmpty(docuSignEmail) && !String.IsNullOrEmpty(docuSignHash) && DocuSignIntegrationUtil.HasValidEmailHash(docuSignEmail, docuSignUsername, webAccessTrusteeSid, docuSignHash)) ?
                                            docuSignEmail :
                                            String.Empty;
            sb.AppendFormat("DocuSignEmail: \"{0}\",", StringUtil.JsEscape(verifiedDocuSignEmail));

            // Infoviewer Tabs
            sb.AppendFormat("ShowFieldsTab: {0}, ", (StringUtil.IsNoFalseOrZero(this["[DocFrame]ShowFieldsTab"]) ? "false" : "true"));
            // Like ShowFieldsTab above, each tab is shown unless its flag holds a value that
            // IsNoFalseOrZero accepts.
            sb.AppendFormat("ShowTagsTab: {0}, ", (StringUtil.IsNoFalseOrZero(this["[DocFrame]ShowTagsTab"]) ? "false" : "true"));
            sb.AppendFormat("ShowLinksTab: {0}, ", (StringUtil.IsNoFalseOrZero(this["[DocFrame]ShowLinksTab"]) ? "false" : "true"));
            sb.AppendFormat("ShowVersionsTab: {0}, ", (StringUtil.IsNoFalseOrZero(this["[DocFrame]ShowVersionsTab"]) ? "false" : "true"));
            sb.AppendFormat("ShowVersionHistoryTab: {0}, ", (StringUtil.IsNoFalseOrZero(this["[DocFrame]ShowVersionHistoryTab"]) ? "false" : "true"));
            sb.AppendFormat("ShowDigSigTab: {0}, ", (StringUtil.IsNoFalseOrZero(this["[DocFrame]ShowDigitalSignatureTab"]) ? "false" : "true"));

            // Image Display settings
            sb.AppendFormat("KeepZoomFactor : {0}, ", JsNumber(this["[Settings]KeepZoomFactor"], "1"));
            sb.AppendFormat("DefaultZoom : {0},", JsNumber(this["[SETTINGS]DefaultZoom"], "1"));
            
            // Reports whether the Everyone trustee holds the bypass-ACL-check privilege. A null
            // trustee or any exception leaves the value false.
            var everyone = false;
            try
            {
                if (GetEveryoneTrustee != null)
                {
                    everyone = GetEveryoneTrustee.get_Privilege(Privilege.PRIV_BYPASS_ACL_CHECK);
                }
            }
            catch (Exception)
            {
            }
            sb.AppendFormat("EveryoneBypassBrowse: {0}, ", ( everyone ? "true" : "false"));
            
            // A template name that cannot be found, or whose lookup throws, is sent as empty.
            // Otherwise the flag records whether any required field has a null default, stopping
            // at the first such field.
            String newFolderTemplateName = this["[SETTINGS]NewFolderTemplateName"];
            bool newFolderTemplateMissingDefaults = false;
            if (!String.IsNullOrEmpty(newFolderTemplateName))
            {
                try
                {
                    var templ = repo.GetTemplateByName(newFolderTemplateName);
                    if (templ != null)
                    {
                        foreach (ILFTemplateField tf in templ)
                        {
                            if (tf.Required && tf.Default == null)
                            {
                                newFolderTemplateMissingDefaults = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        newFolderTemplateName = string.Empty;
                    }
                }
                catch (Exception)
                {
                    newFolderTemplateName = string.Empty;
                }
            }

            sb.AppendFormat("NewFolderTemplateName: \"{0}\", ", StringUtil.JsEscape(newFolderTemplateName));
            sb.AppendFormat("NewFolderTemplateRequiredFieldEmpty: {0}, ", (newFolderTemplateMissingDefaults ? "true" : "false"));

            String importNameConflictOption = this["[SETTINGS]ImportNameConflictOption"];
            String eDocVersionConflictOption = this["[SETTINGS]ImportNameConflictVersionControlOption"];
            // Both conflict options fall back to 0 when missing or non-numeric.
            sb.AppendFormat("ImportNameConflictOption: {0}, ", JsNumber(importNameConflictOption, "0"));
            sb.AppendFormat("ImportNameConflictVersionControlOption: {0},", JsNumber(eDocVersionConflictOption, "0"));

            // Retrieve the Entry Delete & Page Audit Reason counts.
            var conn = repo.CurrentConnection;
            LFCollection deleteEdocReasons = null;
            LFCollection deleteEntryReasons = null;
            LFCollection deleteVersionsReasons = null;
            LFCollection deletePagesReasons = null;

            // The reason counts are cached in the session under AuditCountLock, with reads on the
            // reader side and updates on the writer side. The repository is queried only for
            // counts that are still null.
            bool sessionNull = waS == null;
            int? iCountBackup_DeleteEdoc = null;
            int? iCountBackup_DeleteEntry = null;
            int? iCountBackup_DeleteVersions = null;
            int? iCountBackup_DeletePages = null;
            // Cached value
            using (Lock.GetReaderLock(waS.AuditCountLock))
            {
                iCountBackup_DeleteEdoc = sessionNull ? default(int?) : waS.DeleteEdocAuditCount;
                iCountBackup_DeleteEntry = sessionNull ? default(int?) : waS.DeleteEntryAuditCount;
                iCountBackup_DeleteVersions = sessionNull ? default(int?) : waS.DeleteVersionsAuditCount;
                iCountBackup_DeletePages = sessionNull ? default(int?) : waS.DeletePagesAuditCount;
            }

            try
            {
                // The versions count is not part of this test: the edoc/entry/versions group is
                // refreshed only when the edoc, entry or pages count is missing. Inside, each
                // missing count is fetched only when delete entry/edoc events are audited, and a
                // null reason collection counts as 0. When those events are not audited, all three
                // counts are set to 0, even ones that were cached.
                if (!(iCountBackup_DeleteEdoc.HasValue && iCountBackup_DeleteEntry.HasValue && iCountBackup_DeletePages.HasValue))
                {
                    if (conn.get_IsEventClassAudited(Audit_Event_Class.ALE_DELETEENTRYEDOC))
                    {
                        if (!iCountBackup_DeleteEdoc.HasValue)
                        {
                            deleteEdocReasons = conn.GetAvailableAuditReasons(Audit_Event.ALEV_DELETEEDOC);
                            iCountBackup_DeleteEdoc = deleteEdocReasons == null ? 0 : deleteEdocReasons.Count;
                        }
                        if (!iCountBackup_DeleteEntry.HasValue)
                        {
                            deleteEntryReasons = conn.GetAvailableAuditReasons(Audit_Event.ALEV_DELETEENTRY);
                            iCountBackup_DeleteEntry = deleteEntryReasons == null ? 0 : deleteEntryReasons.Count;
                        }
                        if(!iCountBackup_DeleteVersions.HasValue)
                        {
                            deleteVersionsReasons = conn.GetAvailableAuditReasons(Audit_Event.ALEV_DELETE_VERSION_RELEASE);
                            iCountBackup_DeleteVersions = deleteVersionsReasons == null ? 0 : deleteVersionsReasons.Count;
                        }
                    }
                    else
                    {
                        iCountBackup_DeleteEdoc = 0;
                        iCountBackup_DeleteEntry = 0;
                        iCountBackup_DeleteVersions = 0;
                    }

                    if (!sessionNull)
                    {
                        using (Lock.GetWriterLock(waS.AuditCountLock))
                        {
                            waS.DeleteEdocAuditCount = iCountBackup_DeleteEdoc;
                            waS.DeleteEntryAuditCount = iCountBackup_DeleteEntry;
                            waS.DeleteVersionsAuditCount = iCountBackup_DeleteVersions;
                        }
                    }
                }

                // The pages count is checked against its own event class, so it is cached
                // independently of the other three.
                if (!iCountBackup_DeletePages.HasValue)
                {
                    if (conn.get_IsEventClassAudited(Audit_Event_Class.ALE_DELETEPAGE))
                    {
                        deletePagesReasons = conn.GetAvailableAuditReasons(Audit_Event.ALEV_DELETEPAGE);
                        iCountBackup_DeletePages = deletePagesReasons == null ?  0 : deletePagesReasons.Count;
                    }
                    else
                    {
                        iCountBackup_DeletePages = 0;
                    }

                    if(!sessionNull)
                    {
                        using (Lock.GetWriterLock(waS.AuditCountLock))
                        {
                            waS.DeletePagesAuditCount = iCountBackup_DeletePages;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Fail gracefully and use the default counts
            }

            // Counts computed before an exception are still emitted, and any still null become 0.
            // Only counts written back before the failure persist in the session.
            sb.AppendFormat("AuditDeleteEdocReasonCount: {0},", iCountBackup_DeleteEdoc ?? 0);
            sb.AppendFormat("AuditDeleteEntryReasonCount: {0},", iCountBackup_DeleteEntry ?? 0);
            sb.AppendFormat("AuditDeleteVersionsReasonCount: {0},", iCountBackup_DeleteVersions ?? 0);
            // The last member has no trailing comma, so any member appended after it needs a comma
            // added here.
            sb.AppendFormat("AuditDeletePagesReasonCount: {0}", iCountBackup_DeletePages ?? 0);
            
            sb.Append("}");


            return sb.ToString();
        }
        #endregion

        #region Implementation to access trustee settings, either own trustee or everyone trustee

        /// <summary>
        /// Every setting property and GetJsonRepresentation read through this indexer with full
        /// "[SECTION]Key" names, and GetJsonRepresentation also writes through it.
        /// </summary>
        public abstract string this[String s]
        {
            get;
            set;
        }

        public bool GroupListingsByEntryType
        {
            get
            {
                // True unless the value equals "No" in any letter case, so a missing value counts
                // as true.
                return !String.Equals(this["[SETTINGS]ColumnGroupedByFoldersAndDocuments"], "No", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        #region Search Methods

        public bool Search_EnableStemming
        {
            // Stemming is on when the value is accepted as yes/true/one or when it is missing or
            // empty, so only other explicit values turn it off.
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]EnableStemming"]) || String.IsNullOrEmpty(this["[SETTINGS]EnableStemming"]); }
        }

        public bool Search_UseDefaultCollation
        {
            // Two different keys are checked: an explicit yes in UseDefaultCollation, or no
            // SearchCollationRule at all, selects the default collation.
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]UseDefaultCollation"]) || String.IsNullOrEmpty(this["[SETTINGS]SearchCollationRule"]); }
        }

        /// <returns>String.Empty if collation is specified to be the repository default</returns>
        public String Search_CollationRule
        {
            get
            {
                String collation = this["[SETTINGS]SearchCollationRule"];
                if (!String.IsNullOrEmpty(collation))
                    return collation;
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Accent sensitivity is inferred from the rule text. Any rule containing "AI"
        /// (case-sensitive) is insensitive, and an empty rule counts as sensitive.
        /// </summary>
        public bool Search_AccentSensitive
        {
            get
            {
                // "AI" vs "AS"
                return !Search_CollationRule.Contains("AI");
            }
        }

        #endregion

        #region Export methods
        /// <summary>
        /// The properties below follow two default styles. IsYesTrueOrOne turns a setting on only
        /// when the stored value is accepted as yes, while !IsNoFalseOrZero keeps it on unless the
        /// stored value is accepted as no.
        /// </summary>
        public bool ImportPdfPages
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ImportPDFPages"]); }
        }

        public bool ImportPdfAnnots
        {
            get { return !StringUtil.IsNoFalseOrZero(this["[SETTINGS]ImportPDFAnnots"]); }
        }

        public bool IncludePdfAnnotsWhenImportingFile
        {
            get { return !StringUtil.IsNoFalseOrZero(this["[SETTINGS]IncludePDFAnnots"]); } // "Yes" or "No"
        }

        public bool IncludePdfAnnotsWhenGeneratingPages
        {
            get { return !StringUtil.IsNoFalseOrZero(this["[SETTINGS]IncludePDFAnnotsExistingDocs"]); }
        }
        
        public bool ExtractEdocText
        {
            get { return !StringUtil.IsNoFalseOrZero(this["[SETTINGS]EnableEDocTextExtract"]); }
        }

        /// <summary>
        /// True unless the value is equal to 'ifilter'
        /// </summary>
        public bool UseNativePdfTextExtract
        {
            // Exact, case-sensitive comparison: "IFilter" still selects the native extractor.
            get { return !String.Equals(this["[WEBACCESS]PDFTextExtractMethod"], "ifilter"); } // "Native" , "ifilter"
        }

        public bool GeneratePagesAsMonochrome
        {
            get { return StringUtil.IsYesTrueOrOne(this["[Settings]GeneratePagesMonochrome"]); }
        }
        /// <summary>
        /// Always the opposite of UseNativePdfTextExtract.
        /// </summary>
        public bool UseIFilterPdfTextExtract
        {
            get { return !UseNativePdfTextExtract; }
        }

        public bool AutoExtractTextForOP
        {
            get { return !StringUtil.IsNoFalseOrZero(this["[OfficePlugin]TextExtraction"]); }
        }
        
        public bool KeepPdfFileAfterImport
        {
            get { return !StringUtil.IsNoFalseOrZero(this["[WEBACCESS]KeepPDFAfterImport"]); } 
        }
   
        public bool PdfImportMonochrome
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]PdfImportMonochrome"]); }
        }

        /// <summary>
        /// Null when missing or not an integer. Any integer, including zero or a negative value, is
        /// returned unchanged.
        /// </summary>
        public int? PdfImportResolution
        {
            get
            {
                int importRes;
                var resStr = this["[Settings]PdfImportResolution"];
                if (!String.IsNullOrEmpty(resStr) && Int32.TryParse(resStr, out importRes))
                {
                    return importRes;
                }
                return null;
            }
        }

        #endregion

        #region EDoc options

        /// <summary>
        /// True -> Open as document, False -> Open as Export
        /// </summary>
        public bool OpenEdocAsDoc
        {
            get { return StringUtil.IsYesTrueOrOne( this["[SETTINGS]OpenEdocAsDoc"]); } 
        }

        /// <summary>
        /// By default false
        /// </summary>
        public bool ForceEDocOpenAsExport
        {
            get { return StringUtil.IsYesTrueOrOne(this["[WEBACCESS]ForceEDocOpenAsExport"]); }
        }

        public bool OpenEdocsUsingWebDAV
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenEdocsUsingWebDAV"]); }
        }

        public bool OpenEdocReadOnly
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenEdocReadOnly"]); }
        }

        public bool OpenPDFUsingWebDAV
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenPDFUsingWebDAV"]); }
        }
        public bool OpenPDFReadOnly
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenPDFReadOnly"]); }
        }
        #endregion

        #region PDF

        /// <summary>
        /// True -> Open as document, False -> Open as Import
        /// </summary>
        public bool OpenPDFAsDoc
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenPDFAsDoc"]); }
        }

        public bool ExportImagePdfA
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportImagePdfA"]); }
        }
        public bool ExportImagePdfLossless
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportImagePdfLossless"]); }
        }

        #endregion

        #region Export Other
        /// <summary>
        /// Accepts 0 through 100 inclusive; anything else, such as "101", "-1" or a missing value,
        /// gives 90.
        /// </summary>
        public int JPEGCompressionQuality
        {
            get
            {
                int quality = 0;
                if (int.TryParse(this["[SETTINGS]JPEGCompression"], out quality)
                    && quality <= 100 && quality >= 0)
                {
                    return quality;
                }
                return 90;
            }
        }

        #endregion

        /// <summary>
        /// True unless the value equals "No" in any letter case.
        /// </summary>
        public bool CopyACLs
        {
            // Read only as of WAX 8.3
            get { return !String.Equals( this["[SETTINGS]CopyACL"], "No", StringComparison.InvariantCultureIgnoreCase); }
        }


        /// <summary>
        /// Alias of GetAttributeEveryone, which joins chunks read only from Everyone after
        /// preloading the current user's section.
        /// </summary>
        public string GetEveryoneAttributeValue(string s)
        {
            return GetAttributeEveryone(s);
        }

        #endregion

        #region OCR Settings

        /// <summary>
        /// Prefers the stored IETF tag, then converts the older [OCR]Language value through
        /// OCRLocalizationUtil.GetIETFTag, and finally falls back to "en".
        /// </summary>
        public string Ocr_Language
        {
            get
            {
                string languageInIETF = this["[OCR]LanguageIETF"];
                if (!String.IsNullOrEmpty(languageInIETF))
                {
                    return languageInIETF;
                }

                string language = this["[OCR]Language"];
                if (!String.IsNullOrEmpty(language))
                {
                    return Resources.OCRLocalizationUtil.GetIETFTag(language);
                }

                return "en";
            }
        }

        /// <summary>
        /// Any integer is returned, even a negative one; only a missing or non-numeric value gives
        /// 1.
        /// </summary>
        public int Ocr_Optimization
        {
            get
            {
                int optim = 0;
                if (Int32.TryParse(this["[OCR]Optimization"], out optim))
                {
                    return optim;
                }
                return 1;
            }
        }

        public bool Ocr_Decolumnize
        {
            get
            {
                return StringUtil.IsNoFalseOrZero(this["[OCR]ForceSingleColumn"]);
            }
        }
        public bool Ocr_PerformImageEnhancement
        {
            get
            {
                // Only the exact string "2" enables it.
                return String.Equals(this["[OCR]UseFormFix"], "2");
            }
        }

        public bool Ocr_Deskew
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[LFImageCleanup]Deskew"]);
            }
        }
        public bool Ocr_Despeckle
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[LFImageCleanup]Despeckle"]);
            }
        }

        /// <summary>
        /// Defaults to 2 when the value is missing or non-numeric; parsed values are not
        /// range-checked.
        /// </summary>
        public int Ocr_SpeckleSize
        {
            get
            {
                int dirtSize = 0;
                if (Int32.TryParse(this["[LFImageCleanup]SpeckleSize"], out dirtSize))
                {
                    return dirtSize;
                }
                return 2; // Default 
            }
        }

        public bool Ocr_RotateImage
        {
            get
            {
                return StringUtil.IsYesTrueOrOne(this["[LFImageCleanup]Rotate"]);
            }
        }

        /// <summary>
        /// Only the right angles 0, 90, 180 and 270 are accepted; "45" or "-90" give 0.
        /// </summary>
        public int Ocr_RotationType
        {
            get
            {
                int rotation = 0;
                if (Int32.TryParse(this["[LFImageCleanup]RotateType"], out rotation))
                {
                    switch (rotation)
                    {
                        case 0:
                        case 90:
                        case 180:
                        case 270:
                            return rotation;
                    }
                }
                return 0;
            }
        }

        public int Ocr_LineRemovalCharProtection
        {
            get
            {
                // A failed TryParse resets protect to 0, which is why the default of 1 is returned
                // explicitly.
                int protect = 1;
                if (Int32.TryParse(this["[LFImageCleanup]LineRemovalCharProtection"], out protect))
                {
                    return protect;
                }
                return 1;
            }
        }

        public bool Ocr_HorizLineRemoval
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[LFImageCleanup]HorizLineRemoval"]);
            }
        }

        public bool Ocr_VertLineRemoval
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[LFImageCleanup]VertLineRemoval"]);
            }
        }
        /// <summary>
        /// { ImageOnly, TextAndImage, TextOnly, Optimize, Normalize }
        /// </summary>
        public String Ocr_MixedFileChoice
        {
            get
            {
                // Returned raw and possibly null, with no check against the choices listed in the
                // summary.
                return this["[Settings]OCRConflict"];
            }
        }

        #endregion

        #region Specialized methods / python style helpers

        /// <summary>
        /// One-time conversion guarded by the [XmlColumnProfiles]HasMigrated flag. It builds a
        /// fresh profile set from the current trustee's [COLUMNPROFILE] keys only, leaving out
        /// Everyone, stores it on the session and passes it to UpdateColumnProfiles. It then sets
        /// the flag and calls Update. Because the flag is written last, an exception before that
        /// point leaves the migration to run again on the next call.
        /// </summary>
        public bool MigrateColumnProfile()
        {
            //(Upgrades from WA8.1 and below) Porting all user's [ColumnProfileXXXXX] attributes into the [XmlColumnProfiles] attribute, since [XmlColumnProfiles] are needed in the new version of Webaccess.
            bool alreadyMigrated = StringUtil.IsYesTrueOrOne( GetAttribute("[XmlColumnProfiles]HasMigrated") );

            if (alreadyMigrated) { return true; }

            WebAccessSession waSession = WebAccessSession.GetSessionObject();
            XmlAllColumnProfiles allProfiles = new XmlAllColumnProfiles(); // Fresh new start

            foreach (String key in GetKeysByPrefix( "ColumnProfile", false)) 
            {
                // For example, "[COLUMNPROFILE]Invoices" gives the profile name "Invoices",
                // whatever letter case the key's section text uses.
                String name = key.Substring( 15 ); // Length( "[COLUMNPROFILE]" )
                String value = GetAttribute(key);

                XmlProfileDefinition profile = new XmlProfileDefinition(name, value);
                allProfiles.SetProfile( profile );
            }
            waSession.ColumnProfiles = allProfiles;
            waSession.UpdateColumnProfiles();
            SetAttibute( "[XmlColumnProfiles]HasMigrated", "true" );
            Update();

            return true;
        }

        /// <summary>
        /// Same one-time pattern for column layouts, but keys come from both the current trustee
        /// and Everyone. Each value is read with GetAttribute, so a current-user value wins over
        /// the Everyone value. Only names after "[SETTINGS]" that start with "ColumnDisplay"
        /// (case-sensitive) are converted, and the result is written through SetXmlAttribute, so a
        /// large result is chunked.
        /// </summary>
        public bool MigrateColumnDisplay()
        {
            bool alreadyMigrated = StringUtil.IsYesTrueOrOne(GetAttribute("[XmlColumnDisplay]HasMigrated"));

            //Do migration if not already done
            if (alreadyMigrated) { return true; }

            //(Upgrades from WA8.1 and below) Porting all user's [SETTINGS] [COLUMNDISPLAY3_0] attributes into the [XmlColumnDisplay]Data attribute, since [XmlColumnDisplay] are needed in the new version of Webaccess.
            WebAccessSession waSession = WebAccessSession.GetSessionObject();
            XmlAllColumnDisplays allDisplays = new XmlAllColumnDisplays();

            foreach (String key in GetKeysByPrefix("SETTINGS", true))
            {
                // For example, "[SETTINGS]ColumnDisplay42" gives "ColumnDisplay42", which
                // ProcessKeyValuePair treats as folder or profile 42.
                String postPrefix = key.Substring(10); // Length( "[SETTINGS]" )

                if (postPrefix.StartsWith("ColumnDisplay"))
                {
                    ProcessKeyValuePair(allDisplays, postPrefix, GetAttribute(key));
                }
            }
            SetXmlAttribute("[XmlColumnDisplay]Data", allDisplays.ToUserAttributeString());
            
            SetAttibute("[XmlColumnDisplay]HasMigrated", "true");
            Update();

            return true;
        }

        /// <summary>
        /// Builds the Everyone trustee's column layouts without reading or writing any current-user
        /// value. It uses the migrated XML when Everyone has a non-empty [XmlColumnDisplay]Data
        /// value, and otherwise converts Everyone's own "[SETTINGS]ColumnDisplay..." keys, which
        /// are loaded through the session map under the upper-case section name.
        /// </summary>
        public XmlAllColumnDisplays GetEveryAttributeColumnDisplay()
        {
            //a) If Everyone Attribute (XML) exists, pull from there.
            //b) Otherwise, read the column display values of the Everyone trustee.
            String everyoneAllDisplaysXml = GetEveryoneAttributeValue("[XmlColumnDisplay]Data");

            if (!String.IsNullOrEmpty(everyoneAllDisplaysXml))
            {
                return XmlAllColumnDisplays.FromUserAttributeString(everyoneAllDisplaysXml);
            }
            else
            {
                WebAccessSession waSession = WebAccessSession.GetSessionObject();
                
                //Filter only columnDisplay settings in the [SETTINGS] section, placing into a set.
                var columnDisplayAndWidthKeysInEveryone = new HashSet<string>();
                GetKeysFromEveryoneTrustee("SETTINGS", waSession, (LFDatabase)this.LFDatabase, columnDisplayAndWidthKeysInEveryone);
                
                XmlAllColumnDisplays everyAllDisplays = new XmlAllColumnDisplays();

                foreach (String key in columnDisplayAndWidthKeysInEveryone)
                {
                    String postPrefix = key.Substring(10); // Length( "[SETTINGS]" )

                    if (postPrefix.StartsWith("ColumnDisplay"))
                    {
                        ProcessKeyValuePair(everyAllDisplays, postPrefix, GetEveryoneAttributeValue(key));
                    }
                }

                return everyAllDisplays;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="columnDisplays"></param>
        /// <param name="keyNameNoPrefix">The registry name without the "[SETTINGS]" prefix, up to the closing "]".</param>
        /// <param name="keyValue"></param>
        private void ProcessKeyValuePair(XmlAllColumnDisplays columnDisplays, String keyNameNoPrefix, String keyValue)
        {
            // Exact names map to the three shared layouts; any other name is read as
            // "ColumnDisplay" plus a folder or profile ID. "ColumnDisplay42" gives ID 42 and
            // "ColumnDisplay-1" gives -1, while a non-integer suffix such as in
            // "ColumnDisplayWidth" means the key is skipped.
            if (String.Equals(keyNameNoPrefix, "ColumnDisplay"))
            {
                //XmlAllFoldersLayout ColumnDisplay - Applies to All Folders
                //don't convert to XML attributes...will get converted during actual profile retrieval/settings display
                columnDisplays.AllFolders = new XmlAllFoldersLayout(keyValue);
            }
            else if (String.Equals(keyNameNoPrefix, "ColumnDisplaySearch"))
            {
                //XmlSearchLayout ColumnDisplaySearch - Applies to the Search Listing
                //don't convert to XML attributes...will get converted during actual profile retrieval/settings display
                columnDisplays.Search = new XmlSearchLayout(keyValue);
            }
            else if (String.Equals(keyNameNoPrefix, "ColumnDisplayRecycleBin"))
            {
                //XmlRecycleBinLayout ColumnDisplayRecycleBin - Applies to the Recycle Bin Listing
                //don't convert to XML attributes...will get converted during actual profile retrieval/settings display
                columnDisplays.RecycleBin = new XmlRecycleBinLayout(keyValue);
            }
            else
            {
                //XmlUniqueFolderLayout ColumnXYZABC - Applies to one or more specified folders
                //don't convert to XML attributes...will get converted during actual profile retrieval/settings display
                int folderOrProfileID = -2;

                if (Int32.TryParse(keyNameNoPrefix.Substring("ColumnDisplay".Length), out folderOrProfileID))
                {
                    columnDisplays.SetFolder(new XmlUniqueFolderLayout(folderOrProfileID, keyValue));
                }
            }
        }


        /// <summary>
        /// Collects all settings for this trustee related to DPS  (dps scheduler ID'd  DPS objects)
        /// saved in WebAccess UI.
        /// </summary>
        /// <returns>A DPSOCRSavedJobs object corresponding with just WebAccess UI-created, repository and DPS Scheduler ID specific settings.</returns>
        public DPSOCRSavedJobs GetCurrentDPSOCRJobs(string dpsSchedulerID)
        {

            // A new DPSOCRSavedJobs is built on each call from this settings object and the
            // scheduler ID; nothing is cached here.
            DPSOCRSavedJobs savedJobs = new DPSOCRSavedJobs(this, dpsSchedulerID);
            return savedJobs;
        }
        #endregion
    }
}
