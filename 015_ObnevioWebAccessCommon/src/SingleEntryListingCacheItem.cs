/*
 * Caches single-entry listings by entry id for up to 15 seconds. RetrieveGenericEntryListing
 * reuses the cached listing unless a refresh is forced, nothing is cached, the item is too old, or
 * the cached listing lacks a requested column. In those cases it adds a fixed set of system
 * columns to the settings, builds a new listing and stores it with the current time. TrimCache
 * drops expired items, and RemoveGenericEntryListing drops one item by id.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.StorageCenter.Memory;
using System.Web.Caching;

namespace Obnevio.WebAccess.Common
{
    internal class SingleEntryListingCacheItem
    {
        public SingleEntryListingCacheItem(SingleEntryListing _listing)
        {
            listing = _listing;
            // Local time, matching the DateTime.Now comparisons used for the age checks.
            timestamp = DateTime.Now;
        }
        public DateTime timestamp;
        public SingleEntryListing listing;
    }

    public class SingleEntryListingCache
    {
        // keep files in cache for this many seconds 
        private static int MAXAGEENTRYLISTING_SECONDS = 15;
        /// <summary>
        /// Keyed by entry id alone; the repository and listing settings are not part of the key.
        /// </summary>
        private ConcurrentDictionary<int, SingleEntryListingCacheItem> m_entrylistingcache = new ConcurrentDictionary<int, SingleEntryListingCacheItem>();

        public SingleEntryListing RetrieveGenericEntryListing(WARepository repo, int ID, EntryListingSettings elparams, bool forceRefresh = false)
        {
            bool cacheIsStale = false;
            SingleEntryListingCacheItem cacheItem = null;
            if (forceRefresh)
            {
                cacheIsStale = true;
            }
            else
            {
                // On a miss TryGetValue leaves cacheItem null, which the next check treats as
                // stale.
                m_entrylistingcache.TryGetValue(ID, out cacheItem);
                if (cacheItem == null)
                {
                    cacheIsStale = true;
                }
                else if ((DateTime.Now.Subtract(cacheItem.timestamp).TotalSeconds > MAXAGEENTRYLISTING_SECONDS))
                {
                    // Items older than 15 seconds are rebuilt; for example, one stored 16 seconds
                    // ago is refetched.
                    cacheIsStale = true;
                }
                else
                {
                    // check to see if the cached listing contains the necessary columns. If not, refresh the listing
                    foreach (ColumnSpecifier columnSpec in elparams.Columns)
                    {
                        // A single requested column missing from the cached listing forces a
                        // rebuild, so a caller that asks for extra columns never gets a narrower
                        // listing.
                        if (!cacheItem.listing.IsColumnPresent(columnSpec.ColumnType))
                        {
                            cacheIsStale = true;
                            break;
                        }
                    }
                }
            }
            if (cacheIsStale)
            {
                // Mutates the caller's settings, so the new listing holds the requested columns
                // plus the standard set added here.
                PopulateGenericEntryList(elparams);
                SingleEntryListing elist = new SingleEntryListing(ID, elparams, repo.Session);
                // Replaces any existing item for this id and restarts its 15-second age.
                m_entrylistingcache[ID] = new SingleEntryListingCacheItem(elist);
                return elist;
            }
            // Reached only when cacheItem is non-null, fresh and holds every requested column.
            return cacheItem.listing;
        }

        public bool RemoveGenericEntryListing(int id)
        {
            SingleEntryListingCacheItem removed = null;
            return m_entrylistingcache.TryRemove(id, out removed);
        }

        public static void PopulateGenericEntryList(EntryListingSettings elparams)
        {
            // These are the standard columns added to every rebuilt listing.
            elparams.AddColumn(SystemColumn.Id);
            elparams.AddColumn(SystemColumn.EntryType);
            elparams.AddColumn(SystemColumn.Name);
            elparams.AddColumn(SystemColumn.Path);
            elparams.AddColumn(SystemColumn.TaskStatus);
            elparams.AddColumn(SystemColumn.QueueTime);
            elparams.AddColumn(SystemColumn.ViewerWidth);
            elparams.AddColumn(SystemColumn.ViewerHeight);
            elparams.AddColumn(SystemColumn.IsShortcutTargetFolder);
            elparams.AddColumn(SystemColumn.IsLink);
            elparams.AddColumn(SystemColumn.DateVersioned);
            elparams.AddColumn(SystemColumn.IsRecordFolder);
        }

        /// <summary>
        /// Iterates through each entry in the cache and removes it if it is expired. 
        /// </summary>
        public void TrimCache()
        {
            // Iterates over a snapshot of the keys, so removals during the loop do not disturb it.
            foreach (int id in m_entrylistingcache.Keys.ToArray())
            {
                // Re-reads each item, because another thread may have removed or replaced it since
                // the snapshot.
                if (m_entrylistingcache.TryGetValue(id, out SingleEntryListingCacheItem cacheItem) && cacheItem != null && ((DateTime.Now.Subtract(cacheItem.timestamp).TotalSeconds > MAXAGEENTRYLISTING_SECONDS)))
                {
                    m_entrylistingcache.TryRemove(id, out cacheItem);
                }
            }
        }
    }
}
