/*
 * Stands in for a directory entry known only by path. It resolves to a concrete wrapper on the
 * first read of any member other than Path and Database. Resolution asks the queryDirectory
 * service for a Base-scope FindOne at the path with filter (objectClass=*), then loads the
 * matching user, group, device or container from the database and wraps it. The resolved entry is
 * cached, and Children, Name, Parent, Properties, Object and SchemaClassName forward to it.
 * LFDirectorySearcher searches under such a root using only Database and Path, with no resolution.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFUnknownDirectoryEntryWrapper : LFDSDirectoryEntryWrapperBase
    {
        private Database m_Database;
        private LFDirectoryEntry m_DirectoryEntry;

        /// <summary>
        /// Stores the path as given without checking it. A path that matches nothing surfaces only
        /// when a forwarding member is read, as InvalidSearchPathException.
        /// </summary>
        internal LFUnknownDirectoryEntryWrapper(Database database, String path)
        {
            m_Database = database;
            m_Path = path;
        }

        /// <summary>
        /// Read by LFDirectorySearcher so that path-based queries go to the database this entry
        /// belongs to.
        /// </summary>
        internal Database Database
        {
            get
            {
                return m_Database;
            }
        }

        private LFDirectoryEntry DirectoryEntry
        {
            get
            {
                if (m_DirectoryEntry == null)
                {
                    // Double-checked locking on this instance. Concurrent first reads trigger a
                    // single service query, and later reads skip the lock once the entry is
                    // cached.
                    lock (this)
                    {
                        if (m_DirectoryEntry == null)
                        {
                            // A Base-scope search with (objectClass=*) asks for the object at the
                            // path itself rather than anything beneath it. Only the root path,
                            // filter, scope and search type are set.
                            DirectorySearchParameters args = new DirectorySearchParameters
                            {
                                RootObjectPath = m_Path,
                                SearchFilter = "(objectClass=*)",
                                SearchScope = (int)System.DirectoryServices.SearchScope.Base,
                                SearchType = (int)SearchType.FindOne
                            };

                            DirectorySearchResult[] results = LFDirectorySearcher.QueryDirectory(args, m_Database);

                            // On no match the cached field stays null, so every later access
                            // queries the service again and throws again until the path resolves.
                            if (results == null || results.Length == 0)
                            {
                                throw new InvalidSearchPathException();
                            }

                            // The first result's Type and ID choose the wrapper. For example, a
                            // Device result with ID 7 becomes an LFDeviceDirectoryEntryWrapper
                            // over m_Database.GetDevice(7). An unrecognized type throws
                            // InvalidSearchResultException and nothing is cached.
                            switch (results[0].Type)
                            {
                                case (int)QueryDirectoryResultType.User:
                                    m_DirectoryEntry = new LFTrusteeDirectoryEntryWrapper(m_Database.GetUser(results[0].ID));
                                    break;
                                case (int)QueryDirectoryResultType.Group:
                                    m_DirectoryEntry = new LFTrusteeDirectoryEntryWrapper(m_Database.GetGroup(results[0].ID));
                                    break;
                                case (int)QueryDirectoryResultType.Device:
                                    m_DirectoryEntry = new LFDeviceDirectoryEntryWrapper(m_Database.GetDevice(results[0].ID));
                                    break;
                                case (int)QueryDirectoryResultType.Container:
                                    m_DirectoryEntry = new LFContainerDirectoryEntryWrapper(m_Database.GetContainer(results[0].ID));
                                    break;
                                default:
                                    throw new InvalidSearchResultException();
                            }
                        }
                    }
                }

                return m_DirectoryEntry;
            }
        }

        public override IEnumerable Children
        {
            get
            {
                return DirectoryEntry.Children;
            }
        }

        public override string Name
        {
            get
            {
                return DirectoryEntry.Name;
            }
        }

        public override LFDirectoryEntry Parent
        {
            get
            {
                return DirectoryEntry.Parent;
            }
        }
        
        /// <summary>
        /// Returns the constructor's path without resolving, so reading Path never sends a query.
        /// </summary>
        public override string Path
        {
            get
            {
                return m_Path;
            }
        }

        public override LFPropertyCollection Properties
        {
            get
            {
                return DirectoryEntry.Properties;
            }
        }

        public override object Object
        {
            get
            {
                return DirectoryEntry.Object;
            }
        }

        /// <summary>
        /// Overridden because the constructor sets no m_SchemaClassName, so the value must come
        /// from the resolved wrapper, e.g. "computer" when the path names a device.
        /// </summary>
        public override string SchemaClassName
        {
            get
            {
                return DirectoryEntry.SchemaClassName;
            }
        }
    }
}
