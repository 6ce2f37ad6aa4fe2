using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.SessionState;

namespace Obnevio.WebAccess.Common.Searching
{
    /// <summary>
    /// This is the class that holds data about search results on the search results page.
    /// </summary>
    public class SearchResultListingDatum
    {
        public int start;
        public int count;
        public int total;
        public string searchhandle;
        public ContextHitDatum[] result;
    }

    /// <summary>
    /// An empty class.
    /// </summary>
    public class SearchResultDatum
    { }

    /// <summary>
    /// This is the container class that holds context hit information.
    /// </summary>
    public class ContextHitListingDatum
    {
        public int start;
        public int count;
        public int total;
        public string searchhandle;
        public ContextHitDatum[] result;
    }

    /// <summary>
    /// This is a specific context hit on a context hit page.
    /// </summary>
    public class ContextHitDatum
    {
        public string context;
        public string highlight;
        public int type;
        public int annotid;
        public int pagenum;
        public string timestamp;
        public string fieldName;
        public ContextHitLocation hitdata;
    }

    /// <summary>
    /// This data holds information about the location of a context hit, in case
    /// we need to highlight just the relevant word rather than the whole line.
    /// </summary>
    public class ContextHitLocation
    {
        public int offsetlineonpage;
        public int offsetwordonline;
        public int wordlength;

        public double? wordStartTimeInSeconds;
        public double? lineStartTimeInSeconds;
    }

    /// <summary>
    /// This is a class that holds all data and exposed methods for listing searches.
    /// </summary>
    public class SearchListings
    {

        /// <summary>
        /// This method abandons a search given a search handle, provided that the search is stored in the search cache.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="repoName">The current repository.</param>
        /// <param name="searchhandle">The search handle to abandon.</param>
        /// <returns>Returns whether or not abandonment was successful.</returns>
        public static bool CancelSearch(HttpSessionState session, string repoName, string searchhandle)
        {
            // An empty handle is treated as not found rather than an error.
            if (string.IsNullOrEmpty(searchhandle))
            {
                return false;
            }
            SearchCache cache = SearchCache.GetCache(session, repoName);
            if (cache.HasSearch(searchhandle))
            {
                // Loading the search may rerun a hibernated one just so it can be cancelled and
                // disposed.
                Search search = cache.GetSearch(searchhandle);
                if (search.Status == SearchStatus.Running)
                {
                    search.Cancel();
                }
                cache.Dispose(searchhandle);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This function returns a listing of search results. Even when given a
        /// search handle, it performs much better than Listings.getListing because
        /// we know that the results set is now available in-memory instead of over-the-wire.
        /// </summary>
        /// <param name="repo">The current repository helper object.</param>
        /// <param name="_dateFormat">Generated search/view alterations were applied with this date format.</param>
        /// <param name="_search">This Obnevio Search Syntax string will be run.</param>
        /// <param name="_count">The number of results to display.</param>
        /// <param name="_start">The start value of results.</param>
        /// <param name="_searchhandle">The search handle for the search, which is returned by stateSearch</param>
        /// <param name="_listingid">The id of the search listing to display, which will be placed in the search tree to identify the listing.</param>
        /// <param name="_sortcolumn">The name of the column to sort by (not its guid), empty if sorting by relevance.</param>
        /// <param name="_sortAsc">If true, sort ascending, otherwise, sort descending</param>
        /// <param name="waitUntilFinished">Whether or not we want to block execution until the search is finished.</param>
        /// <param name="columns">The list of columns to display.  If empty, then returns the templates of the resulting entries.</param>
        /// <param name="searchWithin">Whether we should search within the search.</param>
        /// <param name="isSearchWithinRetry">Whether this is a retry of the searchWithin.</param>
        /// <returns>Returns the listing of results.</returns>
        public static SearchListingDatum GetSearchResultListing(WARepository repo, string _dateFormat, string _search,
            int _count, int _start, string _searchhandle, int _listingid, string _sortcolumn, bool _sortAsc,
            bool waitUntilFinished, List<NewXmlColumnInstance> columns, bool searchWithin, bool isSearchWithinRetry, SystemColumn[] extraSysCols)
        {
            // Cache a search if it isn't here.
            SearchCache searchCache = repo.SearchCache;
            string searchHandle = _searchhandle;
            // A stale or unknown handle is dropped so a fresh search is started instead of failing
            // in the listing.
            if (searchHandle != null && !searchCache.HasSearch(searchHandle))
            {
                // no valid old VM can be input, so we will cause a search to be rerun
                searchHandle = null;
            }
            if (string.IsNullOrEmpty(searchHandle) || searchWithin)
            {
                Search search;
                WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);

                // Check if search is within
                if (searchWithin)
                {
                    // A search within a search needs a handle; with a null handle here the cache
                    // lookup fails.
                    search = searchCache.GetSearch(searchHandle);
                    search.UpdateStatus();

                    // retry the searchWithin operation by refining the search object received from the server.
                    if (!isSearchWithinRetry)
                    {
                        // On the first attempt the search is narrowed by refining the one already
                        // run; on a retry the earlier refined results are returned as they stand.
                        search = search.RefineSearch();
                    }

                    // after returning listing during the second attempt exit the search and return the listings
                    else if (isSearchWithinRetry && !string.IsNullOrEmpty(searchHandle) )
                    {
                        return Listings.GetSearchListing(repo, searchHandle, _count, _start, _listingid, _sortcolumn, _sortAsc, columns, searchWithin, extraSysCols);
                    }
                    
                }
                else
                {
                    search = new Search(repo.Session);
                }

                // Set up the fuzziness of the search.
                InitializeSearch(repo, _dateFormat, _search, search, userSettingsObj, false);

                // A refined search reuses the existing handle, while a new search gets a new one.
                if (searchWithin)
                {
                    searchCache.RefineSearch(searchHandle, search, waitUntilFinished);
                }
                else
                {
                    // Cache the search and set it as default
                    searchHandle = searchCache.BeginSearch(search, waitUntilFinished, new SearchInfo());
                }
            }

            // Return the listing
            return Listings.GetSearchListing(repo, searchHandle, _count, _start, _listingid, _sortcolumn, _sortAsc, columns, searchWithin, extraSysCols);

        }

        /// <summary>
        /// This method initializes a search object.
        /// </summary>
        /// <param name="repo">The repository helper instance associated with the search.</param>
        /// <param name="_dateFormat">Generated search/view alterations were applied with this date format.</param>
        /// <param name="_search">The search syntax to search with.</param>
        /// <param name="search">The search to initialize.</param>
        /// <param name="userSettingsObj">The user settings for the search.</param>
        /// <param name="streamingMode">If results are to be streamed.</param>
        /// <returns>An initialized Search.</returns>
        private static Search InitializeSearch(WARepository repo, string _dateFormat, string _search, Search search,
            WAUserSettings userSettingsObj, bool streamingMode)
        {
            // Set the proper listing settings for the user here.
            search.FuzzyType = FuzzyTypeTranslation.ClientFuzzyTypeToSearchFuzzyType(userSettingsObj.TypeOfFuzzySearch);
            // Exact matching keeps its default fuzzy factor; only the stemmed and default modes
            // take the user's error value.
            switch (search.FuzzyType)
            {
                case FuzzyType.Stemmed:
                    search.FuzzyFactor = userSettingsObj.FuzzySearchErrorValue;
                    break;
                case FuzzyType.Default:
                    search.FuzzyFactor = userSettingsObj.FuzzySearchErrorValue;
                    break;
                case FuzzyType.Exact:
                    break;
            }

            search.UseModernSearchOnCloud = repo.ElasticSearchEnabled;
            // With modern search enabled, any non-exact fuzzy mode is replaced by the modern
            // search type.
            if (search.FuzzyType != FuzzyType.Exact && search.UseModernSearchOnCloud)
            {
                search.FuzzyType = FuzzyType.UseModernSearch;
            }

            if (!string.IsNullOrEmpty(_dateFormat))
            {
                search.DateFormat = _dateFormat;
            }

            search.ContextHitLength = userSettingsObj.LengthOfContextHitLine;

            // Parse the version number
            if (streamingMode)
            {
                int major = 0;
                int minor = 0;

                // Streaming is only kept for server version 10.2 or later; for example 10.1.5 or
                // 9.8.0 turns it off, while 10.2.0 keeps it on. An unparseable version leaves
                // streaming on.
                Match m = s_versionPattern.Match(repo.Server.Version, 0);
                if (m.Success)
                {
                    major = Int32.Parse(m.Groups[1].Value);
                    minor = Int32.Parse(m.Groups[2].Value);
                    Int32.Parse(m.Groups[3].Value);

                    if ((major < 10 || major == 10 && minor < 2))
                    {
                        streamingMode = false;
                    }
                }
            }

            // The full text result limit applies only to conventional mode, not to streamed
            // searches.
            if (userSettingsObj.LimitResultsForTextSearch && !streamingMode)
            {
                search.FullTextSearchResultLimit = userSettingsObj.MaxResultsForFullTextSearch;
            }
            search.WillIncludeShortcuts = userSettingsObj.SearchDisplayResolveShortcuts;
            search.Command = _search;
            if (!userSettingsObj.SearchUseDefaultCollation)
            {
                search.ComparisonCollationRule = userSettingsObj.SearchCollationRule;
            }
            search.IsStemmingEnabled = userSettingsObj.SearchIncludeRootWordVariants;
            search.ExecutionMode = (streamingMode ? SearchExecutionMode.StreamingMode : SearchExecutionMode.ConventionalMode);
            return search;
        }

        /// <summary>
        /// This method sends off a search job to the SearchCache that is cached in the session
        /// with the given repository name.
        /// </summary>
        /// <param name="httpsession">The current session to use.</param>
        /// <param name="repoName">The current repository name.</param>
        /// <param name="searchSyntax">The Obnevio Search Syntax to run.</param>
        /// <param name="dateFormat">The RQL string to use to calculate the view alterations.</param>
        /// <param name="allowStreamingMode">If the cloud + user settings allow streaming</param>
        /// <param name="searchXml">Whether or not to run a search within a search.</param>
        /// <param name="serializedQuickSearch">The serialized value for quick search</param>
        /// <returns>Returns a unique searchhandle for this search.</returns>
        public static string RunSearch(HttpSessionState httpsession, string repoName, string searchSyntax,
            string dateFormat, bool allowStreamingMode, string searchXml, string serializedQuickSearch)
        {
            // Get the session's main repo helper.
            WARepository repo = ConnectionManager.GetRepositoryHelper(httpsession, repoName);

            // If the user does not have the right to perform a search, exit.
            if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.Search))
            {
                throw new AccessDeniedException("User does not have search feature right");
            }

            repo.RecentSearchBuffer.BufferRecentSearch(searchXml);

            Search search = new Search(repo.Session);
            WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
            bool useStreamingMode = allowStreamingMode && userSettingsObj.ShowRankedSearchResults;
            // This overwrites the quick search flags on the settings object returned by the
            // settings cache.
            if (serializedQuickSearch != null) userSettingsObj.QuickSearchKeywordFlags = serializedQuickSearch;
            SearchCache searchCache = SearchCache.GetCache(httpsession, repoName);
            search = InitializeSearch(repo, dateFormat, searchSyntax, search, userSettingsObj, useStreamingMode);
            SearchInfo si = new SearchInfo();
            return searchCache.BeginSearch(search, false, si);
        }

        /// <summary>
        /// This method sends off a specific search job to the SearchCache that is cached in 
        /// the session with the given repository name. This search job is specific to the recycle bin.
        /// </summary>
        /// <param name="httpsession">The current session to use.</param>
        /// <param name="repoName">The current repository name.</param>
        /// <param name="searchSyntax">The Obnevio Search Syntax to run.</param>
        /// <param name="dateFormat">The RQL string to use to calculate the view alterations.</param>
        /// <returns>Returns a unique searchhandle for this search.</returns>
        public static string RunSearchInRecycleBin(HttpSessionState httpsession, string repoName, string searchSyntax, string dateFormat)
        {
            // Get the session's main repo helper.
            WARepository repo = ConnectionManager.GetRepositoryHelper(httpsession, repoName);

            // If the user does not have the right to perform a search, exit.
            if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.Search))
            {
                throw new AccessDeniedException("User does not have search feature right");
            }

            WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
            SearchCache searchCache = SearchCache.GetCache(httpsession, repoName);
            Search search = new Search(repo.Session);
            search = InitializeSearch(repo, dateFormat, searchSyntax, search, userSettingsObj, false);
            // Search in recycle bin setting
            search.IsSearchInRecycleBin = true;
            search.WillIncludeShortcuts = false;
            search.IsStemmingEnabled = true;
            SearchInfo si = new SearchInfo();
            return searchCache.BeginSearch(search, false, si);
        }

        /// <summary>
        /// This method takes in a search handle, entry id, start, and count to return a list of
        /// context hits for that search.
        /// </summary>
        /// <param name="repo">The repository helper object.</param>
        /// <param name="_id">The entry id for the entry to examine.</param>
        /// <param name="_search">The search syntax string.</param>
        /// <param name="_start">The intex of the context hit to start.</param>
        /// <param name="_count">The number of context hits to display.</param>
        /// <param name="_searchhandle">The search handle that stores the initial search results.</param>
        /// <returns>A context hit listing datum.</returns>
        public static ContextHitListingDatum GetContextHitListing(WARepository repo, int _id, string _search,
            int _count, int _start, string _searchhandle)
        {
            int count = _count;
            // Zero or negative paging values fall back to a page of 100 starting at hit 1, so
            // paging is 1-based.
            if (count <= 0)
            {
                count = 100;
            }
            int start = _start;
            if (start <= 0)
            {
                start = 1;
            }

            if (_search == null)
            {
                _search = "";
            }

            // Cache a search if it isn't here.
            SearchCache searchCache = repo.SearchCache;
            string searchHandle = _searchhandle;
            if (string.IsNullOrEmpty(searchHandle))
            {
                Search search = new Search(repo.Session);
                // Doubled quotes keep the user's text inside the quoted search value, so it cannot
                // end the value early.
                string quoted = _search.Replace("\"", "\"\"");
                // The search is limited to the one entry, so the context hits all belong to that
                // entry.
                string constrainedSearch = string.Format("{{LF:id = {1}}} & {{LF:Basic ~=\"{0}\", option=\"DALT\"}}", quoted, _id);
                WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
                search = InitializeSearch(repo, "", constrainedSearch, search, userSettingsObj, false);
                SearchInfo si = new SearchInfo();
                searchHandle = searchCache.BeginSearch(search, true, si);
            }
            Search searchObject = searchCache.GetSearch(searchHandle);

            ContextHitListingDatum listing = new ContextHitListingDatum();

            ContextHitListing resultListing = null;
            try
            {
                // This uses the raw request values, not the normalized ones: the full count is
                // asked for only when paging starts at 1.
                int initialSize = _start == 1 ? _count : 1;
                resultListing = searchObject.GetContextHitListing(_id, initialSize);
            }
            catch (Exception e)
            {
                // Connection loss, an unidentified EIC and repository error 9037 are rethrown; any
                // other failure is returned inside the listing.
                if (e is NoConnectionException)
                {
                    throw ErrorHandler.Standardize(e);
                }
                else if (e is System.InvalidOperationException && e.Message == Resources.StringTable.GetErrorString("EIC_NOT_IDENTIFIED"))
                {
                    throw ErrorHandler.Standardize(e);
                }
                else if (e is ObnevioRepositoryException)
                {
                    ObnevioRepositoryException vwe = e as ObnevioRepositoryException;
                    if (vwe.ErrorCode == 9037)
                    {

                        throw ErrorHandler.Standardize(vwe);
                    }
                }

                // We return the failure in a listing so that other errors on the page doesn't clobber this result.
                listing.searchhandle = searchHandle;
                listing.result = new ContextHitDatum[1];
                // Dont specify as a CSS class because this string is sent to the client and not intercepted and parsed on the server
                listing.result[0] = new ContextHitDatum();
                // The error message is put into the HTML as is, without escaping.
                listing.result[0].context = "<span class=\"ContextErrorText\">" + ErrorHandler.Standardize(e).Message + "</span>";
                return listing;
            }

            // normal return:
            try
            {
                int total = resultListing.RowCount;

                int count0 = count;
                // Example: start 1, count 100 and total 40 give stop 40 and count 40. A start past
                // the total gives a count of zero.
                int stop = start + count0 - 1;
                if (stop > total)
                {
                    stop = total;
                    count0 = Math.Max(0, stop - start + 1);
                }
                listing.start = start;
                listing.count = count0;
                listing.total = total;
                listing.searchhandle = searchHandle;
                listing.result = new ContextHitDatum[count0];
                if (count0 > 0)
                {
                    for (int i = start; i <= stop; i++)
                    {
                        ContextHitDatum datum = new ContextHitDatum();
                        ContextHit hit = null;
                        try
                        {
                            hit = resultListing.GetContextHit(i);
                        }
                        catch (Exception ex)
                        {
                            // A hit that cannot be read becomes an error row, so the result array
                            // keeps one slot per index.
                            listing.result[i - start] = datum;
                            // Dont specify as a CSS class because this string is sent to the client and not intercepted and parsed on the server
                            datum.context = "<span class=\"ContextErrorText\">" + ErrorHandler.Standardize(ex).Message + "</span>";
                            continue;
                        }
                        if (hit.EdocHitCount > 0)
                        {
                            datum.context = string.Format(Resources.StringTable.GetString("EDOC_CONTEXT_HIT_FORMAT"), hit.EdocHitCount);
                        }
                        else
                        {
                            datum.context = getFormattedLine(hit, "ContextHit");
                            datum.highlight = getHighlightString(hit);
                        }
                        datum.pagenum = hit.PageNumber;
                        datum.annotid = hit.AnnotationId;
                        datum.type = (int)hit.HitType;
                        datum.fieldName = hit.FieldName;
                        listing.result[i - start] = datum;

                        // Set the hitdata to display the location of the hit in graphic mode
                        ContextHitLocation hitData = new ContextHitLocation();
                        if (hit.HitType == HitType.AudioHit)
                        {
                            hitData.wordStartTimeInSeconds = hit.HitStartTimeInSeconds;
                            hitData.lineStartTimeInSeconds = hit.ContextStartTimeInSeconds;
                            if (hitData.wordStartTimeInSeconds.HasValue)
                            {
                                TimeSpan ts = TimeSpan.FromSeconds(hitData.wordStartTimeInSeconds.Value);
                                datum.timestamp = ts.ToString("hh\\:mm\\:ss");
                            }
                        }

                        hitData.offsetlineonpage = hit.PageOffset;
                        hitData.offsetwordonline = hit.Highlight1Offset;
                        hitData.wordlength = hit.Highlight1Length;
                        // Location data is sent only for text and audio hits, since only those are
                        // highlighted by position.
                        if (hit.HitType == HitType.TextHit || hit.HitType == HitType.AudioHit)
                        {
                            datum.hitdata = hitData;
                        }
                        else
                        {
                            datum.hitdata = null;
                        }
                    }
                }

                return listing;
            }
            finally
            {
                // The listing is disposed on both normal and exception paths, after all hits have
                // been read.
                if (resultListing != null)
                {
                    resultListing.Dispose();
                }
            }
        }

        /// <summary>
        /// This method returns a formatted, truncated string.
        /// </summary>
        /// <param name="hit">The ContextHit object to get the context from.</param>
        /// <param name="cssClass">The CSS class name to put on the highlighted portion of the context hit.</param>
        /// <returns>A formatted string of the context hit.</returns>
        private static string getFormattedLine(ContextHit hit, string cssClass)
        {
            int offset = (int)hit.Highlight1Offset;
            int length = (int)hit.Highlight1Length;
            int secondOffset = (int)hit.Highlight2Offset;
            int secondLength = (int)hit.Highlight2Length;
            string input = hit.Context;

            bool newIn = false;
            bool newOut = false;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < input.Length; i++)
            {
                // Offsets index into the raw context, so the span is placed before a character is
                // escaped. Example: offset 2 and length 3 on "abcdefg" wraps "cde".
                if (i == offset)
                {
                    newIn = true;
                    sb.Append(string.Format("<span class=\"{0}\">", cssClass));
                }
                else if (i == offset + length)
                {
                    newOut = true;
                    sb.Append(string.Format("</span>"));
                }
                char c = input[i];
                switch (c)
                {
                    case '"':
                        sb.Append("&quot;");
                        break;
                    case '&':
                        sb.Append("&amp;");
                        break;
                    case '<':
                        sb.Append("&lt;");
                        break;
                    case '>':
                        sb.Append("&gt;");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            // A highlight running to the end of the line would otherwise leave its span unclosed.
            if (newIn && !newOut)
            {
                sb.Append(string.Format("</span>"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// This method gets the highlightable string from a context hit.
        /// </summary>
        /// <param name="hit">The context hit to read from.</param>
        /// <returns>Returns the string as it should be highlighted when displayed.</returns>
        private static string getHighlightString(ContextHit hit)
        {
            int offset = (int)hit.Highlight1Offset;
            int length = (int)hit.Highlight1Length;
            // This is raw, unescaped text, and it throws if the offset and length fall outside the
            // context.
            return hit.Context.Substring(offset, length);
        }

        /// <summary>
        /// Only the first three dotted numbers are matched; any suffix after them is ignored.
        /// </summary>
        private static Regex s_versionPattern = new Regex(@"(\d+)\.(\d+)\.(\d+)");
    }
}
