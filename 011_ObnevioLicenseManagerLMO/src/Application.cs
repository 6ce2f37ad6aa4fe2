/*
 * Wraps an application record from the license service in m_Application and keeps local edits
 * until they are sent to the server over HTTP. Property setters, AllocateResource and the Set*
 * methods change the wrapped record and set a ChangeFlags bit in m_Dirty. Update then copies only
 * the flagged fields into an ApplicationUpdateHelper, sends it with PUT, and clears m_Dirty after
 * a reply. Create builds a new record with empty collections. Register posts the whole record and
 * replaces it with the server's reply. Every server call builds its URI through the owning
 * Database and passes any exception through Utils.ConvertLMException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Net;

using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class Application
    {
        /// <summary>
        /// The Database passed at construction builds every request URI and resolves the host and
        /// the source limit for this application.
        /// </summary>
        public Database Database { get { return m_Database; } }
        /// <summary>
        /// Both identifiers are read-only here. Create sets LicenseBlockUuid from the source limit,
        /// and Register can change either one when it replaces the wrapped record with the server's
        /// copy.
        /// </summary>
        public Guid ApplicationUuid { get { return m_Application.ApplicationUuid; } }
        public Guid LicenseBlockUuid { get { return m_Application.LicenseBlockUuid; } }

        /// <summary>
        /// Each scalar property reads straight from the wrapped record. Its setter writes the value
        /// and ORs its own ChangeFlags bit into m_Dirty, so the change stays local until Update
        /// sends it. Assigning the current value again still marks the field dirty.
        /// </summary>
        public int HostID
        {
            get
            {
                return m_Application.HostID;
            }
            set
            {
                m_Application.HostID = value;
                m_Dirty |= ChangeFlags.HostID;
            }
        }

        public string Comments
        {
            get
            {
                return m_Application.Comments;
            }
            set
            {
                m_Application.Comments = value;
                m_Dirty |= ChangeFlags.Comments;
            }
        }

        public int ListeningPort
        {
            get
            {
                return m_Application.ListeningPort;
            }
            set
            {
                m_Application.ListeningPort = value;
                m_Dirty |= ChangeFlags.ListeningPort;
            }
        }

        public int NotificationMask
        {
            get
            {
                return m_Application.NotificationMask;
            }
            set
            {
                m_Application.NotificationMask = value;
                m_Dirty |= ChangeFlags.NotificationMask;
            }
        }

        public bool EnableSubscription
        {
            get
            {
                return m_Application.EnableSubscription;
            }
            set
            {
                m_Application.EnableSubscription = value;
                m_Dirty |= ChangeFlags.EnableSubscription;
            }
        }

        public int NotificationProtocol
        {
            get
            {
                return m_Application.NotificationProtocol;
            }
            set
            {
                m_Application.NotificationProtocol = value;
                m_Dirty |= ChangeFlags.NotificationProtocol;
            }
        }

        public string NotificationEndpoint
        {
            get
            {
                return m_Application.NotificationEndpoint;
            }
            set
            {
                m_Application.NotificationEndpoint = value;
                m_Dirty |= ChangeFlags.NotificationEndpoint;
            }
        }

        public bool NotificationCustomConfigEnabled
        {
            get
            {
                return m_Application.NotificationCustomConfigEnabled;
            }
            set
            {
                m_Application.NotificationCustomConfigEnabled = value;
                m_Dirty |= ChangeFlags.NotificationCustomConfigEnabled;
            }
        }

        public int NotificationDeliveryType
        {
            get
            {
                return m_Application.NotificationDeliveryType;
            }
            set
            {
                m_Application.NotificationDeliveryType = value;
                m_Dirty |= ChangeFlags.NotificationDeliveryType;
            }
        }

        public int LicensingType
        {
            get
            {
                return m_Application.LicensingType;
            }
            set
            {
                m_Dirty |= ChangeFlags.LicensingType;
                m_Application.LicensingType = value;
            }
        }

        /// <summary>
        /// Each resource count below is stored in PooledResources under a WellKnownResourceType
        /// key. Reading a key that was never allocated yields 0. Writing goes through
        /// AllocateResource, which flags the whole PooledResources dictionary to be sent on the
        /// next Update.
        /// </summary>
        public int Databases
        {
            get
            {
                return this.GetAllocatedResource(WellKnownResourceType.Databases);
            }
            set
            {
                this.AllocateResource(WellKnownResourceType.Databases, value);
            }
        }

        public int FullUsers
        {
            get
            {
                return this.GetAllocatedResource(WellKnownResourceType.FullConcurrentUsers);
            }
            set
            {
                this.AllocateResource(WellKnownResourceType.FullConcurrentUsers, value);
            }
        }

        public int RetrievalUsers
        {
            get
            {
                return this.GetAllocatedResource(WellKnownResourceType.RetrievalConcurrentUsers);
            }
            set
            {
                this.AllocateResource(WellKnownResourceType.RetrievalConcurrentUsers, value);
            }
        }

        public int PublicPortalUsers
        {
            get
            {
                return this.GetAllocatedResource(WellKnownResourceType.PublicPortalUsers);
            }
            set
            {
                this.AllocateResource(WellKnownResourceType.PublicPortalUsers, value);
            }
        }

        public int PublicPortalCpus
        {
            get
            {
                return this.GetAllocatedResource(WellKnownResourceType.PublicPortalCpus);
            }
            set
            {
                this.AllocateResource(WellKnownResourceType.PublicPortalCpus, value);
            }
        }

        public int PublicPortalDualCpus
        {
            get
            {
                return this.GetAllocatedResource(WellKnownResourceType.PublicPortalDualCpus);
            }
            set
            {
                this.AllocateResource(WellKnownResourceType.PublicPortalDualCpus, value);
            }
        }

        public int PublicPortalMultiCpus
        {
            get
            {
                return this.GetAllocatedResource(WellKnownResourceType.PublicPortalMultiCpus);
            }
            set
            {
                this.AllocateResource(WellKnownResourceType.PublicPortalMultiCpus, value);
            }
        }

        public int AgendaManagerProfiles
        {
            get
            {
                return this.GetAllocatedResource(WellKnownResourceType.AgendaManagerProfiles);
            }
            set
            {
                this.AllocateResource(WellKnownResourceType.AgendaManagerProfiles, value);
            }
        }

        public int SecurityProfiles
        {
            get
            {
                return this.GetAllocatedResource(WellKnownResourceType.SecurityProfiles);
            }
            set
            {
                this.AllocateResource(WellKnownResourceType.SecurityProfiles, value);
            }
        }

        public Version Version
        {
            get
            {
                return m_Application.Version;
            }
            set
            {
                m_Application.Version = value;
                m_Dirty |= ChangeFlags.Version;
            }
        }

        /// <summary>
        /// These collections are exposed as read-only sequences with no dirty tracking of their
        /// own. Update only sends one after a Set* method or AllocateResource has raised its
        /// ChangeFlags bit.
        /// </summary>
        public IEnumerable<string> InstanceFeatures
        {
            get
            {
                return m_Application.InstanceFeatures;
            }
        }


        public IEnumerable<KeyValuePair<Guid, int>> PooledResources
        {
            get
            {
                return m_Application.PooledResources;
            }
        }

        public IEnumerable<KeyValuePair<Guid, int>> NamedUserLicenses
        {
            get
            {
                return m_Application.NamedUserLicenses;
            }
        }

        public IEnumerable<KeyValuePair<Int32, Int32>> PublicPortalBlocks
        {
            get
            {
                return m_Application.PublicPortalBlocks;
            }
        }

        /// <summary>
        /// The JsonIgnore attribute leaves this property out when the wrapper is serialized with
        /// Newtonsoft.Json. Update still sends the value in its helper when it is flagged.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public IEnumerable<KeyValuePair<Guid, int>> KeyedConcurrentLicenses
        {
            get
            {
                return m_Application.KeyedConcurrentLicenses;
            }
        }

        /// <summary>
        /// Stores the given service record as is, without validation. m_Dirty starts at zero, so
        /// Update sends no field values until a setter or Set* method runs.
        /// </summary>
        internal Application(Database database, LicenseManagerService.Application application)
        {
            m_Database = database;
            m_Application = application;
        }

        /// <summary>
        /// Creates an instance of the application class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="limit">The source application limit.</param>
        /// <returns></returns>
        public static Application Create(Database database, ApplicationLimit limit)
        {
            // Only the limit's Uuid is used; the overload below builds the record.
            return Create(database, limit.Uuid);
        }

        /// <summary>
        /// Creates an instance of the application class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="ApplicationLimitUuid">The source application limit uuidd.</param>
        /// <returns></returns>
        public static Application Create(Database database, Guid ApplicationLimitUuid)
        {
            // Every collection starts empty and non-null, so GetAllocatedResource returns 0 and
            // AllocateResource can add keys on a new instance. Other fields, such as HostID and
            // ApplicationUuid, keep their default values.
            LicenseManagerService.Application application = new LicenseManagerService.Application();
            application.LicenseBlockUuid = ApplicationLimitUuid;
            application.InstanceFeatures = new List<string>().ToArray();
            application.NamedUserLicenses = new Dictionary<Guid, int>();
            application.PooledResources = new Dictionary<Guid, int>();
            application.PublicPortalBlocks = new Dictionary<int, int>();
            application.KeyedConcurrentLicenses = new Dictionary<Guid, int>();

            // The record exists only locally until Register sends it.
            return new Application(database, application);
        }

        /// <summary>
        /// Registers the current application instance with the license server.
        /// </summary>
        public int Register()
        {
            try
            {
                // Register posts the entire record, not just the flagged fields.
                var b = m_Database.GetUriBuilder("/lflicmgr/application/register");

                using (HttpWebResponse response = WebUtils.SendRequest("POST", b.Uri, m_Application))
                {
                    // The server's reply replaces the wrapped record, so values the server fills
                    // in, such as the application UUID, are visible afterwards. Clearing m_Dirty
                    // treats every earlier local edit as saved. Success returns 0.
                    m_Application = WebUtils.DeserializeFromStream<LicenseManagerService.Application>(response.GetResponseStream());
                    m_Dirty = (ChangeFlags)0;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // An exception from the request or from deserialization is handed to
                // Utils.ConvertLMException, and the exception it returns is thrown. In that case
                // m_Application and m_Dirty keep their previous values.
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Unregisters the current application instance with the license server
        /// </summary>
        public int Unregister()
        {
            try
            {
                var parameters = new NameValueCollection();
                // The application is identified only by the UUID in the query string; the DELETE
                // request carries no body.
                parameters["uuid"] = m_Application.ApplicationUuid.ToString();
                var b = m_Database.GetUriBuilder("/lflicmgr/application/unregister", parameters);

                using (HttpWebResponse response = WebUtils.SendRequest("DELETE", b.Uri))
                {
                    // A non-success status that arrives without an exception yields -1, and
                    // success yields 0. The wrapped record is not changed either way.
                    if (!WebUtils.IsSuccessStatusCode(response.StatusCode))
                    {
                        return -1;
                    }

                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Saves all the Lmo.Application properties that have been modified.
        /// </summary>
        /// <returns></returns>
        public int Update()
        {
            try
            {
                // Only fields whose ChangeFlags bit is set are copied into the helper; the rest
                // keep the helper's defaults. For example, setting HostID and then Comments makes
                // m_Dirty 1|2 = 3. Then (3 & 1) and (3 & 2) are non-zero, so both fields are
                // copied, while (3 & 4) is 0, so Version is skipped.
                var updateHelper = new LicenseManagerService.ApplicationUpdateHelper();

                // The UUID is always copied because it is also the target in the query string
                // built below.
                updateHelper.ApplicationUuid = m_Application.ApplicationUuid;

                if ((m_Dirty & ChangeFlags.Comments) != 0)
                {
                    updateHelper.Comments = m_Application.Comments;
                }

                if ((m_Dirty & ChangeFlags.HostID) != 0)
                {
                    updateHelper.HostID = m_Application.HostID;
                }

                // The InstanceFeatures bit is only raised by SetFeatures.
                if ((m_Dirty & ChangeFlags.InstanceFeatures) != 0)
                {
                    updateHelper.InstanceFeatures = m_Application.InstanceFeatures;
                }

                if ((m_Dirty & ChangeFlags.ListeningPort) != 0)
                {
                    updateHelper.ListeningPort = m_Application.ListeningPort;
                }

                if ((m_Dirty & ChangeFlags.KeyedConcurrentLicenses) != 0)
                {
                    updateHelper.KeyedConcurrentLicenses = m_Application.KeyedConcurrentLicenses;
                }

                if ((m_Dirty & ChangeFlags.NamedUserLicenses) != 0)
                {
                    updateHelper.NamedUserLicenses = m_Application.NamedUserLicenses;
                }

                // The whole pooled-resource dictionary is sent when any single count changed
                // through a resource property, AllocateResource or SetResources.
                if ((m_Dirty & ChangeFlags.PooledResources) != 0)
                {
                    updateHelper.PooledResources = m_Application.PooledResources;
                }

                if ((m_Dirty & ChangeFlags.PublicPortalBlocks) != 0)
                {
                    updateHelper.PublicPortalBlocks = m_Application.PublicPortalBlocks;
                }

                if ((m_Dirty & ChangeFlags.Version) != 0)
                {
                    updateHelper.Version = m_Application.Version;
                }

                if ((m_Dirty & ChangeFlags.NotificationMask) != 0)
                {
                    updateHelper.NotificationMask = m_Application.NotificationMask;
                }

                if ((m_Dirty & ChangeFlags.EnableSubscription) != 0)
                {
                    updateHelper.EnableSubscription = m_Application.EnableSubscription;
                }

                if ((m_Dirty & ChangeFlags.NotificationProtocol) != 0)
                {
                    updateHelper.NotificationProtocol = m_Application.NotificationProtocol;
                }

                if ((m_Dirty & ChangeFlags.NotificationEndpoint) != 0)
                {
                    updateHelper.NotificationEndpoint = m_Application.NotificationEndpoint;
                }

                if ((m_Dirty & ChangeFlags.NotificationCustomConfigEnabled) != 0)
                {
                    updateHelper.NotificationCustomConfigEnabled = m_Application.NotificationCustomConfigEnabled;
                }

                if ((m_Dirty & ChangeFlags.NotificationDeliveryType) != 0)
                {
                    updateHelper.NotificationDeliveryType = m_Application.NotificationDeliveryType;
                }

                if ((m_Dirty & ChangeFlags.LicensingType) != 0)
                {
                    updateHelper.LicensingType = m_Application.LicensingType;
                }

                // A request is sent even when m_Dirty is zero; it then carries only the UUID.
                var parameters = new NameValueCollection();
                parameters["uuid"] = updateHelper.ApplicationUuid.ToString();
                var b = m_Database.GetUriBuilder("/lflicmgr/application/update", parameters);

                using (HttpWebResponse response = WebUtils.SendRequest("PUT", b.Uri, updateHelper))
                {
                    // The server's integer status is returned as is, and m_Dirty is cleared
                    // whatever that value is. If an exception is thrown instead, the flags stay
                    // set, so a later Update sends the same fields again.
                    int status = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    m_Dirty = (ChangeFlags)0;
                    return status;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public byte[] GetLicense(Version ver, LicenseType licenseType)
        {
            try
            {
                // The request names exactly one instance: this application's UUID, mapped to the
                // requested version. NonInstances is left null, and the license type enum is sent
                // as its integer value.
                var instances = new Dictionary<Guid, Version>();
                instances.Add(m_Application.ApplicationUuid, ver);
                var getArgs = new GetLicenseArgs()
                {
                    Instances = instances,
                    NonInstances = null,
                    LicenseType = (int)licenseType,
                };

                // This endpoint has no query parameters; the application is identified inside the
                // posted arguments.
                var b = m_Database.GetUriBuilder("/lflicmgr/license/getlicense");

                using (HttpWebResponse response = WebUtils.SendRequest("POST", b.Uri, getArgs))
                {
                    // The reply body is deserialized as a byte array and returned unchanged.
                    return WebUtils.DeserializeFromStream<byte[]>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public Host GetHost()
        {
            try
            {
                // This uses the current local HostID, which may be an edit that has not been saved
                // yet.
                return m_Database.GetHost(m_Application.HostID);
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public ApplicationLimit GetSourceLimit()
        {
            try
            {
                // The lookup uses the local LicenseBlockUuid, which is set by Create or by the
                // record returned from Register.
                return m_Database.GetApplicationLimitByUuid(m_Application.LicenseBlockUuid);
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public List<AccessControlEntry> GetACEs()
        {
            try
            {
                var parameters = new NameValueCollection();
                parameters["uuid"] = m_Application.ApplicationUuid.ToString();
                var b = m_Database.GetUriBuilder("/lflicmgr/application/lookupaces", parameters);

                using (HttpWebResponse response = WebUtils.SendRequest("GET", b.Uri))
                {
                    // The service entries are deserialized and then wrapped one by one in the LMO
                    // AccessControlEntry type, keeping the server's order.
                    List<LicenseManagerService.AccessControlEntry> aces = WebUtils.DeserializeFromStream<List<LicenseManagerService.AccessControlEntry>>(response.GetResponseStream());
                    List<AccessControlEntry> result = new List<AccessControlEntry>();

                    foreach (LicenseManagerService.AccessControlEntry ace in aces)
                    {
                        result.Add(new AccessControlEntry(ace));
                    }

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int SetACEs(List<AccessControlEntry> aces)
        {
            try
            {
                // The wrappers' underlying ACE objects are placed in an array of the same length
                // and order. An empty list sends an empty array.
                LicenseManagerService.AccessControlEntry[] accessControlEntries = new LicenseManagerService.AccessControlEntry[aces.Count];

                for (int i = 0; i < aces.Count; i++)
                {
                    accessControlEntries[i] = aces[i].ACE;
                }

                var parameters = new NameValueCollection();
                parameters["uuid"] = m_Application.ApplicationUuid.ToString();
                var b = m_Database.GetUriBuilder("/lflicmgr/application/setaces", parameters);

                using (HttpWebResponse response = WebUtils.SendRequest("PUT", b.Uri, accessControlEntries))
                {
                    // The server's integer status is returned as is. Nothing local is marked dirty
                    // or cleared here.
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// A missing key reads as 0, so an unallocated resource and one explicitly set to 0 look
        /// the same to callers.
        /// </summary>
        public int GetAllocatedResource(Guid key)
        {
            if (!m_Application.PooledResources.ContainsKey(key))
            {
                return 0;
            }

            return m_Application.PooledResources[key];
        }

        public void AllocateResource(Guid key, int value)
        {
            // The indexer adds the key or overwrites its value. Setting 0 keeps the key rather
            // than removing it.
            m_Application.PooledResources[key] = value;
            m_Dirty |= ChangeFlags.PooledResources;
        }

        public void SetResources(IEnumerable<KeyValuePair<Guid, int>> resources)
        {
            // ToDictionary throws ArgumentException on a duplicate key. If it throws, the old
            // dictionary and m_Dirty are left untouched because the assignment and the flag come
            // after it. The same holds for the Set* methods below.
            m_Application.PooledResources = resources.ToDictionary((x) => x.Key, (x) => x.Value);
            m_Dirty |= ChangeFlags.PooledResources;
        }

        public void SetLicenses(IEnumerable<KeyValuePair<Guid, int>> licenses)
        {
            m_Application.NamedUserLicenses = licenses.ToDictionary((x) => x.Key, (x) => x.Value);
            m_Dirty |= ChangeFlags.NamedUserLicenses;
        }

        public void SetFeatures(IEnumerable<string> features)
        {
            // ToArray takes a snapshot of the sequence at call time, so later changes to the
            // caller's collection are not reflected.
            m_Application.InstanceFeatures = features.ToArray();
            m_Dirty |= ChangeFlags.InstanceFeatures;
        }

        public void SetPublicPortalBlocks(IEnumerable<KeyValuePair<int, int>> blocks)
        {
            m_Application.PublicPortalBlocks = blocks.ToDictionary((x) => x.Key, (x) => x.Value);
            m_Dirty |= ChangeFlags.PublicPortalBlocks;
        }

        public void SetKeyedConcurrentLicenses(IEnumerable<KeyValuePair<Guid, int>> keyedLicenses)
        {
            m_Application.KeyedConcurrentLicenses = keyedLicenses.ToDictionary((x) => x.Key, (x) => x.Value);
            m_Dirty |= ChangeFlags.KeyedConcurrentLicenses;
        }

        /// <summary>
        /// Each member is a distinct power of two, so several changes combine in one value. The 16
        /// members use bits 0 to 15. Update only sends a field that has its own check there, so a
        /// new member also needs a branch in Update.
        /// </summary>
        [Flags]
        enum ChangeFlags
        {
            HostID = 1,
            Comments = 2,
            Version = 4,
            ListeningPort = 8,
            PooledResources = 16,
            NamedUserLicenses = 32,
            PublicPortalBlocks = 64,
            InstanceFeatures = 128,
            KeyedConcurrentLicenses = 256,
            NotificationMask = 512,
            EnableSubscription = 1024,
            NotificationProtocol = 2048,
            NotificationEndpoint = 4096,
            NotificationCustomConfigEnabled = 8192,
            NotificationDeliveryType = 16384,
            LicensingType = 32768,
        }

        /// <summary>
        /// Register replaces this record; the property setters and Set* methods change it in place.
        /// </summary>
        private LicenseManagerService.Application m_Application;
        private Database m_Database;
        /// <summary>
        /// Update reads this value and clears it after a reply; Register also clears it.
        /// </summary>
        private ChangeFlags m_Dirty;
    }
}
