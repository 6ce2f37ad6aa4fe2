/*
 * Builds search-result and context-hit listings for a web session on top of the session's
 * SearchCache. GetSearchResultListingEx reuses a cached search handle, or creates or refines an
 * LFSearch configured from the user's repository settings and registers it in the cache, then
 * hands paging to Listings.GetSearchListingEx. GetContextHitListing runs or reuses a search for
 * one entry and turns its context hits into a page of ContextHitDatum rows with HTML-encoded,
 * highlighted lines and localized headers. CancelSearch stops and removes a cached search. The
 * private helpers apply range-checked settings to a search before it begins, since the search is
 * started only after all its options are set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;

using LFSO91Lib;

namespace Obnevio.WebAccess.Common.Searches
{
    public class SearchListings
    {
        /// <summary>
        /// Returns false without touching the cache for an empty handle or a listing id of -1; the
        /// listing id is used only for that check. HasSearch consults only active searches, so a
        /// hibernated handle also yields false.
        /// </summary>
        public static bool CancelSearch(System.Web.SessionState.HttpSessionState session, string _searchhandle, int _listingid)
        {
            if (string.IsNullOrEmpty(_searchhandle)) return(false);
            if (_listingid == -1) return(false);

            SearchCache cache = SearchCache.GetCache(session);
            if (cache.HasSearch(_searchhandle))
            {
                LFSearch search = cache.GetSearch(_searchhandle);
                // Cancels only a search whose status reads as running; cache.Dispose then releases
                // it and drops the handle, so the handle cannot be used again.
                if (search.SearchStatus == Search_Status.LFSO_SEARCH_STATUS_RUNNING)
                    search.Cancel();
                cache.Dispose(_searchhandle);
                return true;
            }
            return false;
        }

        public static SearchListingDatum GetSearchResultListing(
            System.Web.SessionState.HttpSessionState session, string _dbname, string _dateFormat, string _search,
            int _count, int _start, string _searchhandle, int _listingid, List<SortColumn> _sortcolumns, bool waitUntilFinished, List<Column> columns,
            bool searchWithin, bool isSearchRetry)
        {
            // Forwards everything with _raw set to false, passing isSearchRetry as the
            // within-search retry flag.
            return GetSearchResultListingEx(session, _dbname, _dateFormat, _search, _count, _start, _searchhandle, _listingid, _sortcolumns, waitUntilFinished, columns, false, searchWithin, isSearchRetry);
        }

        /// <summary>
        /// Returns a listing for an existing handle, or starts a new or refined search first and
        /// returns the listing of its handle. searchWithin forces a refinement of the cached search
        /// even when the handle is valid.
        /// </summary>
        public static SearchListingDatum GetSearchResultListingEx(
            System.Web.SessionState.HttpSessionState session, string _dbname, string _dateFormat, string _search,
            int _count, int _start, string _searchhandle, int _listingid, List<SortColumn> _sortcolumns, bool waitUntilFinished, List<Column> columns,
            bool _raw, bool searchWithin, bool isSearchWithinRetry)
        {
            Util.WebAccessSession webaccessSession = Util.WebAccessSession.GetSessionObject();

            int count = _count;
            if (count <= 0)
                count = 100;

            int start = _start;
            if (start <= 0)
                start = 1;

            SearchCache cache = SearchCache.GetCache(session);
            string searchhandle = _searchhandle;
            // A handle the cache no longer holds as active is cleared so that a fresh search is
            // started instead of reading a stale one.
            if (searchhandle != null && !cache.HasSearch(searchhandle))
            {
                searchhandle = null;
            }
            // Any reusable handle skips this block entirely and goes straight to the listing call
            // at the end.
            if (String.IsNullOrEmpty(searchhandle) || searchWithin)
            {
                LFSearch search = null;
                LFDatabase db = webaccessSession.ConnectionManager.GetRepositoryByName(_dbname);
                // The per-user settings of this repository supply every option set on the search
                // below.
                UserSettings.UserSettings settings = webaccessSession.ConnectionManager.GetUserSettings(db);

                if (searchWithin)
                {
                    // GetSearch reactivates a hibernated entry if needed, and the status is
                    // refreshed before the search is refined.
                    search = cache.GetSearch(searchhandle);
                    search.UpdateSearchStatus();
                    // A first within-search run builds a refined search from the cached one; a
                    // retry with a handle returns the existing listing instead of starting the
                    // refinement again.
                    if (!isSearchWithinRetry)
                        search = search.RefineSearch();
                    else if (isSearchWithinRetry && !String.IsNullOrEmpty(searchhandle))
                    {
                        return Listings.GetSearchListingEx(session, _dbname, searchhandle, _count, _start, _listingid, _sortcolumns, columns, _raw, searchWithin);
                    }
                }
                else
                    search = db.CreateSearch();

                // "[SEARCH]Option" holds the client fuzzy type as a number and defaults to 2 when
                // the setting is absent. int.TryParse writes 0 on failure, so a non-numeric value
                // such as "abc" yields 0, not 2.
                string opt = settings["[SEARCH]Option"];
                int optVersion = 2;
                if (opt != null)
                    int.TryParse(opt, out optVersion);
                Fuzzy_Type fuzzytype;
                try
                {
                    // If the number has no valid translation and the call throws, percent
                    // fuzziness is used.
                    fuzzytype = FuzzyTypeTranslation.ClientFuzzyTypeToFuzzyType((Client_Fuzzy_Type)optVersion);
                }
                catch (Exception)
                {
                    fuzzytype = Fuzzy_Type.LFSO_FUZZY_PERCENT;
                }
                search.Fuzzy = fuzzytype;

                // "[SEARCH]Error" is read once and applied according to the fuzzy type chosen
                // above.
                string err = settings["[SEARCH]Error"];

                switch (fuzzytype)
                {
                    case Fuzzy_Type.LFSO_FUZZY_LETTER:
                        // Letter fuzziness defaults to 1 letter when the setting is absent; a
                        // present but non-numeric value parses to 0.
                        int errNum = 1;
                        if (err != null)
                            int.TryParse(err, out errNum);
                        search.FuzzyLetterNum = errNum;
                        break;
                    case Fuzzy_Type.LFSO_FUZZY_PERCENT:
                        // Percent fuzziness defaults to 25 when the setting is absent; "abc" would
                        // again give 0 through TryParse.
                        int errPercent = 25;
                        if (err != null)
                            int.TryParse(err, out errPercent);
                        search.FuzzyPercent = errPercent;
                        break;
                    // No fuzziness leaves both the letter count and the percent at the search's
                    // own values.
                    case Fuzzy_Type.LFSO_FUZZY_NONE:
                        break;
                }

                // Only a non-empty date format overrides the search default.
                if (!String.IsNullOrEmpty(_dateFormat)) search.DateFormat = _dateFormat;

                // The context hit length is applied only within 80 to 2048 inclusive; "50" or
                // "4096" leaves the search default unchanged.
                int hitlength = -1;
                string s_contexthitlength = settings["[SEARCH]ContextHitLength"];
                if (int.TryParse(s_contexthitlength, out hitlength))
                {
                    if (hitlength >= 80 && hitlength <= 2048)
                    {
                        search.ContextHitLength = hitlength;
                    }
                }
                SetContextHitLength(search, settings);
                SetTextSearchLimit(search, settings);

                // Shortcuts are included only when the setting is exactly "Yes"; "yes" or "True"
                // turn them off.
                search.IncludeShortcut = settings["[SEARCH]IncludeShortcuts"] == "Yes";
                // The query text is set after the options, and the search is begun only by the
                // cache call below.
                search.Command = _search;

                // A custom collation rule is applied only when the user has turned off the default
                // collation.
                if (!settings.Search_UseDefaultCollation)
                {
                    search.ComparisonCollation = settings.Search_CollationRule;
                }
                search.EnableStemming = settings.Search_EnableStemming;

                // A refinement replaces the cache entry under the same handle and keeps its
                // SearchInfo, so the caller's handle stays valid. A new search gets a fresh GUID
                // handle. Both begin the search, blocking until it finishes when waitUntilFinished
                // is true.
                if (searchWithin)
                    cache.RefineSearch(searchhandle, search, waitUntilFinished);
                else
                    searchhandle = cache.BeginSearch(search, waitUntilFinished, new SearchInfo());
            }

            // The raw _count and _start are passed on, so paging defaults are left to
            // Listings.GetSearchListingEx.
            return Listings.GetSearchListingEx(session, _dbname, searchhandle, _count, _start, _listingid, _sortcolumns, columns, _raw, searchWithin);
        }

        /// <summary>
        /// Sets the full-text result limit only when "[SETTINGS]LimitSearchResults" starts, in any
        /// case, with Y, T or 1 (for example "yes", "True", "1"), and "[SEARCH]FullTextSearchLimit"
        /// parses to a positive integer. Otherwise the search keeps its default limit.
        /// </summary>
        private static void SetTextSearchLimit(LFSearch search, UserSettings.UserSettings settings)
        {
            int textsearchLimit = -1;
            string substr = settings["[SETTINGS]LimitSearchResults"];
            if (!String.IsNullOrEmpty(substr))
            {
                substr = substr.ToUpper();
                if (substr.StartsWith("Y") || substr.StartsWith("T") || substr.StartsWith("1"))
                {
                    string s_textsearchlimit = settings["[SEARCH]FullTextSearchLimit"];
                    if (!string.IsNullOrEmpty(s_textsearchlimit))
                    {
                        if (int.TryParse(s_textsearchlimit, out textsearchLimit) && textsearchLimit > 0)
                        {
                            search.FullTextSearchLimit = textsearchLimit;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without a handle, builds a search matching entry _id and the text _search, runs it to
        /// completion and caches it. With a handle, it uses the cached search, and an unknown
        /// handle makes GetSearch throw ArgumentException. It then pages the entry's context hits,
        /// returning the handle in every result so the caller can reuse it.
        /// </summary>
        public static ContextHitListingDatum GetContextHitListing(System.Web.SessionState.HttpSessionState session,
            string _dbname, int _id, string _search,
            int _count, int _start, string _searchhandle)
        {
            // The repository is needed only when a new search has to be created below.
            LFSO91Lib.LFDatabase db = ConnectionManager.GetConnectionManager(session).GetRepositoryByName(_dbname);
            // Unlike the result listing, these defaults are used for paging here: a non-positive
            // count becomes 100 and a non-positive start becomes 1.
            int count = _count;
            if (count <= 0)
                count = 100;

            int start = _start;
            if (start <= 0)
                start = 1;

            SearchCache cache = SearchCache.GetCache(session);
            string searchhandle = _searchhandle;
            if (String.IsNullOrEmpty(searchhandle))
            {
                //no handle was returned
                LFSearch s = db.CreateSearch();

                //get partial match Listing
                WebAccessSession WebaccessSession = WebAccessSession.GetSessionObject();
                UserSettings.UserSettings settings = WebaccessSession.ConnectionManager.GetUserSettings(db);

                // prop is empty when StringUtil.IsNoFalseOrZero accepts the setting value, and
                // "LT" otherwise; it is appended to the option string of the query.
                string prop = StringUtil.IsNoFalseOrZero(settings["[SETTINGS]SearchPartialMatches"]) ? "" : "LT";
                // Doubled braces are literal braces in String.Format. With _id 42, _search
                // "invoice" and prop "LT", the command becomes {LF:id = 42} & {LF:Basic ~=
                // "invoice", option="DALT"}.
                string cmd = "{{LF:id = {0}}} & {{LF:Basic ~= \"{1}\", option=\"DA{2}\"}}";
                s.Command = String.Format(cmd, _id, _search, prop);

                SetContextHitLength(s, settings);
                SetTextSearchLimit(s, settings);
                // Passing true waits for the search to finish, so the context hits for the entry
                // exist when they are read below.
                searchhandle = cache.BeginSearch(s, true, new SearchInfo());
            }

            // A hibernated search is recreated here from its stored settings and rerun before its
            // hits are read.
            LFSearch search = cache.GetSearch(searchhandle);

            ContextHitListingDatum ret = new ContextHitListingDatum();

            LFSO91Lib.ILFContextHitListing contextHitListing = null;
            try
            {
                contextHitListing = search.GetContextHitListing(_id, 0);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // The COM error code is mapped to an LF error number to pick between rethrowing
                // and returning an error row.
                int exception = ErrorHandler.ConvertToLfError(ex.ErrorCode);
                switch (exception)
                {
                    // These error codes are rethrown as standardized errors; any other COM error
                    // becomes a single HTML-encoded error row.
                    case (int)LfErrorEnum.EIC_NO_CONNECTION_INFO:
                    case (int)LfErrorEnum.EIC_NOT_IDENTIFIED:
                    case (int)LfErrorEnum.EIC_INVALID_CONNECTION:
                    case (int)LfErrorEnum.LFCR_E_INVALID_SESSION:
                        {
                            throw ErrorHandler.Standardize(ex);
                        }
                    default:
                        // The error row keeps the handle, while start, count and total stay 0, so
                        // the client sees one message instead of a page.
                        ret.searchhandle = searchhandle;
                        ret.result = new ContextHitDatum[1];
                        ret.result[0] = new ContextHitDatum();
                        ret.result[0].context = "<span class=\"ContextErrorText\">" + System.Web.HttpUtility.HtmlEncode(ErrorHandler.Standardize(ex).Message) + "</span>";
                        return ret;
                }
            }
            catch (System.Exception ex)
            {
                // Any non-COM failure produces the same single HTML-encoded error row.
                ret.searchhandle = searchhandle;
                ret.result = new ContextHitDatum[1];
                ret.result[0] = new ContextHitDatum();
                ret.result[0].context = "<span class=\"ContextErrorText\">" + System.Web.HttpUtility.HtmlEncode(ErrorHandler.Standardize(ex).Message) + "</span>";
                return ret;
            }

            // RowCount is the total number of hits for this entry; the page below is cut from it.
            int totalCount = contextHitListing.RowCount;
            int actualCount = count;

            // With start 1, count 100 and 30 hits, end is clipped to 30 and 30 rows are returned;
            // a start past the total makes actualCount zero.
            int end = start + actualCount - 1;
            if (end > totalCount)
            {
                end = totalCount;
                actualCount = end - start + 1;
                if (actualCount < 0)
                    actualCount = 0;
            }

            ret.start = start;
            ret.count = actualCount;
            ret.total = totalCount;
            ret.searchhandle = searchhandle;
            // The array is sized to the clipped page, so a page past the end returns an empty
            // array rather than null.
            ret.result = new ContextHitDatum[actualCount];

            if (actualCount > 0)
            {
                // Requests exactly the range the loop reads, from start up to start + actualCount
                // - 1.
                contextHitListing.PreloadData(start, actualCount);

                // Hit indices are 1-based and the result is 0-based: with start 11, hit 11 is
                // stored in result[0].
                for (int index = start; index <= end; index++)
                {
                    ContextHitDatum contextHitDatum = new ContextHitDatum();
                    LFSO91Lib.ILFContextHit contextHit = null;
                    try
                    {
                        contextHit = contextHitListing.get_ContextHit(index);
                    }
                    catch (System.Exception ex)
                    {
                        // A hit that fails to load becomes an error row with an empty header; its
                        // type, annotid and pagenum stay 0 and hitdata stays null, and the loop
                        // moves on to the next index.
                        ret.result[index - start] = contextHitDatum;
                        contextHitDatum.context = "<span class=\"ContextErrorText\">" + System.Web.HttpUtility.HtmlEncode(ErrorHandler.Standardize(ex).Message) + "</span>";
                        contextHitDatum.contextHeader = "";
                        continue;
                    }
                    // The hit type picks the header text and whether a page number is kept. Only
                    // annotation comments, text, sticky notes, callouts, text boxes and
                    // unrecognized types keep PageNumber; all others get 0.
                    switch (contextHit.HitType)
                    {
                        case Hit_Type.LFSO_HIT_TYPE_EDOC:
                            // Electronic-file hits show a formatted hit count instead of a
                            // highlighted line.
                            contextHitDatum.context = string.Format(Resources.StringTable.GetString("EDOC_CONTEXT_HIT_FORMAT"), contextHit.EdocHitCount);
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("ELECTRONIC_FILE");
                            contextHitDatum.pagenum = 0;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_PROP_NAME:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = contextHit.PropHitName;
                            contextHitDatum.pagenum = 0;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_FIELD:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("FIELD") + " " + contextHit.PropHitName;
                            contextHitDatum.pagenum = 0;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_NOTE:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("ANNOTATION_COMMENT") + " " + contextHit.PropHitName;
                            contextHitDatum.pagenum = contextHit.PageNumber;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_COMMENT_SIGNATURE:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("SIGNATURE_SUBJECT");
                            contextHitDatum.pagenum = 0;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_COMMENT_VERSION:
                            
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("SIGNATURE_COMMENT");
                            contextHitDatum.pagenum = 0;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_COMMENT_TAG:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("TAG_COMMENT");
                            contextHitDatum.pagenum = 0;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_EAUTHENTICODE:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("VERSION_COMMENT");
                            contextHitDatum.pagenum = 0;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_EAUTHENTICODE_GROUP:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("VERSION_GROUP");
                            contextHitDatum.pagenum = 0;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_TEXT:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            // CONTEXT_HEADER_FORMATTER receives the kind label, the page label and
                            // the page number as arguments {0}, {1} and {2}.
                            contextHitDatum.contextHeader = string.Format(Resources.StringTable.GetString("CONTEXT_HEADER_FORMATTER"), Resources.StringTable.GetString("TEXT"), Resources.StringTable.GetString("PAGE"), contextHit.PageNumber);
                            contextHitDatum.pagenum = contextHit.PageNumber;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_NOTE_STICKY:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = string.Format(Resources.StringTable.GetString("CONTEXT_HEADER_FORMATTER"), Resources.StringTable.GetString("STICKY_NOTE"), Resources.StringTable.GetString("PAGE"), contextHit.PageNumber);
                            contextHitDatum.pagenum = contextHit.PageNumber;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_NOTE_CALLOUT:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = string.Format(Resources.StringTable.GetString("CONTEXT_HEADER_FORMATTER"), Resources.StringTable.GetString("CALLOUT"), Resources.StringTable.GetString("PAGE"), contextHit.PageNumber);
                            contextHitDatum.pagenum = contextHit.PageNumber;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_NOTE_TEXT:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = string.Format(Resources.StringTable.GetString("CONTEXT_HEADER_FORMATTER"), Resources.StringTable.GetString("TEXTBOX"), Resources.StringTable.GetString("PAGE"), contextHit.PageNumber);
                            contextHitDatum.pagenum = contextHit.PageNumber;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_ENTRYNAME:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("NAME");
                            contextHitDatum.pagenum = 0;
                            break;
                        case Hit_Type.LFSO_HIT_TYPE_EXTENSION:
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = Resources.StringTable.GetString("EXTENSION");
                            contextHitDatum.pagenum = 0;
                            break;
                        default:
                            // Unrecognized hit types still get a highlighted line and keep their
                            // page number, but have an empty header.
                            contextHitDatum.context = GetFormattedLine(contextHit, "ContextHit");
                            contextHitDatum.contextHeader = "";
                            contextHitDatum.pagenum = contextHit.PageNumber;
                            break;
                    }

                    contextHitDatum.annotid = contextHit.AnnotationID;
                    // The hit type is stored as the numeric value of the enum.
                    contextHitDatum.type = (int)contextHit.HitType;

                    ret.result[index - start] = contextHitDatum;

                    // The location uses only the first highlight and is built for every hit that
                    // loads.
                    ContextHitLocation location = new ContextHitLocation();
                    location.offsetlineonpage = contextHit.OffsetOfOutputLineWithinPage;
                    location.offsetwordonline = contextHit.OffsetOfFirstHighlightWithinLine;
                    location.wordlength = contextHit.LengthOfFirstHighlight;

                    // Only plain text hits carry a location; every other type sends hitdata as
                    // null.
                    if (contextHit.HitType == Hit_Type.LFSO_HIT_TYPE_TEXT)
                    {
                        contextHitDatum.hitdata = location;
                    }
                    else
                    {
                        contextHitDatum.hitdata = null;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Applies the context hit length only when the setting parses and lies within 80 to 2048
        /// inclusive. A missing setting fails TryParse and leaves the default, as does "4096".
        /// </summary>
        private static void SetContextHitLength(LFSearch search, UserSettings.UserSettings settings)
        {
            //set context hit length
            int hitlength = -1;
            String s_contexthitlength = settings["[SEARCH]ContextHitLength"];
            if (int.TryParse(s_contexthitlength, out hitlength))
            {
                if (hitlength >= 80 && hitlength <= 2048)
                {
                    search.ContextHitLength = hitlength;
                }
            }
        }

        /// <summary>
        /// Splits Outputline into the text before, inside and after the first highlight,
        /// HTML-encodes each piece and wraps the middle in a span with the attribute-encoded class.
        /// For "total invoice due" with offset 6 and length 7, this gives "total " + &lt;span
        /// class="ContextHit"&gt;invoice&lt;/span&gt; + " due". Both offsets must lie within the
        /// line, or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetFormattedLine(LFSO91Lib.ILFContextHit hit, string cssClass)
        {
            int startIndex = hit.OffsetOfFirstHighlightWithinLine;
            int length = hit.LengthOfFirstHighlight;
            int nextStart = startIndex + length;

            int secondStart = hit.OffsetOfSecondHighlightWithinLine;
            int secondLength = hit.LengthOfSecondHighlight;

            string line = hit.Outputline;
            string output = String.Format("{0}<span class=\"{3}\">{1}</span>{2}",
                System.Web.HttpUtility.HtmlEncode(line.Substring(0, startIndex)),
                System.Web.HttpUtility.HtmlEncode(line.Substring(startIndex, length)),
                System.Web.HttpUtility.HtmlEncode(line.Substring(nextStart)),
                System.Web.HttpUtility.HtmlAttributeEncode(cssClass));
            return output;
        }
    }
}
