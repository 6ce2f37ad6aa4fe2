/*
 * Keeps a local SQLite copy of Active Directory users and security groups, so that name searches
 * and SID lookups can be answered without asking the directory each time. UpdateCache allows only
 * one run at a time. It calls UpdateCacheInternal, which uses InitializeDatabase to make sure the
 * table exists, then walks users and then groups through the AccountManagement API. It writes them
 * in batches through CommitRows, each row stamped with a last_seen time, and finally deletes rows
 * of that domain that were not seen again in the run. If that path throws, UpdateCacheInternal_OLD
 * repeats the work with a raw LDAP DirectorySearcher. Search, LookupAccount, Count and
 * CalculateDomainCacheAge read the same table, and all members share static state: the cancel
 * flag, the running flags, the cached domain list and the flat-name dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.DirectoryServices.AccountManagement;
using System.Runtime.InteropServices;
using System.DirectoryServices;
using System.IO;
using System.Data.SQLite;
using Web.Util;
using System.Security.Principal;
using System.Threading;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;

namespace Obnevio.WebAccess.Common
{
    public class ActiveDirectoryAccountCache
    {
        /// <summary>
        /// Becomes true only when an update run reaches its last step; early returns for
        /// cancellation or a fresh cache leave it unchanged.
        /// </summary>
        static bool m_Initialized = false;
        /// <summary>
        /// One-way stop flag: nothing in this class sets it back to false, so after Cancel every
        /// later UpdateCache call returns at once.
        /// </summary>
        static bool m_Cancel = false;
        /// <summary>
        /// Kept as an int so Interlocked.Exchange can test and set it in one step; 1 means an
        /// update is in progress for any domain.
        /// </summary>
        static int m_updaterRunning = 0;
        /// <summary>
        /// Held across InitializeDatabase's probe-then-recreate sequence so two threads cannot both
        /// delete and recreate the file.
        /// </summary>
        static object databaseInitializationLock = new object();

        #region Active Directory Querying

        /// <summary>
        /// Null until GetAllDomains first finishes a refresh; afterwards the deduplicated list,
        /// replaced as a whole on each refresh.
        /// </summary>
        static List<string> m_allDomains = null;
        /// <summary>
        /// Same test-and-set scheme as m_updaterRunning, but guarding GetAllDomains refreshes.
        /// </summary>
        static int getalldomainsRunning = 0;

        public static bool Initialized => m_Initialized;

        /// <summary>
        /// Only sets the flag; a directory query already under way keeps running until the loop
        /// reaches its next m_Cancel check.
        /// </summary>
        public static void Cancel()
        {
            m_Cancel = true;
            Logger.LogMessage(Obnevio.WebAccess.Common.Logger.LogLevel.Informational, "ActiveDirectoryAccountCache.Cancel");
        }

        /// <summary>
        /// Gets the filename for the database that holds our cached Active Directory accounts
        /// </summary>
        public static string GetDatabaseFilename()
        {
            // Embedding the version string gives each version its own file, and DeleteOldDatabases
            // relies on that to spare the current file while removing others.
            return $"DomainAccountCache-{Util.LoginInfo.GetWebAccessVersion()}.sqlite";
        }

        public static string GetDatabasePath()
        {
            // Every reader and writer here builds its connection string from this path, so they
            // all share the one file.
            return Path.Combine(WAConfigHelper.GetCacheDirectoryPath(), GetDatabaseFilename());
        }

        /// <summary>
        /// Creates or recreates the database that holds our cached Active Directory accounts
        /// </summary>
        public static bool InitializeDatabase()
        {
            // Runs before the lock is taken; it only touches files whose names lack the current
            // version string, so it does not race with the probe below.
            DeleteOldDatabases();
            try
            {
                // The whole check-and-create sequence runs inside this using scope over
                // databaseInitializationLock.
                using (new LockWrapper(databaseInitializationLock))
                {
                    bool create = true;

                    string dbpath = GetDatabasePath();

                    // check to see if we can read the existing database or if we need to create it
                    if (File.Exists(dbpath))
                    {
                        try
                        {
                            // The probe opens the file and selects max(is_disabled); success shows
                            // it is readable SQLite with a domain_accounts table that has that
                            // column. A corrupt file, a file with an older schema or a locked file
                            // throws instead, and falls through to recreation.
                            using (var db = new SQLiteConnection($"Data Source=\"{dbpath}\";Version=3;"))
                            {
                                db.Open();

                                using (var cmd = new SQLiteCommand("select max(is_disabled) from domain_accounts", db))
                                {
                                    cmd.ExecuteScalar();
                                    // Reached only when the probe query ran without error, so the
                                    // existing rows are kept.
                                    create = false;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogInformationalException(e);
                            // Any probe failure is logged at informational level only, because
                            // recreating the file is the normal recovery.
                            create = true;
                        }
                    }
                    else
                    {
                        create = true;
                    }

                    if (create)
                    {
                        // Recreation drops the unreadable file, and with it the cached rows of
                        // every domain, not just the one being updated.
                        if (File.Exists(dbpath))
                        {
                            File.Delete(dbpath);
                        }

                        // CreateFile makes an empty database file; the table and index are then
                        // added on a fresh connection.
                        SQLiteConnection.CreateFile(dbpath);
                        using (var db = new SQLiteConnection($"Data Source=\"{dbpath}\";Version=3;"))
                        {
                            db.Open();
                            // sid is the primary key, so the insert or replace in CommitRows
                            // updates an account in place when it is seen again. The nocase
                            // collation makes equality tests such as domain = $domain ignore ASCII
                            // case. last_seen holds whole seconds since the Unix epoch.
                            using (var cmd = new SQLiteCommand("create table domain_accounts (sid blob primary key, domain text collate nocase, display_name text collate nocase, login_name text collate nocase, trustee_id text collate nocase, is_user int(1), is_disabled int(1), last_seen int(8))", db))
                            {
                                cmd.ExecuteNonQuery();
                            }

                            // The index leads with domain, the column every query filters on
                            // (Search, Count and CalculateDomainCacheAge).
                            using (var cmd = new SQLiteCommand("create index idx_account_name on domain_accounts(domain, display_name, login_name);", db))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }

                    // True both when the existing file was kept and when it was recreated; false
                    // only when an exception escaped the lock block.
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
            }
            return false;
        }

        #region DLL Signatures

        /// <summary>
        /// Used only by LookupDomainFlatName. It returns a Win32 status where 0 means success and
        /// hands back a native buffer that the caller must release with NetApiBufferFree.
        /// </summary>
        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern int DsGetDcName(
            [In] string computerName,
            [In] string domainName,
            [In] IntPtr domainGuid,
            [In] string siteName,
            [In] DSGETDCNAME_FLAGS flags,
            out IntPtr domainControllerInfo);

        /// <summary>
        /// Frees the buffer that DsGetDcName allocated; LookupDomainFlatName calls it right after
        /// copying the structure out.
        /// </summary>
        [DllImport("Netapi32.dll")]
        static extern int NetApiBufferFree([In] IntPtr buffer);

        const int ERROR_SUCCESS = 0x0;

        /// <summary>
        /// Managed mirror of the native DOMAIN_CONTROLLER_INFO. Marshal.PtrToStructure copies
        /// fields in declaration order, so the order and types must match the native layout. Only
        /// DomainName is read here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DomainControllerInfo
        {
            public string DomainControllerName;
            public string DomainControllerAddress;
            public Int32 DomainControllerAddressType;
            public Guid DomainGuid;
            public string DomainName;
            public string DnsForestName;
            public Int32 Flags;
            public string DcSiteName;
            public string ClientSiteName;
        }

        /// <summary>
        /// Bit flags for DsGetDcName, combined with bitwise OR; LookupDomainFlatName passes four of
        /// them.
        /// </summary>
        [Flags]
        private enum DSGETDCNAME_FLAGS : uint
        {
            DS_FORCE_REDISCOVERY = 0x00000001,
            DS_DIRECTORY_SERVICE_REQUIRED = 0x00000010,
            DS_DIRECTORY_SERVICE_PREFERRED = 0x00000020,
            DS_GC_SERVER_REQUIRED = 0x00000040,
            DS_PDC_REQUIRED = 0x00000080,
            DS_BACKGROUND_ONLY = 0x00000100,
            DS_IP_REQUIRED = 0x00000200,
            DS_KDC_REQUIRED = 0x00000400,
            DS_TIMESERV_REQUIRED = 0x00000800,
            DS_WRITABLE_REQUIRED = 0x00001000,
            DS_GOOD_TIMESERV_PREFERRED = 0x00002000,
            DS_AVOID_SELF = 0x00004000,
            DS_ONLY_LDAP_NEEDED = 0x00008000,
            DS_IS_FLAT_NAME = 0x00010000,
            DS_IS_DNS_NAME = 0x00020000,
            DS_RETURN_DNS_NAME = 0x40000000,
            DS_RETURN_FLAT_NAME = 0x80000000
        }

        #endregion

        /// <summary>
        /// Removes stale cache files from the cache directory. A file is deleted only if it is not
        /// hidden, not a system file and not a directory, its name contains "DomainAccountCache"
        /// but not the current version string, and it was last written more than a day ago.
        /// Example: another version's file written 30 hours ago is deleted; the same file written
        /// 20 hours ago is kept. A failure on one file does not stop the others.
        /// </summary>
        public static void DeleteOldDatabases()
        {
            try
            {
                System.IO.DirectoryInfo cacheDirInfo = new DirectoryInfo(WAConfigHelper.GetCacheDirectoryPath());

                if (cacheDirInfo == null)
                {
                    return;
                }

                // If the directory cannot be listed, the outer catch logs the error and nothing is
                // deleted.
                foreach (FileSystemInfo child in cacheDirInfo.GetFileSystemInfos())
                {
                    try
                    {
                        var attr = child.Attributes;
                        if (((attr & FileAttributes.System) == FileAttributes.System) ||
                            ((attr & FileAttributes.Hidden) == FileAttributes.Hidden))
                        {
                            continue;
                        }

                        if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                        {
                            continue;
                        }

                        if (child.Name.Contains("DomainAccountCache") == false)
                        {
                            continue;
                        }

                        // The current version's file is recognised by the version string appearing
                        // in the lowercased file name.
                        if (child.Name.ToLowerInvariant().Contains(Obnevio.WebAccess.Common.Util.LoginInfo.GetWebAccessVersion()))
                        {
                            continue;
                        }

                        // One-day grace period: TotalDays of 0.8 skips the file, while 1.3 lets
                        // deletion go ahead.
                        if (DateTime.UtcNow.Subtract(child.LastWriteTimeUtc).TotalDays <= 1)
                        {
                            continue;
                        }

                        Logger.LogMessage(Obnevio.WebAccess.Common.Logger.LogLevel.Informational, "DeleteOldDatabases deleting old database file " + child.FullName);
                        child.Delete();
                    }
                    catch (UnauthorizedAccessException)
                    {
                        continue;
                    }
                    catch (Exception x)
                    {
                        Logger.LogImportantException(x);
                        continue;
                    }
                }
            }
            catch (Exception x)
            {
                Logger.LogImportantException(x);
            }
        }

        /// <summary>
        /// Populates our SQlite database with as many sam-account users and groups as it can in the given domain
        /// </summary>
        public static void UpdateCache(string domain)
        {
            // stop and bail if the application is closing
            if (m_Cancel)
            {
                return;
            }

            // only allow one updater at a time
            if (Interlocked.Exchange(ref m_updaterRunning, 1) != 0)
            {
                return;
            }

            try
            {
                // try the primary method
                try
                {
                    // Primary path through the AccountManagement API; any exception from it leads
                    // to the LDAP fallback below.
                    UpdateCacheInternal(domain);
                }
                catch (Exception x)
                {
                    Logger.LogInformationalException(x);

                    // if something goes horribly wrong abort
                    if (m_Cancel)
                    {
                        return;
                    }

                    // otherwise try the old LDAP method
                    UpdateCacheInternal_OLD(domain, false);
                }
            }
            catch (Exception x)
            {
                Logger.LogInformationalException(x);
            }
            finally
            {
                // reset the updaterRunning flag
                Interlocked.Exchange(ref m_updaterRunning, 0);
            }
        }

        /// <summary>
        /// Writes every entry in accounts with insert or replace inside one transaction. All rows
        /// in the call get the same last_seen value, the current Unix time in seconds. The list is
        /// cleared afterwards so the caller can refill the same list for the next batch. If an
        /// insert throws, Commit and Clear are not reached.
        /// </summary>
        static void CommitRows(SQLiteConnection dbConnection, string domain, ref List<ActiveDirectoryListEntry> accounts)
        {
            // get our last seen epoch date
            TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
            // Whole seconds since 1970-01-01 UTC, with the fraction dropped; for example 1000.9
            // seconds becomes 1000.
            long seen_epoch = (long)t.TotalSeconds;

            var insertquery = "insert or replace into domain_accounts (sid, domain, display_name, login_name, trustee_id, is_user, is_disabled, last_seen) values ($sid, $domain, $display_name, $login_name, $trustee_id, $is_user, $is_disabled, $last_seen)";

            // bulk insert in a single transaction for faster speed
            var xact = dbConnection.BeginTransaction();
            foreach (var acct in accounts)
            {
                // The SID's binary form is the primary key; LookupAccount converts its argument
                // the same way so the blobs compare equal.
                byte[] sidBytes = new byte[acct.SID.BinaryLength];
                acct.SID.GetBinaryForm(sidBytes, 0);

                using (var cmd = new SQLiteCommand(insertquery, dbConnection))
                {
                    cmd.Parameters.AddWithValue("$sid", sidBytes);
                    cmd.Parameters.AddWithValue("$domain", domain);
                    cmd.Parameters.AddWithValue("$display_name", acct.DisplayName);
                    cmd.Parameters.AddWithValue("$login_name", acct.LoginName);
                    cmd.Parameters.AddWithValue("$trustee_id", acct.TrusteeID);
                    cmd.Parameters.AddWithValue("$is_user", acct.isUser ? 1 : 0);
                    cmd.Parameters.AddWithValue("$is_disabled", acct.isDisabled ? 1 : 0);
                    cmd.Parameters.AddWithValue("$last_seen", seen_epoch);
                    cmd.ExecuteNonQuery();
                }
            }
            // One commit per call is what makes a batch of, say, 100 rows a single disk
            // transaction rather than 100.
            xact.Commit();

            // Clearing empties the caller's list, which UpdateCacheInternal relies on so that each
            // batch starts from zero.
            accounts.Clear();
        }

        static void UpdateCacheInternal(string domain)
        {
            Logger.LogMessage(Logger.LogLevel.Informational, "Updating Active Directory cache for " + domain);

            // Resolved once per run and cached by LookupDomainFlatName; an empty result makes the
            // TrusteeID prefix fall back to the first DNS label.
            string domainFlatName = LookupDomainFlatName(domain);

            // record the start time for debugging
            DateTime dbg = DateTime.Now;

            char[] delimiters = { '.' };
            // For example "corp.example.com" splits into "corp", "example" and "com"; the first
            // label is the fallback prefix for TrusteeID.
            string[] domain_labels = domain.Split(delimiters);

            // Makes sure the table exists and is readable before Count and the writes below touch
            // it; if that fails, this domain is not updated.
            if (!InitializeDatabase())
            {
                return;
            }

            int totalAccounts = 0;

            // Count returns -1 when there is no file or an error occurs, and 0 when the domain has
            // no rows, so incremental is true only when rows for this domain already exist.
            bool incremental = Count(domain, true, true) > 0;
            if (incremental)
            {
                // Age is measured from the oldest last_seen row of the domain. An age of 45
                // minutes skips the directory query entirely, while 75 minutes, or MaxValue for
                // unknown, goes ahead.
                var age = CalculateDomainCacheAge(domain);
                if (age != TimeSpan.MaxValue && age.TotalMinutes < 60)
                {
                    // our database is new enough, so just skip it
                    return;
                }
            }

            // get our last seen epoch date
            TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
            // Taken before any CommitRows, so every row written in this run has last_seen at or
            // after this value, and the closing delete removes only rows that were not written
            // again.
            long updateStartTime = (long)t.TotalSeconds;

            using (SQLiteConnection db = new SQLiteConnection($"Data Source=\"{GetDatabasePath()}\";Version=3;"))
            {
                db.Open();

                List<ActiveDirectoryListEntry> accounts = new List<ActiveDirectoryListEntry>();

                // Binds to the named domain; both the user search and the group search run through
                // this context.
                using (PrincipalContext pcDomain = new PrincipalContext(ContextType.Domain, domain))
                {
                    //============ getting the users ============//
                    using (var user = new UserPrincipal(pcDomain))
                    {
                        using (PrincipalSearcher ps = new PrincipalSearcher(user))
                        {
                            using (DirectorySearcher ds = ps.GetUnderlyingSearcher() as DirectorySearcher)
                            {
                                // CacheResults false stops the searcher from keeping every result
                                // in client memory while the loop walks through them.
                                ds.CacheResults = false;
                                if (ds != null)
                                {
                                    // A nonzero PageSize makes the underlying search ask for
                                    // results in pages of 1000, so enumeration continues past the
                                    // first server page.
                                    ds.PageSize = 1000;
                                }
                                foreach (UserPrincipal u in ps.FindAll())
                                {
                                    // if we get cancelled, bail immediately
                                    if (m_Cancel)
                                    {
                                        // Returning here keeps the batches already committed but
                                        // skips the stale-row delete and leaves m_Initialized
                                        // unchanged.
                                        return;
                                    }
                                    var userDisplayName = u.DisplayName;

                                    ActiveDirectoryListEntry entry = new ActiveDirectoryListEntry();
                                    // USER VALUES
                                    #region user section

                                    entry.isUser = true;
                                    // When DisplayName is empty, the principal's Name is used, so
                                    // the display_name column is filled whenever Name is.
                                    entry.DisplayName = String.IsNullOrEmpty(userDisplayName) ? u.Name : userDisplayName;
                                    entry.LoginName = u.SamAccountName;

                                    string domainPrefixName = userDisplayName;
                                    if (domain_labels.Length > 0)
                                    {
                                        domainPrefixName = domain_labels[0];
                                    }

                                    // if we got a special prefix name through the api, use that
                                    if (!string.IsNullOrEmpty(domainFlatName))
                                    {
                                        domainPrefixName = domainFlatName;
                                    }

                                    // The prefix is domainFlatName when the lookup succeeded,
                                    // otherwise the first DNS label. Example: for
                                    // "corp.example.com" with flat name "CORPNET" and login "jdoe"
                                    // this gives "CORPNET\jdoe"; with an empty flat name it gives
                                    // "corp\jdoe".
                                    entry.TrusteeID = string.Format("{0}\\{1}", domainPrefixName, entry.LoginName);

                                    entry.SID = u.Sid;

                                    // When Enabled has no value, isDisabled keeps whatever the new
                                    // entry started with.
                                    if (u.Enabled.HasValue)
                                    {
                                        entry.isDisabled = !u.Enabled.Value;
                                    }
                                    #endregion

                                    accounts.Add(entry);

                                    // Batching happens only in incremental runs, where earlier
                                    // rows already exist. With 250 users the commits come at 100
                                    // and 200, and the last 50 are written after the loop. A first
                                    // build keeps every entry in memory and commits once.
                                    if (incremental && accounts.Count >= 100)
                                    {
                                        CommitRows(db, domain, ref accounts);
                                        // Waits 50 ms between incremental batches before going on
                                        // to the next result.
                                        Thread.Sleep(50);
                                    }

                                    totalAccounts++;

                                    // clean up the account's PrincipalObject
                                    u.Dispose();

                                    if (m_Cancel)
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }

                    // Writes the remaining users before groups start, so a cancel during the group
                    // phase still leaves all users stored.
                    CommitRows(db, domain, ref accounts);

                    //============ getting the groups ============//
                    if (m_Cancel)
                    {
                        return;
                    }

                    using (var group = new GroupPrincipal(pcDomain))
                    {
                        // Limits the group template to security groups.
                        group.IsSecurityGroup = true;
                        using (PrincipalSearcher ps = new PrincipalSearcher(group))
                        {
                            using (DirectorySearcher ds = ps.GetUnderlyingSearcher() as DirectorySearcher)
                            {
                                ds.CacheResults = false;
                                if (ds != null)
                                {
                                    ds.PageSize = 1000;
                                }
                                foreach (GroupPrincipal g in ps.FindAll())
                                {
                                    if (m_Cancel)
                                    {
                                        return;
                                    }
                                    var groupDisplayName = g.DisplayName;

                                    // Groups whose distinguished name contains "CN=Builtin" are
                                    // neither counted nor stored.
                                    if (!g.DistinguishedName.Contains("CN=Builtin"))
                                    {
                                        ActiveDirectoryListEntry entry = new ActiveDirectoryListEntry();
                                        // GROUP VALUES
                                        #region group section

                                        entry.isUser = false;
                                        entry.DisplayName = String.IsNullOrEmpty(groupDisplayName) ? g.Name : groupDisplayName;
                                        entry.LoginName = g.SamAccountName;

                                        string domainPrefixName = groupDisplayName;
                                        if (domain_labels.Length > 0)
                                        {
                                            domainPrefixName = domain_labels[0];
                                        }

                                        // if we got a special prefix name through the api, use that
                                        if (!string.IsNullOrEmpty(domainFlatName))
                                        {
                                            domainPrefixName = domainFlatName;
                                        }

                                        entry.TrusteeID = string.Format("{0}\\{1}", domainPrefixName, entry.LoginName);

                                        entry.SID = g.Sid;
                                        #endregion

                                        accounts.Add(entry);

                                        if (incremental && accounts.Count >= 100)
                                        {
                                            CommitRows(db, domain, ref accounts);
                                            Thread.Sleep(50);
                                        }

                                        totalAccounts++;

                                        // clean up the account's PrincipalObject
                                        g.Dispose();
                                    }
                                }
                            }
                        }
                    }

                    // Flushes the last partial batch of groups before the stale-row cleanup.
                    CommitRows(db, domain, ref accounts);
                }

                // removes all rows in our cache database that are not new enough, indicating the account went away
                using (var cmd = new SQLiteCommand("delete from domain_accounts where domain = $domain and last_seen < $cache_began", db))
                {
                    cmd.Parameters.AddWithValue("$domain", domain);
                    cmd.Parameters.AddWithValue("$cache_began", updateStartTime);
                    cmd.ExecuteNonQuery();
                }
            }

            m_Initialized = true;

            Logger.LogMessage(Obnevio.WebAccess.Common.Logger.LogLevel.Informational, "Active Directory cache for {0} updated in {1} seconds", domain, (int)DateTime.Now.Subtract(dbg).TotalSeconds);
        }

        /// <summary>
        /// Old update cache for a single domain
        /// </summary>
        static void UpdateCacheInternal_OLD(string domain, bool fastBind)
        {
            Logger.LogMessage(Logger.LogLevel.Informational, "Updating Active Directory cache for " + domain + " (old method)");

            // Same flat-name prefix rule as the primary path, taken from the same per-domain
            // cache.
            string domainFlatName = LookupDomainFlatName(domain);

            // record the start time for debugging
            DateTime dbg = DateTime.Now;

            // the active directory search objects we want to retrieve
            List<string> properties = new List<string>();
            // Only these attributes are requested, which keeps each search result small.
            properties.Add("distinguishedName");
            properties.Add("displayName");
            properties.Add("sAMAccountName");
            properties.Add("objectSid");
            properties.Add("userAccountControl");

            char[] delimiters = { '.' };
            string[] domain_labels = domain.Split(delimiters);

            // User Attributes:
            // http://msdn.microsoft.com/en-us/library/ms675090(v=vs.85).aspx
            string activeDirectoryGroupsLDAP = "(&(groupType:1.2.840.113556.1.4.803:= 2147483648)(!(groupType:1.2.840.113556.1.4.803:=1)))";
            // ObjectClass.User.ToString() yields "User", so this clause reads
            // "(objectCategory=User)".
            string objectCategoryUserLDAP = string.Format("(objectCategory={0})", ObjectClass.User.ToString());
            // The OR makes a result match either the user clause or the group clause held in
            // activeDirectoryGroupsLDAP.
            string ldapQuery = string.Format("(|{0}{1})", objectCategoryUserLDAP, activeDirectoryGroupsLDAP);

            int totalAccounts = 0;

            // Same freshness rule as the primary path. This method does not call
            // InitializeDatabase, so it relies on the table already existing.
            bool incremental = Count(domain, true, true) > 0;
            if (incremental)
            {
                var age = CalculateDomainCacheAge(domain);
                if (age != TimeSpan.MaxValue && age.TotalMinutes < 60)
                {
                    // our database is new enough, so just skip it
                    return;
                }
            }

            using (SQLiteConnection db = new SQLiteConnection($"Data Source=\"{GetDatabasePath()}\";Version=3;"))
            {
                // Binds to the domain by its LDAP path; every search below runs under this entry.
                using (DirectoryEntry d = new DirectoryEntry("LDAP://" + domain))
                {
                    if (m_Cancel)
                    {
                        return;
                    }

                    db.Open();

                    // fastbind from Directory entry just like using this in Directory services doesn't provide results
                    if (fastBind)
                    {
                        // UpdateCache always passes false, so in that call path the entry keeps
                        // its default authentication type.
                        d.AuthenticationType = AuthenticationTypes.FastBind;
                    }

                    List<ActiveDirectoryListEntry> accounts = new List<ActiveDirectoryListEntry>();

                    using (DirectorySearcher ds = new DirectorySearcher(d, ldapQuery, properties.ToArray()))
                    {
                        if (m_Cancel)
                        {
                            return;
                        }

                        // Paged search, as in the primary path, so enumeration is not cut off at
                        // one server page.
                        ds.PageSize = 1000;

                        // The result collection sits in a using block so its native search
                        // resources are released once the loop ends or returns.
                        using (var results = ds.FindAll())
                        {
                            foreach (SearchResult searchResult in results)
                            {
                                // if we get cancelled, bail immediately
                                if (m_Cancel)
                                {
                                    return;
                                }

                                // A failure on one result, such as a missing property, is logged
                                // and the loop moves to the next result instead of aborting the
                                // run.
                                try
                                {
                                    // we need the DE for details but want to minimize the amount of data we load by just selecting our properties rather than full DirectorySearcher.SearchResult.Proeprties output
                                    using (DirectoryEntry deResult = searchResult.GetDirectoryEntry())
                                    {
                                        ActiveDirectoryListEntry entry = new ActiveDirectoryListEntry();
                                        // USER VALUES
                                        #region user section

                                        string displayName = (string)deResult.Properties["displayName"].Value;

                                        if (string.IsNullOrEmpty(displayName))
                                        {
                                            // deResult.Name is the relative name, for example
                                            // "CN=Smith\, John"; removing "CN=" and the
                                            // backslashes turns it into "Smith, John".
                                            entry.DisplayName = deResult.Name;
                                            // if it's still null, try setting it based on the CN value with start index 3
                                            if (entry.DisplayName.StartsWith("CN="))
                                            {
                                                entry.DisplayName = entry.DisplayName.Substring(3);
                                                entry.DisplayName = entry.DisplayName.Replace("\\", "");
                                            }
                                        }
                                        else
                                        {
                                            entry.DisplayName = displayName;
                                        }

                                        // sAMAccountName becomes the login name and the second
                                        // half of TrusteeID.
                                        entry.LoginName = (string)deResult.Properties["sAMAccountName"].Value;

                                        string domainPrefixName = displayName;
                                        if (domain_labels.Length > 0)
                                        {
                                            domainPrefixName = domain_labels[0];
                                        }

                                        // if we got a special prefix name through the api, use that
                                        if (!string.IsNullOrEmpty(domainFlatName))
                                        {
                                            domainPrefixName = domainFlatName;
                                        }

                                        entry.TrusteeID = string.Format("{0}\\{1}", domainPrefixName, entry.LoginName);

                                        #endregion

                                        #region common to both user and group

                                        #region sid

                                        // get the sid as a byte array
                                        byte[] sidBytes = (byte[])deResult.Properties["objectSid"].Value;
                                        // Results without an objectSid cannot be keyed, so they
                                        // are skipped; continue still disposes deResult through
                                        // its using block.
                                        if (sidBytes == null)
                                        {
                                            continue;
                                        }

                                        // convert the byte array to SID
                                        SecurityIdentifier sid = new SecurityIdentifier(sidBytes, 0);
                                        entry.SID = sid;

                                        #endregion

                                        // Only schema class "user" counts as a user; every other
                                        // class is stored with is_user 0.
                                        entry.isUser = deResult.SchemaClassName.Equals("user") ? true : false;

                                        // scrape account currently disabled from UAC value
                                        if (deResult.SchemaClassName.Equals("group"))
                                        {
                                            // Groups are stored as never disabled.
                                            entry.isDisabled = false;
                                        }
                                        else
                                        {
                                            object uac = deResult.Properties["userAccountControl"].Value;

                                            if (uac != null)
                                            {
                                                int i_uac = (int)uac;
                                                // isDisabled is set only when userAccountControl is
                                                // present; it is true when masking that value with
                                                // AccountControlFlags.ACCOUNTDISABLE gives 2.
                                                entry.isDisabled = ((i_uac & (int)AccountControlFlags.ACCOUNTDISABLE) == 2) ? true : false;
                                            }
                                        }

                                        #endregion

                                        accounts.Add(entry);

                                        // Same batching as the primary path: every 100 entries in
                                        // incremental runs, otherwise a single commit at the end.
                                        if (incremental && accounts.Count >= 100)
                                        {
                                            CommitRows(db, domain, ref accounts);
                                            Thread.Sleep(50);
                                        }

                                        totalAccounts++;
                                    } // accomodates deResult using statement
                                }
                                catch (Exception x)
                                {
                                    Logger.LogInformationalException(x);
                                    continue;
                                }
                            }
                        }
                    }

                    // This path deletes no stale rows afterwards, so rows for accounts the search
                    // no longer returns keep their older last_seen.
                    CommitRows(db, domain, ref accounts);
                } // accomodates using directory entry d
            }

            m_Initialized = true;
            Logger.LogMessage(Obnevio.WebAccess.Common.Logger.LogLevel.Informational, "Active Directory cache for {0} updated in {1} seconds", domain, (int)DateTime.Now.Subtract(dbg).TotalSeconds);
        }

        /// <summary>
        /// Answers entirely from the cached table and never queries the directory; a missing or
        /// empty database gives an empty list.
        /// </summary>
        public static List<ActiveDirectoryListEntry> Search(string domain, bool searchUsers, bool searchGroups, string searchString, bool startsWith)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            char[] delimiters = { '.' };
            string[] domain_labels = domain.Split(delimiters);

            // if the searched string is in domain\username format, we'll rewrite the string into username
            if (searchString.Contains('\\'))
            {
                char[] domainUserDelimiter = { '\\' };
                string[] searchTokens = searchString.Split(domainUserDelimiter);
                if (string.Compare(searchTokens[0].ToLower(), domain_labels[0].ToLower()) == 0)
                {
                    searchString = searchTokens[1];
                }
            }

            searchString = searchString.ToLower();

            List<ActiveDirectoryListEntry> accounts = new List<ActiveDirectoryListEntry>();
            
            string dbpath = GetDatabasePath();
            FileInfo fileInfo = new FileInfo(dbpath);
            // A missing or zero-length file means no cache has been built yet, so no connection is
            // opened.
            if (!fileInfo.Exists || fileInfo.Length == 0)
            {
                return accounts;
            }

            using (var db = new SQLiteConnection($"Data Source=\"{dbpath}\";Version=3;"))
            {
                db.Open();

                // Both name columns are matched with LIKE using backslash as the escape character,
                // so a literal % or _ in the search text can be escaped.
                string query = "select display_name, login_name, trustee_id, is_user, sid, is_disabled from domain_accounts where domain = $domain and (display_name like $display_name escape '\\' or login_name like $login_name escape '\\')";

                // Choosing exactly one of users or groups adds an is_user filter; choosing both
                // adds nothing.
                if (searchGroups && !searchUsers)
                {
                    query += " and is_user = 0";
                }
                else if (searchUsers && !searchGroups)
                {
                    query += " and is_user = 1";
                }
                else if (!searchGroups && !searchGroups)
                {
                    return accounts;
                }

                using (var cmd = new SQLiteCommand(query, db))
                {
                    // Backslash is doubled first; otherwise the backslashes added for % and _
                    // would be doubled as well. Example: "50%_off" becomes "50\%\_off".
                    searchString = searchString.Replace("\\", "\\\\");
                    searchString = searchString.Replace("%", "\\%");
                    searchString = searchString.Replace("_", "\\_");

                    // The domain is lowercased, and the nocase collation on the domain column lets
                    // it match however the domain was stored.
                    cmd.Parameters.AddWithValue("$domain", domain.ToLower());
                    // With startsWith, "jo" becomes "jo%" (prefix match); otherwise "%jo%"
                    // (substring match). The login name pattern below is built the same way.
                    cmd.Parameters.AddWithValue("$display_name", string.Format(startsWith ? "{0}%" : "%{0}%", searchString.ToLower()));
                    cmd.Parameters.AddWithValue("$login_name", string.Format(startsWith ? "{0}%" : "%{0}%", searchString.ToLower()));
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Rows are turned back into entries, with the SID rebuilt from the
                            // stored binary form and the flags read back from 1 or 0.
                            var account = new ActiveDirectoryListEntry()
                            {
                                DisplayName = (string)reader["display_name"],
                                LoginName = (string)reader["login_name"],
                                TrusteeID = (string)reader["trustee_id"],
                                SID = new System.Security.Principal.SecurityIdentifier((byte[])reader["sid"], 0),
                                isUser = (int)reader["is_user"] == 1,
                                isDisabled = (int)reader["is_disabled"] == 1
                            };
                            accounts.Add(account);
                        }
                    }
                }
            }

            return accounts;
        }

        /// <summary>
        /// Exact lookup by SID through its binary form; since sid is the primary key, at most one
        /// row can match. Null is returned when there is no file, no matching row or an error.
        /// </summary>
        public static ActiveDirectoryListEntry LookupAccount(System.Security.Principal.SecurityIdentifier sid)
        {
            try
            {
                string dbpath = GetDatabasePath();
                FileInfo fileInfo = new FileInfo(dbpath);
                if (!fileInfo.Exists || fileInfo.Length == 0)
                {
                    return null;
                }

                using (var db = new SQLiteConnection($"Data Source=\"{dbpath}\";Version=3;"))
                {
                    db.Open();

                    using (var cmd = new SQLiteCommand(@"select display_name, login_name, trustee_id, is_user, sid, is_disabled from domain_accounts where sid = $sid", db))
                    {
                        byte[] sidBytes = new byte[sid.BinaryLength];
                        sid.GetBinaryForm(sidBytes, 0);

                        cmd.Parameters.AddWithValue("$sid", sidBytes);
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                var account = new ActiveDirectoryListEntry()
                                {
                                    DisplayName = (string)reader["display_name"],
                                    LoginName = (string)reader["login_name"],
                                    TrusteeID = (string)reader["trustee_id"],
                                    SID = new System.Security.Principal.SecurityIdentifier((byte[])reader["sid"], 0),
                                    isUser = (int)reader["is_user"] == 1,
                                    isDisabled = (int)reader["is_disabled"] == 1
                                };
                                return account;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
                return null;
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when there is no file, an empty file or an error; 0 when neither users nor
        /// groups are asked for; otherwise the number of rows for the domain. UpdateCacheInternal
        /// only checks whether the result is above 0.
        /// </summary>
        public static long Count(string domain, bool searchUsers, bool searchGroups)
        {
            try
            {
                string dbpath = GetDatabasePath();
                FileInfo fileInfo = new FileInfo(dbpath);
                if (!fileInfo.Exists || fileInfo.Length == 0)
                {
                    return -1;
                }

                using (var db = new SQLiteConnection($"Data Source=\"{dbpath}\";Version=3;"))
                {
                    db.Open();

                    string query = "select count(*) from domain_accounts where domain = $domain ";
                    List<string> extraConditions = new List<string>();

                    if (searchGroups && !searchUsers)
                    {
                        extraConditions.Add("is_user = 0");
                    }
                    else if (searchUsers && !searchGroups)
                    {
                        extraConditions.Add("is_user = 1");
                    }
                    else if (!searchGroups && !searchGroups)
                    {
                        return 0;
                    }

                    if (extraConditions.Count > 0)
                    {
                        // The trailing space in the base query keeps the "and" separate. Example
                        // for users only: "... where domain = $domain and is_user = 1".
                        query += "and " + String.Join(" and ", extraConditions.ToArray());
                    }

                    using (var cmd = new SQLiteCommand(query, db))
                    {
                        cmd.Parameters.AddWithValue("$domain", domain);
                        return (long)cmd.ExecuteScalar();
                    }
                }
            }
            catch (Exception x)
            {
                Logger.LogImportantException(x);
            }

            return -1;
        }

        /// <summary>
        /// Age of the stalest row of the domain: rows stamped 10 and 70 minutes ago give 70
        /// minutes. With no rows, min() yields NULL, the cast to long throws, and the catch returns
        /// MaxValue, which callers treat as unknown age.
        /// </summary>
        static TimeSpan CalculateDomainCacheAge(string domain)
        {
            try
            {
                string dbpath = GetDatabasePath();
                FileInfo fileInfo = new FileInfo(dbpath);
                if (!fileInfo.Exists || fileInfo.Length == 0)
                {
                    return TimeSpan.MaxValue;
                }

                using (var db = new SQLiteConnection($"Data Source=\"{dbpath}\";Version=3;"))
                {
                    db.Open();

                    using (var cmd = new SQLiteCommand("select min(last_seen) from domain_accounts where domain = $domain ", db))
                    {
                        cmd.Parameters.AddWithValue("$domain", domain);
                        var minTotalSec = cmd.ExecuteScalar();

                        // Turns Unix seconds back into a UTC DateTime, matching how CommitRows
                        // wrote them.
                        var minTime = new DateTime(1970, 1, 1).AddSeconds((long)minTotalSec);
                        var age = DateTime.UtcNow.Subtract(minTime);
                        Logger.LogMessage(Logger.LogLevel.Informational, $"Active Directory cache for {domain} last updated {(int)age.TotalSeconds} seconds ago");
                        return age;
                    }
                }
            }
            catch (Exception x)
            {
                Logger.LogImportantException(x);
            }

            return TimeSpan.MaxValue;
        }

        /// <summary>
        /// Runs a live LDAP search and writes each hit into the cache through CommitRows; it
        /// returns nothing, so results are seen only by later cache reads.
        /// </summary>
        public static void DirectADSearchByString(string domain, bool searchUsers, bool searchGroups, string searchString, bool startsWith, bool exactMatch)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            char[] delimiters = { '.' };
            string[] domain_labels = domain.Split(delimiters);

            // if the searched string is in domain\username format, we'll rewrite the string into username
            if (searchString.Contains('\\'))
            {
                char[] domainUserDelimiter = { '\\' };
                string[] searchTokens = searchString.Split(domainUserDelimiter);
                if (string.Compare(searchTokens[0].ToLower(), domain_labels[0].ToLower()) == 0)
                {
                    searchString = searchTokens[1];
                }
            }

            // the active directory properties we want to retrieve
            List<string> properties = new List<string>();
            properties.Add("distinguishedName");
            properties.Add("displayName");
            properties.Add("sAMAccountName");
            properties.Add("objectSid");
            properties.Add("userAccountControl");

            // escape the characters that would change the structure of the LDAP filter
            searchString = searchString.Replace("\\", "\\5c").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");

            // get the * characters correct depending on how we will be searching
            string bumper = "";
            if (exactMatch)
            {
                // An exact match uses the escaped text with no wildcards added.
                bumper = searchString;
            }
            else
            {
                // Example for "smi": startsWith gives "smi*", otherwise "*smi*". With exactMatch,
                // the text is used as it is.
                bumper = string.Format("{0}{1}{2}", startsWith ? "" : "*", searchString, "*");
            }

            // build the first part of our query based on if we want to search both users and groups, or just one
            string objectCategoryLDAP;

            if (searchUsers && searchGroups)
            {
                // only add on the objectCategory for user, to get all users and groups
                string activeDirectoryGroupsLDAP = "(&(groupType:1.2.840.113556.1.4.803:= 2147483648)(!(groupType:1.2.840.113556.1.4.803:=1)))";
                // The user clause and the group clause are placed side by side; the OR added
                // around them later makes either one match.
                objectCategoryLDAP = string.Format("(objectCategory={0}){1}", ObjectClass.User.ToString(), activeDirectoryGroupsLDAP);
            }
            else if (searchGroups)
            {
                // only the security groups
                objectCategoryLDAP = "(&(groupType:1.2.840.113556.1.4.803:= 2147483648)(!(groupType:1.2.840.113556.1.4.803:=1)))";
            }
            else
            {
                // add on user objectCategory
                objectCategoryLDAP = string.Format("(objectCategory={0})", ObjectClass.User.ToString());
            }

            // The text is matched against cn, displayName and samaccountname, plus anr (ambiguous
            // name resolution) unless an exact match is asked for.
            List<string> fuzzyLDAPLabels = new List<string>();
            fuzzyLDAPLabels.Add("cn");
            fuzzyLDAPLabels.Add("displayName");
            fuzzyLDAPLabels.Add("samaccountname");
            if (!exactMatch)
            {
                fuzzyLDAPLabels.Add("anr");
            }

            string fuzzyLDAP = "";

            foreach (string s in fuzzyLDAPLabels)
            {
                fuzzyLDAP += string.Format("({0}={1})", s, bumper);
            }

            // Example for users only, startsWith and "smi":
            // "(&(|(objectCategory=User))(|(cn=smi*)(displayName=smi*)(samaccountname=smi*)(anr=smi*)))".
            string ldapQuery = string.Format("(&(|{0})(|{1}))", objectCategoryLDAP, fuzzyLDAP);

            using (DirectoryEntry d = new DirectoryEntry("LDAP://" + domain))
            {
                using (DirectorySearcher ds = new DirectorySearcher(d, ldapQuery, properties.ToArray()))
                {
                    using (var results = ds.FindAll())
                    {
                        // perform the search
                        foreach (SearchResult searchResult in results)
                        {
                            // we need the DE for details but want to minimize the amount of data we load by just selecting our properties rather than full DirectorySearcher.SearchResult.Proeprties output
                            using (DirectoryEntry deResult = searchResult.GetDirectoryEntry())
                            {
                                ActiveDirectoryListEntry entry = new ActiveDirectoryListEntry();
                                // USER VALUES
                                #region user section

                                string displayName = (string)deResult.Properties["displayName"].Value;

                                if (string.IsNullOrEmpty(displayName))
                                {
                                    entry.DisplayName = deResult.Name;
                                    // if it's still null, try setting it based on the CN value with start index 3
                                    if (entry.DisplayName.StartsWith("CN="))
                                    {
                                        entry.DisplayName = entry.DisplayName.Substring(3);
                                        entry.DisplayName = entry.DisplayName.Replace("\\", "");
                                    }
                                }
                                else
                                {
                                    entry.DisplayName = displayName;
                                }

                                entry.LoginName = (string)deResult.Properties["sAMAccountName"].Value;

                                // Here the prefix is always the first DNS label, without the
                                // flat-name lookup used by the update paths, so a row rewritten
                                // here can carry "corp\jdoe" where the bulk update stored the
                                // flat-name form.
                                string domainPrefixName = displayName;
                                if (domain_labels.Length > 0)
                                {
                                    domainPrefixName = domain_labels[0];
                                }

                                entry.TrusteeID = string.Format("{0}\\{1}", domainPrefixName, entry.LoginName);
                                
                                #endregion

                                #region common to both user and group

                                #region sid

                                // get the sid as a byte array
                                byte[] sidBytes = (byte[])deResult.Properties["objectSid"].Value;
                                if (sidBytes == null)
                                {
                                    // Results without an objectSid are skipped, as in the old
                                    // update path.
                                    continue;
                                }

                                // convert the byte array to SID
                                SecurityIdentifier sid = new SecurityIdentifier(sidBytes, 0);
                                entry.SID = sid;

                                #endregion

                                entry.isUser = deResult.SchemaClassName.Equals("user") ? true : false;

                                // scrape account currently disabled from UAC value
                                if (deResult.SchemaClassName.Equals("group"))
                                {
                                    entry.isDisabled = false;
                                }
                                else
                                {
                                    object uac = deResult.Properties["userAccountControl"].Value;

                                    if (uac != null)
                                    {
                                        int i_uac = (int)uac;
                                        entry.isDisabled = ((i_uac & (int)AccountControlFlags.ACCOUNTDISABLE) == 2) ? true : false;
                                    }
                                }

                                #endregion

                                // Each hit opens its own connection and commits a one-row
                                // transaction, replacing any row with the same SID and stamping it
                                // with the current time.
                                using (SQLiteConnection db = new SQLiteConnection($"Data Source=\"{GetDatabasePath()}\";Version=3;"))
                                {
                                    db.Open();
                                    List<ActiveDirectoryListEntry> accounts = new List<ActiveDirectoryListEntry> { entry };
                                    CommitRows(db, domain, ref accounts);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns all domains we trust and can guarantee sane results for
        /// </summary>
        public static List<string> GetAllDomains(bool forceRefresh)
        {
            // In OnPremise mode no directory work is done; callers get a new empty list and the
            // cached list is left untouched.
            if (Util.OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.OnPremise)
            {
                return new List<string>();
            }
            
            // either we don't have any yet or we need to refresh the list
            if (m_allDomains == null || forceRefresh)
            {
                // we already have a getAllDomains running, so skip this request
                if (Interlocked.Exchange(ref getalldomainsRunning, 1) != 0)
                {
                    if (m_allDomains == null)
                    {
                        return new List<string>();
                    }

                    return m_allDomains;
                }

                try
                {
                    List<string> allDomains = new List<string>();
                    // get our current domain - this doesn't show all domains in the tree, unfortunately
                    System.DirectoryServices.ActiveDirectory.Forest currentForest = null;

                    try
                    {
                        // we shouldn't be using this system in a non-AD environment, but just in case...
                        currentForest = System.DirectoryServices.ActiveDirectory.Forest.GetCurrentForest();
                        // Both ends of every forest trust are added, so domains outside the
                        // current forest appear too.
                        var trustRelationships = currentForest.GetAllTrustRelationships();
                        foreach (System.DirectoryServices.ActiveDirectory.TrustRelationshipInformation relationship in trustRelationships)
                        {
                            allDomains.Add(relationship.SourceName);
                            allDomains.Add(relationship.TargetName);
                        }

                        var forest_domains = currentForest.Domains;
                        foreach (System.DirectoryServices.ActiveDirectory.Domain d in forest_domains)
                        {
                            try
                            {
                                var domainTrustRelationships = d.GetAllTrustRelationships();
                                foreach (System.DirectoryServices.ActiveDirectory.TrustRelationshipInformation relationship in domainTrustRelationships)
                                {
                                    allDomains.Add(relationship.SourceName);
                                    allDomains.Add(relationship.TargetName);
                                }
                            }
                            catch (Exception x)
                            {
                                // A domain whose trusts cannot be read is still added by name
                                // below.
                                Logger.LogInformationalException(x);
                            }

                            allDomains.Add(d.Name);
                        }
                    }
                    catch (Exception x)
                    {
                        // If forest discovery fails, whatever was collected before the failure is
                        // still stored as the list.
                        Logger.LogImportantException(x);
                    }

                    // remove duplicate entries
                    m_allDomains = allDomains.Distinct().ToList();
                }
                finally
                {
                    Interlocked.Exchange(ref getalldomainsRunning, 0);
                }
            }
            // Callers receive the shared list instance itself rather than a copy.
            return m_allDomains;
        }

        #endregion

        #region domain-specific cache

        /// <summary>
        /// Maps the domain string as passed, compared case-sensitively, to its flat name, with
        /// empty strings stored for failed lookups.
        /// </summary>
        static ConcurrentDictionary<string, string> domainFlatNameCache = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Returns the NetBios prefix associated with a given domain, eg "ACME" in the NetBios variant of ACME\user
        /// </summary>
        public static string LookupDomainFlatName(string domain)
        {
            string dname = "";

            // A hit, including a cached empty result, returns without calling DsGetDcName, so a
            // failed lookup is not retried later in the process.
            if (!domainFlatNameCache.TryGetValue(domain, out dname))
            {
                dname = "";

                try
                {
                    IntPtr pdcInfo;
                    // Flags say the domain is given as a DNS name, ask for the flat name in
                    // return, and require a domain controller that runs directory services and is
                    // a global catalog.
                    if (DsGetDcName(
                    string.Empty,
                    domain,
                    IntPtr.Zero,
                    String.Empty,
                    DSGETDCNAME_FLAGS.DS_IS_DNS_NAME |
                    DSGETDCNAME_FLAGS.DS_RETURN_FLAT_NAME |
                    DSGETDCNAME_FLAGS.DS_DIRECTORY_SERVICE_REQUIRED |
                    DSGETDCNAME_FLAGS.DS_GC_SERVER_REQUIRED,
                    out pdcInfo) == ERROR_SUCCESS)
                    {
                        // The structure, strings included, is copied into managed memory before
                        // the native buffer is freed, so freeing it right after is fine.
                        DomainControllerInfo info = (DomainControllerInfo)
                            Marshal.PtrToStructure(pdcInfo, typeof(DomainControllerInfo));
                        NetApiBufferFree(pdcInfo);
                        pdcInfo = IntPtr.Zero;

                        // Because DS_RETURN_FLAT_NAME was passed, DomainName holds the flat form
                        // of the name rather than the DNS form.
                        dname = info.DomainName;
                    }
                }
                catch (Exception x)
                {
                    Logger.LogImportantException(x);
                }

                // Stored even when empty; two threads missing at the same time both run the lookup
                // and the last write wins.
                domainFlatNameCache[domain] = dname;
            }

            return dname;
        }


        /// <summary>
        /// Returns all members of a group, using the best method available
        /// </summary>
        public static List<ActiveDirectoryListEntry> GetGroupMembers(LfPortable.Security.Principal.LFSecurityIdentifier groupSid)
        {
            List<ActiveDirectoryListEntry> entryList = new List<ActiveDirectoryListEntry> ();
            // Only runs outside OnPremise mode and when GetAllDomains reports at least one domain;
            // that check can start a first domain discovery.
            if (Util.OperationMode.Mode != Util.Mode.OnPremise && GetAllDomains(false).Count > 0)
            {
                // do it the fast way 
                try
                {
                    // The context has no domain name, so the group is looked up in the default
                    // domain of the running context.
                    using (PrincipalContext collectionContext = new PrincipalContext(ContextType.Domain))
                    {
                        // A SID string that matches no group gives null, and the method returns an
                        // empty list.
                        GroupPrincipal groupPrin = GroupPrincipal
                            .FindByIdentity(collectionContext, IdentityType.Sid, groupSid.ToString());
                        if (groupPrin != null)
                        {
                             foreach(Principal p in groupPrin.Members)
                            {
                                // Members are read straight from the directory, not from the
                                // cache. TrusteeID here is the user principal name rather than the
                                // domain\login form stored by the cache, and isDisabled is not
                                // set.
                                entryList.Add(new ActiveDirectoryListEntry()
                                {
                                    DisplayName = p.DisplayName,
                                    SID = p.Sid,
                                    isUser = p is UserPrincipal,
                                    LoginName = p.SamAccountName,
                                    TrusteeID = p.UserPrincipalName
                                });
                            }

                        }
                    }
                }
                catch (Exception x)
                {
                    // Members added before an exception stay in the returned list.
                    Logger.LogImportantException(x);
                }
            }

            return entryList;
        }


        /// <summary>
        /// Its User name is written into objectCategory filters through ToString(), which yields
        /// "User".
        /// </summary>
        enum ObjectClass
        {
            User = 0,
            Group = 1,
            Computer = 2
        }
        #endregion
    }
}
