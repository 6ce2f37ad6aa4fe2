/*
 * Runs directory searches either through the license manager database's queryDirectory service or
 * through System.DirectoryServices. FindOne and FindAll pick the route by the runtime type of
 * SearchRoot. Container, trustee, device and path-only roots build a DirectorySearchParameters
 * request that QueryDirectory posts to the root's database, and the reply is wrapped as
 * LFSearchResult or LFSearchResultCollection. A null root or any other root type has its settings
 * copied into a DirectorySearcher by SetDirectorySearcherParameters. Scope rules differ by root:
 * containers refuse Base, trustees and devices require it for FindOne, and FindAll refuses
 * trustees and devices outright.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Net;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFDirectorySearcher
    {
        /// <summary>
        /// Every other constructor chains here first. A searcher therefore starts with external
        /// referral chasing and subtree scope, and later assignments override only what they set.
        /// </summary>
        public LFDirectorySearcher()
        {
            ReferralChasing = System.DirectoryServices.ReferralChasingOption.External;
            SearchScope = System.DirectoryServices.SearchScope.Subtree;
        }

        public LFDirectorySearcher(LFDirectoryEntry searchRoot) : this()
        {
            SearchRoot = searchRoot;
        }

        public LFDirectorySearcher(String filter) : this()
        {
            Filter = filter;
        }

        public LFDirectorySearcher(LFDirectoryEntry searchRoot, String filter) : this()
        {
            SearchRoot = searchRoot;
            Filter = filter;
        }

        public LFDirectorySearcher(String filter, String[] propertiesToLoad) : this()
        {
            Filter = filter;
            // Copies the array into a new list, so later changes to the caller's array do not
            // reach the search. A null array throws ArgumentNullException from the List
            // constructor.
            PropertiesToLoad = new List<String>(propertiesToLoad);
        }

        public LFDirectorySearcher(LFDirectoryEntry searchRoot, String filter, String[] propertiesToLoad) : this()
        {
            SearchRoot = searchRoot;
            Filter = filter;
            PropertiesToLoad = new List<String>(propertiesToLoad);
        }

        public LFDirectorySearcher(String filter, String[] propertiesToLoad, System.DirectoryServices.SearchScope scope) : this()
        {
            Filter = filter;
            PropertiesToLoad = new List<String>(propertiesToLoad);
            SearchScope = scope;
        }

        public LFDirectorySearcher(LFDirectoryEntry searchRoot, String filter, String[] propertiesToLoad, System.DirectoryServices.SearchScope scope) : this()
        {
            SearchRoot = searchRoot;
            Filter = filter;
            PropertiesToLoad = new List<String>(propertiesToLoad);
            SearchScope = scope;
        }

        /// <summary>
        /// Filter, SearchScope, PropertiesToLoad and SearchRoot feed both routes.
        /// AttributeScopeQuery, PageSize, ReferralChasing, the two time limits and Sort are read
        /// only by SetDirectorySearcherParameters, so they have no effect on service searches.
        /// </summary>
        public String AttributeScopeQuery { get; set; }
        public String Filter { get; set; }
        public int PageSize { get; set; }
        public List<String> PropertiesToLoad { get; set; }
        public System.DirectoryServices.ReferralChasingOption ReferralChasing { get; set; }
        public LFDirectoryEntry SearchRoot { get; set; }
        public System.DirectoryServices.SearchScope SearchScope { get; set; }
        public TimeSpan ServerPageTimeLimit { get; set; }
        public TimeSpan ServerTimeLimit { get; set; }
        public int SizeLimit { get; set; }
        public System.DirectoryServices.SortOption Sort { get; set; }

        /// <summary>
        /// Returns the first match or null. Each service branch asks for SearchType.FindOne but
        /// still takes only results[0] if more come back. A null or empty reply gives null rather
        /// than an exception.
        /// </summary>
        public LFSearchResult FindOne()
        {
            if (SearchRoot != null)
            {
                if (SearchRoot is LFContainerDirectoryEntryWrapper)
                {
                    // Container roots accept only OneLevel or Subtree. Base throws
                    // InvalidOperationException before any request is sent.
                    if (SearchScope == System.DirectoryServices.SearchScope.Base)
                    {
                        throw new InvalidOperationException();
                    }

                    // The root is named to the service by ID and object type, not by path. The
                    // scope is sent as the library enum's integer, so Subtree goes over the wire
                    // as 2.
                    Container container = (Container)SearchRoot.Object;

                    DirectorySearchParameters args = new DirectorySearchParameters
                    {
                        PropertiesToLoad = PropertiesToLoad == null ? null : PropertiesToLoad.ToArray(),
                        RootObjectID = container.ID,
                        RootObjectType = (int)DirectoryServicesType.Container,
                        SearchFilter = Filter,
                        SearchScope = (int)SearchScope,
                        SearchType = (int)SearchType.FindOne
                    };

                    DirectorySearchResult[] results = QueryDirectory(args, container.Database);

                    if (results == null || results.Length == 0)
                    {
                        return null;
                    }
                    
                    return LFSearchResult.Create(results[0]);
                }
                else if (SearchRoot is LFTrusteeDirectoryEntryWrapper)
                {
                    // Trustee entries have no children (their Children is null), so only a Base
                    // search of the trustee itself is accepted. Any other scope throws before a
                    // request is made.
                    if (SearchScope != System.DirectoryServices.SearchScope.Base)
                    {
                        throw new InvalidOperationException();
                    }
                    
                    // SearchRoot.Object on a trustee wrapper is the User or Group it wraps. Both
                    // are used through ITrustee for the ID and database.
                    ITrustee trustee = (ITrustee)SearchRoot.Object;

                    DirectorySearchParameters args = new DirectorySearchParameters
                    {
                        PropertiesToLoad = PropertiesToLoad == null ? null : PropertiesToLoad.ToArray(),
                        RootObjectID = trustee.ID,
                        RootObjectType = (int)DirectoryServicesType.Trustee,
                        SearchFilter = Filter,
                        SearchScope = (int)SearchScope,
                        SearchType = (int)SearchType.FindOne
                    };

                    DirectorySearchResult[] results = QueryDirectory(args, trustee.Database);

                    if (results == null || results.Length == 0)
                    {
                        return null;
                    }

                    return LFSearchResult.Create(results[0]);
                }
                else if (SearchRoot is LFDeviceDirectoryEntryWrapper)
                {
                    // Device entries also have no children, so the same Base-only rule applies as
                    // for trustees.
                    if (SearchScope != System.DirectoryServices.SearchScope.Base)
                    {
                        throw new InvalidOperationException();
                    }

                    Device device = (Device)SearchRoot.Object;

                    DirectorySearchParameters args = new DirectorySearchParameters
                    {
                        PropertiesToLoad = PropertiesToLoad == null ? null : PropertiesToLoad.ToArray(),
                        RootObjectID = device.ID,
                        RootObjectType = (int)DirectoryServicesType.Device,
                        SearchFilter = Filter,
                        SearchScope = (int)SearchScope,
                        SearchType = (int)SearchType.FindOne
                    };

                    DirectorySearchResult[] results = QueryDirectory(args, device.Database);

                    if (results == null || results.Length == 0)
                    {
                        return null;
                    }

                    return LFSearchResult.Create(results[0]);
                }
                else if (SearchRoot is LFUnknownDirectoryEntryWrapper)
                {
                    // A path-only root carries no ID, so the request names it by RootObjectPath
                    // and leaves RootObjectID and RootObjectType unset. No scope check is made on
                    // this branch, and the root is not resolved first.
                    Database database = ((LFUnknownDirectoryEntryWrapper)SearchRoot).Database;

                    DirectorySearchParameters args = new DirectorySearchParameters
                    {
                        PropertiesToLoad = PropertiesToLoad == null ? null : PropertiesToLoad.ToArray(),
                        RootObjectPath = SearchRoot.Path,
                        SearchFilter = Filter,
                        SearchScope = (int)SearchScope,
                        SearchType = (int)SearchType.FindOne
                    };

                    DirectorySearchResult[] results = QueryDirectory(args, database);

                    if (results == null || results.Length == 0)
                    {
                        return null;
                    }

                    return LFSearchResult.Create(results[0]);
                }
            }

            // Reached when SearchRoot is null or is none of the four wrapper types above. A
            // non-null root here must wrap a System.DirectoryServices DirectoryEntry, because
            // SetDirectorySearcherParameters casts SearchRoot.Object to one. The searcher is
            // disposed when the block ends.
            using (DirectorySearcher ds = new DirectorySearcher())
            {
                SetDirectorySearcherParameters(ds);

                SearchResult sr = ds.FindOne();

                // When DirectorySearcher finds nothing it returns null, and LFSearchResult.Create
                // passes that null back to the caller.
                return LFSearchResult.Create(sr);
            }
        }

        /// <summary>
        /// Unlike FindOne, an empty or missing service reply yields an empty collection, so callers
        /// can enumerate the result without a null check. Only container and path-only roots are
        /// searched through the service. Trustee and device roots always throw
        /// InvalidOperationException here, whatever the scope.
        /// </summary>
        public LFSearchResultCollection FindAll()
        {
            if (SearchRoot != null)
            {
                if (SearchRoot is LFContainerDirectoryEntryWrapper)
                {
                    if (SearchScope == System.DirectoryServices.SearchScope.Base)
                    {
                        throw new InvalidOperationException();
                    }

                    Container container = (Container)SearchRoot.Object;

                    DirectorySearchParameters args = new DirectorySearchParameters
                    {
                        PropertiesToLoad = PropertiesToLoad == null ? null : PropertiesToLoad.ToArray(),
                        RootObjectID = container.ID,
                        RootObjectType = (int)DirectoryServicesType.Container,
                        SearchFilter = Filter,
                        SearchScope = (int)SearchScope,
                        SearchType = (int)SearchType.FindAll
                    };

                    DirectorySearchResult[] results = QueryDirectory(args, container.Database);

                    if (results == null || results.Length == 0)
                    {
                        // Hands PropertiesToLoad to the collection along with the results; it is
                        // null when no properties were requested.
                        return LFSearchResultCollection.Create(new DirectorySearchResult[0], PropertiesToLoad);
                    }

                    return LFSearchResultCollection.Create(results, PropertiesToLoad);
                }
                else if (SearchRoot is LFUnknownDirectoryEntryWrapper)
                {
                    Database database = ((LFUnknownDirectoryEntryWrapper)SearchRoot).Database;

                    DirectorySearchParameters args = new DirectorySearchParameters
                    {
                        PropertiesToLoad = PropertiesToLoad == null ? null : PropertiesToLoad.ToArray(),
                        RootObjectPath = SearchRoot.Path,
                        SearchFilter = Filter,
                        SearchScope = (int)SearchScope,
                        SearchType = (int)SearchType.FindAll
                    };

                    DirectorySearchResult[] results = QueryDirectory(args, database);

                    if (results == null || results.Length == 0)
                    {
                        return LFSearchResultCollection.Create(new DirectorySearchResult[0], PropertiesToLoad);
                    }

                    return LFSearchResultCollection.Create(results, PropertiesToLoad);
                }
                else if (SearchRoot is LFTrusteeDirectoryEntryWrapper || SearchRoot is LFDeviceDirectoryEntryWrapper)
                {
                    throw new InvalidOperationException();
                }
            }

            using (DirectorySearcher ds = new DirectorySearcher())
            {
                SetDirectorySearcherParameters(ds);

                SearchResultCollection src = ds.FindAll();

                return LFSearchResultCollection.Create(src);
            }
        }

        /// <summary>
        /// Shared by both Find methods and by LFUnknownDirectoryEntryWrapper, which uses it to
        /// resolve paths. Builds the queryDirectory URI from the given database, sends searchParams
        /// in an HTTP POST, and deserializes the response stream into an array of results. Every
        /// caller in this code treats a null array the same as an empty one.
        /// </summary>
        public static DirectorySearchResult[] QueryDirectory(DirectorySearchParameters searchParams, Database database)
        {
            UriBuilder uri = database.GetUriBuilder("/lflicmgr/licensemanager/queryDirectory", null, true);

            HttpWebResponse response = WebUtils.SendRequest(WebRequestMethods.Http.Post, uri.Uri, searchParams, null);

            return WebUtils.DeserializeFromStream<DirectorySearchResult[]>(response.GetResponseStream());
        }
        
        /// <summary>
        /// Copies only settings that were given: empty strings and a page size of zero or less
        /// leave the DirectorySearcher defaults in place. Referral chasing and scope are always
        /// copied; sort only when set.
        /// </summary>
        private void SetDirectorySearcherParameters(DirectorySearcher s)
        {
            if (!String.IsNullOrEmpty(AttributeScopeQuery))
            {
                s.AttributeScopeQuery = AttributeScopeQuery;
            }

            if (!String.IsNullOrEmpty(Filter))
            {
                s.Filter = Filter;
            }

            if (PageSize > 0)
            {
                s.PageSize = PageSize;
            }

            if (PropertiesToLoad != null)
            {
                // Appends to the searcher's existing PropertiesToLoad collection rather than
                // replacing it.
                s.PropertiesToLoad.AddRange(PropertiesToLoad.ToArray());
            }

            if (SearchRoot != null)
            {
                // The wrapper's Object must be a DirectoryEntry here; any other object makes the
                // cast throw InvalidCastException.
                s.SearchRoot = (System.DirectoryServices.DirectoryEntry)SearchRoot.Object;
            }

            if (ServerPageTimeLimit != null)
            {
                s.ServerPageTimeLimit = ServerPageTimeLimit;
            }
            
            if (ServerTimeLimit != null)
            {
                s.ServerTimeLimit = ServerTimeLimit;
            }
            
            s.ReferralChasing = ReferralChasing;
            s.SearchScope = SearchScope;
            if (Sort != null)
            {
                s.Sort = Sort;
            }
        }
    }
}
