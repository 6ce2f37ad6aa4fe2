using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Handler class for managing doc locks, located in the management service.
    /// </summary>
    internal class DocInUseHandler : IDocInUse
    {
        /// <summary>
        /// Gets the repository the docs lock is checked out from.
        /// </summary>
        public WARepository m_repo { get; private set; }

        /// <summary>
        /// Initializes a new instance of DocInUseHandler.
        /// </summary>
        /// <param name="repo">Repository the doc is checked out from.</param>
        public DocInUseHandler(WARepository repo)
        {
            // Every call made by this handler runs against this repository's session, so the
            // handler sees only what that session is allowed to see.
            m_repo = repo;
        }

        /// <summary>
        /// Returns an array of type LockedDoc containing all doc locks for the current session's user.
        /// </summary>
        /// <returns>An array of all doc locks</returns>
        public LockedDoc[] GetLockedDocListing()
        {
            try
            {
                List<LockedDoc> lockArray = new List<LockedDoc>();
                ISessionLocale m_repoSessionLocale = m_repo.SessionAdapter.GetSessionLocale();
                EntryLockListingSettings settings = GetDocsInUseListingSettings();
                // Rows are read and mapped inside the using block, so the listing is disposed even
                // if one of the mapping steps throws.
                using (EntryLockListing listing = EntryLockListing.GetListing(0, settings, m_repo.Session))
                {
                    // Rows are addressed from 1 to RowCount inclusive, so the loop starts at 1 and
                    // its bound uses <=.
                    for (int i = 1; i <= listing.RowCount; i++)
                    {
                        EntryLockListingRow row = listing.GetRow(i);
                        // A row that fails to map is logged and skipped, so one bad entry does not
                        // empty the whole listing.
                        try
                        {
                            LockedDoc lock_ = new LockedDoc();
                            lock_.LockType = row.LockLifeTime;
                            lock_.ID = row.EntryId;
                            lock_.Name = row.EntryName;
                            lock_.Path = row.Path;
                            lock_.Owner = AccountNameCache.Lookup(row.Sid, m_repo);
                            lock_.LockedTime = row.CreationTime;
                            // The timestamp is formatted with the session locale's short date and
                            // short time patterns, so the text follows the user's locale and not
                            // the server's.
                            lock_.LockedTimeString = m_repoSessionLocale.FormatCustom(row.CreationTime, m_repoSessionLocale.ShortDatePattern + " " + m_repoSessionLocale.ShortTimePattern);
                            lock_.Extension = row.Extension;
                            lock_.EntryType = row.EntryType.ToString();
                            // A folder needs a separate entry lookup, because only the folder info
                            // tells whether it is a record folder.
                            if (row.EntryType == EntryType.Folder)
                            {
                                FolderInfo folderInfo = (FolderInfo)Entry.GetEntryInfo(row.EntryId, m_repo.Session);
                                if (folderInfo.IsRecordFolder)
                                {
                                    lock_.EntryType = "Record Folder";
                                }
                            }
                            lock_.Comment = row.Comment;
                            lockArray.Add(lock_);
                        }
                        catch (Exception e)
                        {
                            Logger.LogImportantException(e);
                            // Continue on with the for loop
                        }
                    }
                    return lockArray.ToArray();
                }
            }
            catch (Exception e)
            {
                // Any failure outside the per-row handling reaches the caller in the standardized
                // error form.
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Gets the listing settings used for getting an entry lock listing.
        /// Sorts by name ascending.
        /// </summary>
        /// <returns>Default listing settings used for viewing locked documents</returns>
        private EntryLockListingSettings GetDocsInUseListingSettings()
        {
            // PersistentLocksOnly is false, so this listing covers both persistent and
            // non-persistent locks.
            return new EntryLockListingSettings()
            {
                PersistentLocksOnly = false,
                SortColumn = PersistentLockColumn.EntryName,
                SortDirection = SortDirection.Ascending
            };
        }

        /// <summary>
        /// Gets the count of checked out documents
        /// </summary>
        /// <returns>The count of checked out documents</returns>
        public int GetCheckedOutDocCount()
        {
            EntryLockListingSettings settings = new EntryLockListingSettings();
            settings.PersistentLocksOnly = true;
            // With PersistentLocksOnly set, only persistent locks are counted; this method treats
            // those as checked-out documents.
            using (EntryLockListing listing = EntryLockListing.GetListing(0, settings, m_repo.Session))
            {
                return listing.Count();
            }
        }

        /// <summary>
        /// Gets the count of locked documents
        /// </summary>
        /// <returns>The count of locked documents</returns>
        public int GetLockedDocCount()
        {
            // Both persistent and non-persistent locks are counted here, and the persistent ones
            // are then subtracted.
            EntryLockListingSettings settings = new EntryLockListingSettings();
            settings.PersistentLocksOnly = false;
            using (EntryLockListing allLocks = EntryLockListing.GetListing(0, settings, m_repo.Session))
            {
                settings.PersistentLocksOnly = true;
                using (EntryLockListing persistentLocks = EntryLockListing.GetListing(0, settings, m_repo.Session))
                {
                    // The count is all locks minus persistent locks. For example, 10 locks of which 3 are
                    // persistent gives 7.
                    return allLocks.Count() - persistentLocks.Count();
                }
            }
        }

        /// <summary>
        /// Releases locks on the files specified by the given ids.
        /// </summary>
        /// <param name="entryID">The entryIDs of the files to release</param>
        public void ReleaseLocks(int[] entryID)
        {
            EntryLockListingSettings settings = GetDocsInUseListingSettings();
            using (EntryLockListing listing = EntryLockListing.GetListing(0, settings, m_repo.Session))
            {
                for (int i = 1; i <= listing.RowCount; i++)
                {
                    EntryLockListingRow row = listing.GetRow(i);
                    // Only rows whose LockLifeTime equals 1 are unlocked, so other lock kinds in this
                    // listing are left alone. Ids with no matching row are ignored.
                    if (entryID.Contains(row.EntryId) && row.LockLifeTime == 1)
                    {
                        // The unlock call passes the row's own lock token, which ties it to that
                        // specific lock.
                        Entry.Unlock(row.EntryId, row.LockToken, m_repo.Session);
                    }
                }
            }
        }

        /// <summary>
        /// Undos the checkout on the files specified by the given ids.
        /// </summary>
        /// <param name="entryID">The entryIDs of the files to undo check out</param>
        public void UndoCheckout(int[] entryID)
        {
            using (EntryLockListing listing = EntryLockListing.GetListing(m_repo.Session))
            {
                PersistentLock persistenLock = null;
                for (int i = 1; i <= listing.RowCount; i++)
                {
                    // Checked-out documents are released by removing their persistent lock. The
                    // deletion takes effect on Save.
                    persistenLock = listing.GetPersistentLockFromRow(i);
                    if (entryID.Contains(persistenLock.EntryId))
                    {
                        persistenLock.Delete();
                        persistenLock.Save();
                    }
                }
            }
        }
    }
}
