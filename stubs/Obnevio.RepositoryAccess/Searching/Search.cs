// Stand-in for the repository client SDK: a search over entry names, field values and page text, kept in the store so other processes can read its results.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Search : IDisposable
    {
        readonly Session m_session;

        public Search(ISession session)
        {
            m_session = Entries.Of(session);
            Id = Guid.NewGuid();
            WillIncludeShortcuts = true;
        }

        public Search(ISession session, string command) : this(session)
        {
            Command = command;
        }

        public Guid Id { get; private set; }

        public Session Session { get { return m_session; } }

        /// <summary>The search command; see the store's README for the syntax.</summary>
        public string Command { get; set; }

        public bool WillIncludeShortcuts { get; set; }

        public bool IsStemmingEnabled { get; set; }

        public bool IsSearchInRecycleBin { get; set; }

        /// <summary>Runs the search and keeps its results in the store.</summary>
        public void Run()
        {
            string command = Command;
            bool shortcuts = WillIncludeShortcuts;
            string within = m_refines;
            int limit = FullTextSearchResultLimit;
            m_session.Store.Write(data =>
            {
                HashSet<string> sids = m_session.GetSids(data);
                HashSet<int> earlier = within == null ? null : new HashSet<int>(data.Searches[within].Results);
                var candidates = data.Entries.Values.Where(e => e.Id != RepositoryStore.RootFolderId && (shortcuts || e.Type != EntryType.Shortcut)
                    && (earlier == null || earlier.Contains(e.Id))
                    && ((EntryRights)Security.EffectiveRights(data, e, sids) & EntryRights.Browse) != 0);
                Dictionary<int, int> hits = SearchQuery.Run(command, data, m_session.Store, candidates);
                if (limit > 0 && hits.Count > limit)
                    hits = hits.OrderByDescending(h => h.Value).Take(limit).ToDictionary(h => h.Key, h => h.Value);
                data.Searches[Id.ToString()] = new SearchRecord { Id = Id.ToString(), Query = command, SessionToken = m_session.Token, Created = DateTime.UtcNow, Results = hits.Keys.ToList(), HitCounts = hits };
            });
            m_session.Store.Audit(m_session.UserName, "Search", 0, command);
        }

        /// <summary>A search run earlier, by this or another process of the same session.</summary>
        public static Search Get(Guid id, ISession session)
        {
            Session s = Entries.Of(session);
            SearchRecord record = s.Store.Read(data =>
            {
                s.GetAccount(data);
                SearchRecord r;
                if (!data.Searches.TryGetValue(id.ToString(), out r))
                    throw new ObjectNotFoundException("Search " + id + " not found.");
                return r;
            });
            return new Search(s, record.Query) { Id = id };
        }

        public int GetResultCount()
        {
            return m_session.Store.Read(data => Record(data).Results.Count);
        }

        SearchRecord Record(StoreData data)
        {
            SearchRecord r;
            if (!data.Searches.TryGetValue(Id.ToString(), out r))
                throw new InvalidOperationException("The search has not been run.");
            return r;
        }

        /// <summary>Lists the results the session may still browse.</summary>
        public SearchResultListing GetResultListing(SearchListingSettings settings)
        {
            return m_session.Store.Read(data =>
            {
                SearchRecord r = Record(data);
                HashSet<string> sids = m_session.GetSids(data);
                var rows = r.Results.Where(data.Entries.ContainsKey).Select(id => data.Entries[id])
                    .Where(e => ((EntryRights)Security.EffectiveRights(data, e, sids) & EntryRights.Browse) != 0).ToList();
                if (settings.SortColumn == null)
                {
                    settings.SortColumn = new ColumnSpecifier(SystemColumn.RelevanceRanking);
                    if (settings.SortDirection == SortDirection.Ascending)
                        settings.SortDirection = SortDirection.Descending;
                }
                return new SearchResultListing(m_session, settings, data, rows, r.HitCounts);
            });
        }

        public void Dispose()
        {
        }
    }
}
