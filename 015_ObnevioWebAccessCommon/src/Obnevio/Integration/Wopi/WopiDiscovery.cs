/*
 * Keeps a process-wide map from lowercase file extension to the WOPI client's action URL
 * templates, which Discover fills from the discovery XML served under BaseUrl. A static timer runs
 * Discover soon after the type is initialized and again every CheckWopiPeriod milliseconds, and
 * setting BaseUrl restarts that timer at once. Changing BaseUrl, Enabled or UseInternal clears the
 * map, so GetActionUrl and GetWopiInfos return null until the next Discover publishes a new one.
 * Discover builds the map and proof keys under s_wopiInfosLock and assigns the shared fields only
 * at the end. GetActionUrl fills each template's language and business-user placeholders from the
 * given tag or the current thread's culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using Obnevio.WebAccess.Common;

namespace Obnevio.Integration.Wopi
{
    /// <summary>
    /// Immutable holder for one proof key, keeping the three values as the strings read from the
    /// discovery attributes.
    /// </summary>
    public class KeyInfo
    {
        private string _cspBlob;
        private string _exponent;
        private string _modulus;

        /// <summary>
        /// The parameter order is blob, modulus, exponent, which differs from the field order;
        /// Discover passes value, modulus and exponent in that order.
        /// </summary>
        public KeyInfo(string cspBlob, string modulus, string exponent)
        {
            _cspBlob = cspBlob;
            _exponent = exponent;
            _modulus = modulus;
        }

        public string CspBlob
        {
            get { return _cspBlob; }
        }

        public string Exponent
        {
            get { return _exponent; }
        }

        public string Modulus
        {
            get { return _modulus; }
        }
    }


    public class WopiDiscovery
    {
        /// <summary>
        /// Null means nothing has been published since the last reset. An empty dictionary means
        /// discovery ran but was disabled, had no URL or found no usable actions.
        /// </summary>
        private static Dictionary<string, WopiInfo> s_wopiInfos = null;
        /// <summary>
        /// Discover holds this for the whole request and parse, and GetWopiInfos holds it while
        /// copying, so two discoveries never overlap and a copy never interleaves with publishing.
        /// </summary>
        private static object s_wopiInfosLock = new object();
        private static string s_baseUrl = string.Empty;
        private static bool s_enabled = false;
        private static bool s_useInternal = false;
        private static KeyInfo s_currentKey;
        private static KeyInfo s_oldKey;
        private static bool s_requireBusinessUser = false;
        
        private const int CheckWopiPeriod = 300000; // every 5 minutes
        /// <summary>
        /// Created during type initialization, so the first discovery runs 100 ms later on a
        /// thread-pool thread and then repeats every CheckWopiPeriod.
        /// </summary>
        private static Timer s_discoveryTimer = new Timer(new TimerCallback(DiscoverCallback), null, 100, CheckWopiPeriod);

        /// <summary>
        /// Exceptions from the request or the XML parse are logged here instead of escaping the
        /// timer thread. The map keeps whatever value it had until a later tick succeeds.
        /// </summary>
        private static void DiscoverCallback(object state)
        {
            Logger.LogMessage(Logger.LogLevel.Informational, "WopiDiscovery.DiscoverCallback");
            try
            {
                Discover(BaseUrl);
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
        }

        public static string BaseUrl 
        { 
            get 
            {
                return s_baseUrl;
            }
            set 
            {
                // The comparison ignores case, so changing only the URL's casing keeps the current
                // map, although the restarted timer still rediscovers it.
                if (!(string.Equals(value, s_baseUrl, StringComparison.OrdinalIgnoreCase)))
                {
                    s_wopiInfos = null;
                }

                s_baseUrl = value;
                // The old timer is replaced even when the URL is unchanged, so every assignment
                // triggers an immediate discovery.
                s_discoveryTimer.Dispose();
                // check every CheckWopiPeriod in a different thread and repeat the same way
                s_discoveryTimer = new Timer(new TimerCallback(DiscoverCallback), null, 0, CheckWopiPeriod); // check immediately and then every 5 minutes
            }
        }
        
        public static bool Enabled 
        { 
            get 
            {
                return s_enabled; 
            }
            set 
            {
                // Only a real change clears the map. The next Discover, run by the timer or by
                // Refresh, rebuilds it, and when Enabled is false it publishes an empty map.
                if (value != Enabled)
                {
                    s_wopiInfos = null;
                }
                s_enabled = value;
            }
        }

        public static bool UseInternal
        {
            get 
            {
                return s_useInternal;
            }
            set 
            {
                // The zone filter in Discover depends on this flag, so a map built for the other
                // zone is dropped at once rather than served until the next tick.
                if (value != UseInternal)
                {
                    s_wopiInfos = null;
                }
                s_useInternal = value; 
            }
        }

        public static KeyInfo CurrentKey
        {
            get
            {
                return s_currentKey;
            }
        }

        public static KeyInfo OldKey
        {
            get
            {
                return s_oldKey;
            }
        }

        /// <summary>
        /// Read when building placeholder values and reported to the client as
        /// LicenseCheckForEditIsEnabled. Changing it does not clear the map, because placeholders
        /// are filled on each call.
        /// </summary>
        public static bool RequireBusinessUser
        {
            get
            {
                return s_requireBusinessUser;
            }
            set 
            {
                s_requireBusinessUser = value;
            }
        }

        /// <summary>
        /// Runs discovery synchronously on the caller's thread. Unlike the timer path, errors
        /// propagate to the caller and leave the map null.
        /// </summary>
        public static void Refresh()
        {
            s_wopiInfos = null;
            Discover(BaseUrl);
        }

        /// <summary>
        /// Returns null when the extension is empty, nothing is published, the extension is unknown
        /// or its app has no URL for the action. For example, ".DOCX" is trimmed to "DOCX", looked
        /// up as "docx", and the matching template then has its placeholders replaced.
        /// </summary>
        public static string GetActionUrl(string extension, WopiAction wopiAction, string ietfLanguageTag)
        {
            if (string.IsNullOrEmpty(extension))
            {
                return null;
            }

            if (s_wopiInfos == null)
            {
                return null;
            }

            extension = extension.Trim(new [] { '.' });
            
            WopiInfo wopiInfo = null;
            string data = null;
            if (s_wopiInfos.TryGetValue(extension.ToLower(), out wopiInfo)
                && wopiInfo.Urls.TryGetValue(wopiAction, out data))
            {
                data = ReplacePlaceholders(data, ietfLanguageTag);
            }

            return data;
        }

        /// <summary>
        /// Returns null before a base URL is set or before discovery has published. Otherwise it
        /// returns a copy with each WopiInfo cloned, so callers can change it without touching the
        /// shared map.
        /// </summary>
        public static Dictionary<string, WopiInfo> GetWopiInfos()
        {
            if (string.IsNullOrEmpty(BaseUrl))
            {
                return null;
            }

            if (s_wopiInfos == null)
            {
                return null;
            }

            lock (s_wopiInfosLock)
            {
                return s_wopiInfos.ToDictionary(p => p.Key, p => p.Value.Clone());
            }
        }

        /// <summary>
        /// Builds a fresh map and fresh keys on each run instead of updating the old ones, so
        /// extensions the server no longer lists disappear. When disabled or without a URL, it
        /// publishes an empty map and null keys. A failed request or parse throws before the
        /// assignments at the end, which leaves the previous map and keys in place.
        /// </summary>
        private static void Discover(string url)
        {
            Logger.LogMessage(Logger.LogLevel.Informational, "WopiDiscovery.Discover {0}", url);
            lock (s_wopiInfosLock)
            {
                Dictionary<string, WopiInfo> wopiInfos = new Dictionary<string, WopiInfo>();
                // Keys are gathered locally and published together with the map, so a failed
                // discovery keeps the earlier keys alongside the earlier map.
                KeyInfo currentKey = null;
                KeyInfo oldKey = null;
                if (Enabled && !String.IsNullOrEmpty(url))
                {
                    // Trailing slashes are trimmed first, so "base" and "base/" both request
                    // base/hosting/Discovery.ashx.
                    WebRequest webRequest = WebRequest.Create(url.TrimEnd(new[] { '/' }) + "/hosting/Discovery.ashx");

                    Logger.LogMessage(Logger.LogLevel.Informational, "WopiDiscovery requesting {0}", webRequest.RequestUri.ToString());
                    using (WebResponse webResponse = webRequest.GetResponse())
                    {
                        using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            // prevent XML external entity resolution
                            xmlDocument.XmlResolver = null;

                            string xml = streamReader.ReadToEnd().ToString();
                            try
                            {
                                xmlDocument.LoadXml(xml);
                            }
                            catch (Exception)
                            {
                                // The raw response is logged so a malformed reply can be
                                // inspected, and the rethrow skips publishing.
                                Logger.LogMessage(Logger.LogLevel.Important, "Error parsing wopi discovery response: {0}", xml);
                                throw;
                            }
                            var navigator = xmlDocument.CreateNavigator();
                            // Selects the apps in net-zones whose name contains "internal-" or
                            // "external-", depending on UseInternal; a zone named external-https,
                            // for example, matches when UseInternal is false.
                            var appNodes = navigator.Select(string.Format("/wopi-discovery/net-zone[contains(@name,'{0}-')]/app", UseInternal ? "internal" : "external"));
                            while (appNodes.MoveNext())
                            {
                                var app = appNodes.Current;
                                var appName = app.GetAttribute("name", string.Empty);
                                var actionNodes = app.Select("action");
                                while (actionNodes.MoveNext())
                                {
                                    var action = actionNodes.Current;
                                    var actionName = action.GetAttribute("name", string.Empty);
                                    var extension = action.GetAttribute("ext", string.Empty);
                                    var urlSrc = action.GetAttribute("urlsrc", string.Empty);
                                    var requires = action.GetAttribute("requires", string.Empty);
                                    if (!string.IsNullOrEmpty(requires))
                                    {
                                        // Actions whose comma-separated requires list names cobalt
                                        // or containers, in any casing, are skipped;
                                        // CheckFileInfoData leaves SupportsCobalt and
                                        // SupportsContainers false.
                                        if (requires.Split(',').Select(s => s.ToLower()).Where(s => s == "cobalt" || s == "containers").Count() > 0)
                                        {
                                            continue;
                                        }
                                    }
                                    if (!String.IsNullOrEmpty(actionName) && !String.IsNullOrEmpty(extension) && !String.IsNullOrEmpty(urlSrc))
                                    {
                                        try
                                        {
                                            extension = extension.ToLower();
                                            WopiInfo wopiInfo;
                                            // The first app that lists an extension supplies its
                                            // AppName. Later actions for the same extension add or
                                            // overwrite URLs, and the last action of a given name
                                            // wins.
                                            if (!(wopiInfos.TryGetValue(extension, out wopiInfo)))
                                            {
                                                wopiInfo = wopiInfos[extension] = new WopiInfo { AppName = appName };
                                            }

                                            // GetWopiAction throws for names that are not
                                            // WopiAction members, and the empty catch skips just
                                            // that action. An entry created just above for a new
                                            // extension stays in the map, possibly without URLs.
                                            wopiInfo.Urls[GetWopiAction(actionName)] = urlSrc;
                                        }
                                        catch { }
                                    }
                                }
                            }

                            var keyInfoNodes = navigator.Select("/wopi-discovery/proof-key");
                            // Only the first proof-key element is read, and attributes it lacks
                            // become empty strings. Without the element, both keys stay null.
                            if (keyInfoNodes.MoveNext())
                            {
                                var keyInfoNode = keyInfoNodes.Current;
                                currentKey = new KeyInfo(keyInfoNode.GetAttribute("value", string.Empty), keyInfoNode.GetAttribute("modulus", string.Empty), keyInfoNode.GetAttribute("exponent", string.Empty));
                                oldKey = new KeyInfo(keyInfoNode.GetAttribute("oldvalue", string.Empty), keyInfoNode.GetAttribute("oldmodulus", string.Empty), keyInfoNode.GetAttribute("oldexponent", string.Empty));
                            }
                        }
                    }

                    Logger.LogMessage(Logger.LogLevel.Informational, "WopiDiscovery complete");
                }
                s_currentKey = currentKey;
                s_oldKey = oldKey;
                s_wopiInfos = wopiInfos;
            }
        }

        /// <summary>
        /// Matches the discovery action name to a WopiAction member ignoring case, so "EDIT" and
        /// "edit" both give WopiAction.Edit. Unmatched names throw NotSupportedException.
        /// </summary>
        private static WopiAction GetWopiAction(string s)
        {
            foreach (string name in Enum.GetNames(typeof(WopiAction)))
            {
                if (string.Equals(s, name, StringComparison.OrdinalIgnoreCase))
                {
                    return (WopiAction)Enum.Parse(typeof(WopiAction), name);
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Each template segment has the form &lt;name=PLACEHOLDER&amp;&gt;. A placeholder with a
        /// value becomes name=value followed by the optional ampersand, and one without a value
        /// loses its whole segment. Example:
        /// "view.aspx?&lt;ui=UI_LLCC&amp;&gt;&lt;bu=BUSINESS_USER&amp;&gt;" with tag "en-US" and
        /// RequireBusinessUser off becomes "view.aspx?ui=en-US&amp;", and the final trim gives
        /// "view.aspx?ui=en-US".
        /// </summary>
        private static string ReplacePlaceholders(string url, string ietfLanguageTag)
        {
            if (!string.IsNullOrEmpty(url))
            {
                string template = @"<(\w+)={0}(&?)>";
                string[] keys = Enum.GetNames(typeof(WopiPlaceholder));
                Dictionary<WopiPlaceholder, string> refValues = GetReplacePlaceHolders(ietfLanguageTag);
                foreach (string key in keys)
                {
                    string data = null;
                    try
                    {
                        WopiPlaceholder wopiPlaceholder = (WopiPlaceholder)Enum.Parse(typeof(WopiPlaceholder), key);
                        if (refValues.ContainsKey(wopiPlaceholder))
                        {
                            data = refValues[wopiPlaceholder];
                        }
                    }
                    catch { }

                    url = Regex.Replace(url, string.Format(template, key), string.IsNullOrEmpty(data) ? string.Empty : string.Format("$1={0}$2", data));
                }

                // Removes any remaining segment whose placeholder is not a WopiPlaceholder name,
                // so no angle-bracket markup reaches the client.
                url = Regex.Replace(url, string.Format(template, @"[^>&]+"), string.Empty);
                // Drops a trailing separator left by the last segment, including a lone "?" when
                // every segment was removed.
                url = url.TrimEnd(new char[] { '&', '?' });
            }

            return url;
        }

        /// <summary>
        /// Both language placeholders get the same value: the given tag, or the current thread's UI
        /// culture tag when none is given. BUSINESS_USER is set to "1" only when
        /// RequireBusinessUser is on; otherwise ReplacePlaceholders removes its segment.
        /// </summary>
        private static Dictionary<WopiPlaceholder, string> GetReplacePlaceHolders(string ietfLanguageTag)
        {
            Dictionary<WopiPlaceholder, string> data = new Dictionary<WopiPlaceholder, string>();

            if (string.IsNullOrEmpty(ietfLanguageTag))
            {
                data[WopiPlaceholder.DC_LLCC] = System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
                data[WopiPlaceholder.UI_LLCC] = System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
            }
            else
            {
                data[WopiPlaceholder.DC_LLCC] = ietfLanguageTag;
                data[WopiPlaceholder.UI_LLCC] = ietfLanguageTag;
            }

            if (RequireBusinessUser)
            {
                data[WopiPlaceholder.BUSINESS_USER] = "1";
            }

            return data;
        }
    }
}
