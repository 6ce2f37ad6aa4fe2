using Obnevio.LicenseManager.LMO.LicenseManagerService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Describes licensing information for a client
    /// </summary>
    public class MasterLicense
    {
        /// <summary>
        /// Client-side view of a master license. Most properties pass straight through to the
        /// service object. Application limits, keyed licenses and user licenses are wrapped once,
        /// when the object is built.
        /// </summary>
        private Obnevio.LicenseManager.LMO.LicenseManagerService.MasterLicense m_MasterLicense;
        private Dictionary<Guid, ApplicationLimit> m_ApplicationLimits;
        private List<KeyedConcurrentLicense> m_KeyedConcurrentLicenses;
        private List<UserLicense> m_UserLicenses;

        /// <value>The GUID of the license site.</value>
        public Guid SiteGuid => m_MasterLicense.SiteGuid;

        /// <value>The date that the license expires.</value>
        public DateTime? Expiration => m_MasterLicense.Expiration;

        /// <value>The bitmask describing all valid features allowed on this license.</value>
        public int LicenseFeaturesMask => m_MasterLicense.LicenseFeaturesMask;

        /// <summary>
        /// ACL ID.
        /// </summary>
        public string HostID => m_MasterLicense.HostID;

        /// <summary>
        /// License Manager host fingerprint.
        /// </summary>
        public string HostFingerprint => m_MasterLicense.HostFingerprint;

        /// <summary>
        /// Encrypted master serial number.
        /// </summary>
        public string EncryptedKey => m_MasterLicense.EncryptedKey;

        /// <summary>
        /// End user is the user that ordered the license.
        /// </summary>
        public string User => m_MasterLicense.User;

        /// <summary>
        /// Company is the company name that ordered the license.
        /// </summary>
        public string Company => m_MasterLicense.Company;

        /// <summary>
        /// An ordering of license type GUIDs representing in which specific order the server will
        /// display the application license limits in the 'experienced user' information section.
        /// If this is null, the order is in an undefined order.
        /// </summary>
        public Guid[] LicenseTypeOrder => m_MasterLicense.LicenseTypeOrder;

        /// <summary>
        /// List of domains authorized to use the Obnevio Server product.
        /// </summary>
        public List<string> DomainNames => m_MasterLicense.DomainNames.ToList();

        /// <summary>
        /// A dictionary of GUIDS representing license types for **non-full** named user licenses
        /// mapped to application pooled resource UUIDs. This value was previously a map of
        /// LicenseType enum to *int* in the v9.1 and earlier. This value is no longer set
        /// and is null.
        /// </summary>
        public Dictionary<Guid, int> NamedUserLicenses => m_MasterLicense.NamedUserLicenses;

        /// <summary>
        /// A dictionary of GUIDS representing license types for **non-full** named user licenses
        /// mapped to user license name.
        /// This value was previously a dictionary of LicenseType enum to string in the v9.1 and
        /// earlier. This value is no longer set and is null.
        /// </summary>
        public Dictionary<Guid, string> UserLicenseNames => m_MasterLicense.UserLicenseNames;

        /// <summary>
        /// A dictionary of GUIDs representing license types for named user licenses mapped to an array
        /// of strings. The strings are the denoted in/out privileges that the license allows.
        /// Currently, only Server and Repository Named User Licenses have privileges.
        /// Full Named User License privileges are determined by LicenseFeaturesMask;
        /// Retrieval Named User License privileges are determined by ApplicationLimits.
        /// </summary>
        public Dictionary<Guid, string[]> Restrictions => m_MasterLicense.Restrictions;

        /// <summary>
        /// A list of values representing each named user license denoting the privileges and expiration
        /// the licenses allows.
        /// </summary>
        public List<UserLicense> UserLicenses => m_UserLicenses;

        /// <summary>
        /// A list of all ApplicationLimit instances in the master license mapped by the server
        /// uuids to which the limits belong.
        /// </summary>
        public Dictionary<Guid, ApplicationLimit> ApplicationLimits => m_ApplicationLimits;
        /// <summary>
        /// These read NamedUserLicenses, which the property comment above describes as no longer
        /// set and null. In that case GetNamedLicenseLimit throws instead of returning null.
        /// </summary>
        public int? FullNamedUsers => GetNamedLicenseLimit(WellKnownLicenseType.Full);
        public int? RetrievalNamedUsers => GetNamedLicenseLimit(WellKnownLicenseType.Retrieval);
        public int? RestrictedNamedUsers => GetNamedLicenseLimit(WellKnownLicenseType.Restricted);

        /// <summary>
        /// A list of string names of all the features that are part of the LicenseFeaturesMask
        /// to be consumed by non-.NET applications to check for enabled features.
        /// </summary>
        public string[] Features => m_MasterLicense.Features;

        /// <summary>
        /// Mappings for public portal block sizes to license GUIDs so that clients
        /// can identify which GUID to add when uploading a LFLicX file
        /// for a specific number of public accounts.
        /// </summary>
        public Dictionary<Guid, Dictionary<int, Guid>> PublicPortalBlockSizeToGuid => m_MasterLicense.PublicPortalBlockSizeToGuidMap;

        /// <summary>
        /// Mappings for tallied features to gets GUIDs consumers can use to identify a specific
        /// tallied feature. The K1 is the reference
        /// GUID for the parent Adjustable License and K2 is the name of the tallied feature.
        /// For example, { ProdCloud --> { 'Capture Count' --> ProdCloud.GUID } }.
        /// </summary>
        public Dictionary<Guid, Dictionary<string, Guid>> TalliedFeatureNameToGuid => m_MasterLicense.TalliedFeatureNameToGuidMap;

        /// <summary>
        /// Mappings for tallied features. The K1 is the reference
        /// GUID for the parent Adjustable License and the K2 is the new GUID for the tallied feature,
        /// The string is the name of the tallied feature.
        /// For example, { ProdCloud --> { ProdCloud.GUID --> 'Capture Count' } }
        /// </summary>
        public Dictionary<Guid, Dictionary<Guid, string>> TalliedFeatureGuidToName => m_MasterLicense.TalliedFeatureGuidToNameMap;

        /// <summary>
        /// Key mapped. Each contains a key, restriction, full license, and retrieval license.
        /// This value is null when there are no keyed concurrent licenses.
        /// </summary>
        public List<KeyedConcurrentLicense> KeyedConcurrentLicenses => m_KeyedConcurrentLicenses;

        /// <summary>
        /// Each collection starts out empty and is filled only when the service value is non-null.
        /// So the three wrapped collections are never null, even where their property comments say
        /// they may be.
        /// </summary>
        internal MasterLicense(Obnevio.LicenseManager.LMO.LicenseManagerService.MasterLicense masterLicense, Database database)
        {
            m_MasterLicense = masterLicense;
            m_ApplicationLimits = new Dictionary<Guid, ApplicationLimit>();

            if (masterLicense.ApplicationLimits != null)
            {
                foreach (var kv in masterLicense.ApplicationLimits)
                {
                    // The indexer assigns, so a repeated key would keep the last value instead of
                    // throwing.
                    m_ApplicationLimits[kv.Key] = new ApplicationLimit(kv.Value, database);
                }
            }

            m_KeyedConcurrentLicenses = new List<KeyedConcurrentLicense>();

            if (masterLicense.KeyedConcurrentLicenses != null)
            {
                foreach (var keyedLicense in masterLicense.KeyedConcurrentLicenses)
                {
                    m_KeyedConcurrentLicenses.Add(new KeyedConcurrentLicense(keyedLicense));
                }
            }

            // Replaced below when the service list exists; otherwise it stays empty.
            m_UserLicenses = new List<UserLicense>();
            if (masterLicense.UserLicenses != null)
            {
                m_UserLicenses = masterLicense.UserLicenses.Select(ul =>
                {
                    return new UserLicense(ul);
                }).ToList();
            }
        }

        /// <summary>
        /// Gets the number of named user licenses of the specified type. Returns null if the
        /// key is not found.
        /// </summary>
        /// <param name="key">The key for the dictionary to return.</param>
        /// <returns>The number of named user licenses of the specified type. Null if the key
        /// is not found.</returns>
        public int? GetNamedLicenseLimit(Guid key)
        {
            // Returns null when the key is absent. If the dictionary itself is null, ContainsKey
            // throws.
            int? ret = null;
            if (m_MasterLicense.NamedUserLicenses.ContainsKey(key))
            {
                ret = m_MasterLicense.NamedUserLicenses[key];
            }
            return ret;
        }
    }

    /// <summary>
    /// Describes licensing information for an application for the MasterLicense
    /// </summary>
    public class ApplicationLimit
    {
        /// <summary>
        /// Wraps one application's limits from the master license. The resource-count properties
        /// read PooledResources through GetLimit.
        /// </summary>
        private Database m_Database;
        private Obnevio.LicenseManager.LMO.LicenseManagerService.ApplicationLimit m_ApplicationLimit;
        private SubscriptionProtocol[] m_SubscriptionProtocols;

        /// <value>Identifier for this application limit</value>
        public int ProductID => m_ApplicationLimit.ProductID;

        /// <value>Name of this limited application</value>
        public string Name => m_ApplicationLimit.Name;

        /// <value>GUID for the application limit</value>
        public Guid Uuid => m_ApplicationLimit.Uuid;

        /// <value>Version string; the Minimum- and MaximumVersion properties will be null if this property is set.
        /// The client should only try to lease a license for the specified version.</value>
        public string Version => m_ApplicationLimit.Version;

        /// <value>The earliest application version for which a license should be leased</value>
        public string MinimumVersion => m_ApplicationLimit.MinimumVersion;

        /// <value>The latest application version for which a license should be leased</value>
        public string MaximumVersion => m_ApplicationLimit.MaximumVersion;

        /// <value>Serial number or Order Number for Subscription Advantage</value>
        public string Serial => m_ApplicationLimit.Serial;

        /// <value>Expiration date for end-user license agreement</value>
        public DateTime? Expiration => m_ApplicationLimit.Expiration;  //should always be set

        /// <value>Maximum number of pages that can be processed with licenses from this limit</value>
        public int? PageLimit => m_ApplicationLimit.PageLimit;  //can be null

        /// <value>
        /// Maximum number of executable instances that may run simultaneously; null means there is
        /// no limit
        /// </value>
        public int? Instances => m_ApplicationLimit.Instances;  //can be null

        /// <value>Number of database licenses available</value>
        public int? Databases => GetLimit(WellKnownResourceType.Databases);  //can be null

        /// <value>
        /// Maximum number of clients that may use .NET Server full client functionality; can be null
        /// if the details are in the named user licenses instead
        /// </value>
        public int? FullUsers => GetLimit(WellKnownResourceType.FullConcurrentUsers);

        /// <value>
        /// Maximum number of clients that may use .NET Server Retrieval Only client functionality;
        /// null means it is not limited.
        /// </value>
        public int? RetrievalUsers => GetLimit(WellKnownResourceType.RetrievalConcurrentUsers);

        /// <value>
        /// Maximum number of public portal licenses of a single block size that can be leased at
        /// any given moment; null means the product is not licensed for any public portal block resources.
        /// </value>
        public int? PublicPortalCpus => GetLimit(WellKnownResourceType.PublicPortalCpus);

        /// <value>
        /// Maximum number of public portal licenses of another single block size that can be leased at
        /// any given moment; null means the product is not licensed for any additional
        /// public portal block resources and the value will always be null if the previous block size
        /// is null.
        /// </value>
        public int? PublicPortalDualCpus => GetLimit(WellKnownResourceType.PublicPortalDualCpus);

        /// <value>
        /// Maximum number of public portal licenses of a third single block size that can be leased
        /// at any given moment; null means the product is not licensed for any additional
        /// public portal block resources and the value will always be null if the previous block size
        /// is null.
        /// </value>
        public int? PublicPortalMultiCpus => GetLimit(WellKnownResourceType.PublicPortalMultiCpus);

        /// <value>
        /// Maximum number of active unique users for Public Portal
        /// </value>
        public int? PublicPortalUsers => GetLimit(WellKnownResourceType.PublicPortalUsers);

        /// <value>
        /// Number of user security licenses; null means the product is not licensed for this feature.
        /// </value>
        public int? SecurityProfiles => GetLimit(WellKnownResourceType.SecurityProfiles);

        /// <value>Maximum number of Agenda Manager seats granted in the application limit.</value>
        public int? AgendaManagerProfiles => GetLimit(WellKnownResourceType.AgendaManagerProfiles);

        /// <value>
        /// User-defined dictionary of pooled resources. Keys may be the GUIDs of licenses,
        /// one of the keys in the WellKnownResourceType enumeration, or any other unique GUID
        /// used for management and accounting of pools.
        /// </value>
        public Dictionary<Guid, int> PooledResources => m_ApplicationLimit.PooledResources;

        /// <value>
        /// Specifies whether this license limit requires a peer to exist in current connected network;
        /// used for testing and validation only.
        /// </value>
        public bool RequiresConn => m_ApplicationLimit.RequiresConn;

        /// <value>
        /// Specifies whether this license limit accepts a peer to exist in current connected network;
        /// used for testing and validation only.
        /// </value>
        public bool AcceptConns => m_ApplicationLimit.AcceptConns;

        /// <value>
        /// True if this application limit is bound to this particular instance; false otherwise.
        /// </value>
        public bool RequiresFingerprint => m_ApplicationLimit.RequiresFingerprint;

        /// <value>
        /// True if requested serial numbers must be unique across all instances of this application; false otherwise.
        /// </value>
        public bool RequiresUniqueSerial => m_ApplicationLimit.RequiresUniqueSerial;

        /// <value>
        /// Specifies whether this application is required to be approved manually for registration.
        /// </value>
        public bool NoRegistration => m_ApplicationLimit.NoRegistration;

        /// <value>
        /// Specifies whether to count features when more than one application registers with the
        /// same FL Server.
        /// </value>
        public bool TallyFeatures => m_ApplicationLimit.TallyFeatures;

        /// <value>
        /// Specifies whether this Repository name user license has  nonadditive named user
        /// licenses; the only supported value so far is FdtLfServer.
        /// </value>
        public bool NoNamedUsers => m_ApplicationLimit.NoNamedUsers;

        /// <value>
        /// Specifies whether Repository submitters are allowed with non-Full Repository Named User
        /// Licenses.
        /// The only supported value so far is FdtLfServer.
        /// </value>
        public bool AllowSubmitterUsers => m_ApplicationLimit.AllowSubmitterUsers;

        /// <value>
        /// Specifies whether Repository named users can be of any Repository module; false
        /// specifies that they must be homogeneous. The only supported value so far is
        /// FdtLfServer.
        /// </value>
        public bool AllowRepositoryNamedUsers => m_ApplicationLimit.AllowRepositoryNamedUsers;

        /// <value>
        /// Specifies whether this application limit can be in a License Manager network with other
        /// applications possessing a PublicPortalCount.
        /// </value>
        public bool AllowMultiplePublicPortalBlocks => m_ApplicationLimit.AllowMultiplePublicPortalBlocks;

        /// <value>
        /// Defines if this application's license limit is part of a keyed limit list or not.
        /// </value>
        public bool AllowKeyedConcurrentLicenses => m_ApplicationLimit.AllowKeyedConcurrentLicenses;

        /// <value>
        /// Defines if this application's master license can have a user license limit set by
        /// a *.lflic file.
        /// </value>
        public bool AllowfLfLic => m_ApplicationLimit.AllowLfLic;

        /// <value>
        /// Defines if this application's master license can have a user license limit set by
        /// a *.lflicx file.
        /// </value>
        public bool AllowLfLicx => m_ApplicationLimit.AllowLfLicx;

        /// <value>
        /// Feature flags that allow the application to support new constructs or ensure valid
        /// interop between new and old versions.
        /// </value>
        public Dictionary<string, int?> Features => m_ApplicationLimit.Features;

        /// <value>Mapping of bundle names to the list of modules in that bundle.</value>
        public Dictionary<string, string[]> Bundles => m_ApplicationLimit.Bundles;

        /// <value>List of add-ons (use "0") for each add-on purchased that is licensed for this product.</value>
        public string[] AddOns => m_ApplicationLimit.AddOns; //can be null

        /// <value>List of modules that are licensed for this product.</value>
        public string[] Modules => m_ApplicationLimit.Modules; //can be null

        /// <value>List of subscription protocols</value>
        public SubscriptionProtocol[] SubscriptionProtocols => m_SubscriptionProtocols;

        /// <value>List of SCCD Link IDs for this application UUID.</value>
        public Guid[] LicenseLinks => m_ApplicationLimit.LicenseLinks; //can be null

        /// <value>
        /// A dictionary of public portal license block sizes mapped their frequency in the master.
        /// </value>
        public Dictionary<int, int> PublicPortalBlocks => m_ApplicationLimit.PublicPortalBlocks;

        /// <summary>
        /// SubscriptionProtocols must be non-null, because its length is read directly. An empty
        /// array gives an empty wrapper array.
        /// </summary>
        internal ApplicationLimit(Obnevio.LicenseManager.LMO.LicenseManagerService.ApplicationLimit limit, Database database)
        {
            m_ApplicationLimit = limit;
            m_Database = database;
            m_SubscriptionProtocols = new SubscriptionProtocol[limit.SubscriptionProtocols.Length];
            for (int i = 0; i < limit.SubscriptionProtocols.Length; i++)
            {
                m_SubscriptionProtocols[i] = new SubscriptionProtocol(limit.SubscriptionProtocols[i]);
            }
        }

        /// <summary>
        /// Determines whether or not the application is licensed to run this particular version.
        /// </summary>
        /// <param name="ver">The version to check if this limited application license allows.</param>
        /// <returns>Whether or not this limited application license allows the specified version.</returns>
        public bool CanLicenseVersion(Version ver)
        {
            // An exact Version takes priority over the min/max range. Version equality compares
            // every component, so "10.2" does not match 10.2.0.
            if (!string.IsNullOrEmpty(m_ApplicationLimit.Version))
                return (ver == new Version(m_ApplicationLimit.Version));

            // Missing bounds fall back to 1.0 and 999.999. For example, with no bounds 10.2 passes
            // and 0.9 fails. Strings that are not valid versions make the Version constructor
            // throw.
            Version minVer, maxVer;

            if (string.IsNullOrEmpty(m_ApplicationLimit.MinimumVersion))
                minVer = new Version(1, 0);
            else
                minVer = new Version(m_ApplicationLimit.MinimumVersion);

            if (string.IsNullOrEmpty(m_ApplicationLimit.MaximumVersion))
                maxVer = new Version(999, 999);
            else
                maxVer = new Version(m_ApplicationLimit.MaximumVersion);

            // Both ends are inclusive.
            return (minVer <= ver) && (ver <= maxVer);
        }

        /// <summary>
        /// Gets the license data for the specified version.
        /// </summary>
        /// <param name="ver">The version to lease a License object from the server.</param>
        /// <param name="licenseType">The type of license for the consumer</param>
        public byte[] GetLicense(Version ver, LicenseType licenseType)
        {
            // Asks the server for a license blob for this limit's UUID at the given version. No
            // instance-based limits are sent.
            try
            {
                Dictionary<Guid, Version> nonInstances = new Dictionary<Guid, Version>();
                nonInstances.Add(m_ApplicationLimit.Uuid, ver);
                GetLicenseArgs args = new GetLicenseArgs
                {
                    Instances = null,
                    NonInstances = nonInstances,
                    LicenseType = (int)licenseType
                };
                System.UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/" + "license/getlicense");
                using (System.Net.HttpWebResponse webResponse = WebUtils.SendRequest("POST", builder.Uri, args))
                {
                    return WebUtils.DeserializeFromStream<byte[]>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Gets the limit stored in the <see cref="PooledResources">PooledResources</see> dictionary for the specified
        /// GUID.
        /// </summary>
        /// <param name="key">The key from the PooledResources dictionary to retrieve.</param>
        /// <returns>The value in the PooledResources dictionary mapped to the specified key, null if the
        /// specified key was not found.</returns>
        public int? GetLimit(Guid key)
        {
            // Returns null when the key is absent, which lets the typed properties report "not
            // licensed" or "unlimited". If PooledResources is null, this throws.
            int? ret = null;
            if (m_ApplicationLimit.PooledResources.ContainsKey(key))
            {
                ret = m_ApplicationLimit.PooledResources[key];
            }
            return ret;
        }
    }

    /// <summary>
    /// Describes licensing information for SubscriptionProtocol for an ApplicationLimit.
    /// </summary>
    public class SubscriptionProtocol
    {
        /// <summary>
        /// Read-only wrapper around a single subscription protocol entry.
        /// </summary>
        private Obnevio.LicenseManager.LMO.LicenseManagerService.SubscriptionProtocol m_SubscriptionProtocol;

        /// <value>Default port used for subscription protocol.
        /// In future versions, the user might not be allowed to change the default port.
        /// Presently, this is only the default port when displaying subscription configuration.</value>
        public int DefaultPort => m_SubscriptionProtocol.DefaultPort;

        /// <value>Specifies subscription protocol.</value>
        public SubscriptionProtocolType SubscriptionProtocolType => (SubscriptionProtocolType) m_SubscriptionProtocol.ProtocolType;

        /// <summary>
        /// Stores the service object as is. The protocol type is cast from its integer value each
        /// time it is read.
        /// </summary>
        internal SubscriptionProtocol(Obnevio.LicenseManager.LMO.LicenseManagerService.SubscriptionProtocol protocol)
        {
            m_SubscriptionProtocol = protocol;
        }
    }

    /// <summary>
    /// Denotes information for keyed concurrent licenses.
    /// </summary>
    public class KeyedConcurrentLicense
    {
        /// <summary>
        /// Read-only wrapper around a keyed concurrent license entry.
        /// </summary>
        private Obnevio.LicenseManager.LMO.LicenseManagerService.KeyedConcurrentLicense m_KeyedConcurrentLicense;

        /// <value>The number of full Obnevio Server licenses.</value>
        public int FullLicenseCount => m_KeyedConcurrentLicense.FullLicenseCount;

        /// <value>The GUID for the full Obnevio Server license.</value>
        public Guid FullLicenseGuid => m_KeyedConcurrentLicense.FullLicenseUuid;

        /// <value>The guid for the license.</value>
        public string Key => m_KeyedConcurrentLicense.Key;

        /// <value>The restrictions for the Obnevio license.</value>
        public string[] Restrictions => m_KeyedConcurrentLicense.Restrictions;

        /// <value>The number of retrieval only licenses.</value>
        public int RetrievalLicenseCount => m_KeyedConcurrentLicense.RetrievalLicenseCount;

        /// <value>The GUID for the reatrival only license.</value>
        public Guid RetrievalLicenseGuid => m_KeyedConcurrentLicense.RetrievalLicenseUuid;

        internal KeyedConcurrentLicense(Obnevio.LicenseManager.LMO.LicenseManagerService.KeyedConcurrentLicense license)
        {
            m_KeyedConcurrentLicense = license;
        }
    }

    /// <summary>
    /// Represents the specific license values for a named user license.
    /// </summary>
    public class UserLicense
    {
        /// <summary>
        /// Wraps one named user license. The restrictions are copied into a list when the object is
        /// built.
        /// </summary>
        private Obnevio.LicenseManager.LMO.LicenseManagerService.UserLicense m_UserLicense;
        private List<string> m_Restrictions;

        /// <value>The guid of the named user license.</value>
        public Guid Guid => m_UserLicense.Guid;

        /// <value>Name of the full named user license.</value>
        public string Name => m_UserLicense.Name;

        /// <value>Number of full named user license instances.</value>
        private int Instances => m_UserLicense.Instances;

        /// <value>Expiration date of the full named user license.</value>
        public DateTime? Expiration => m_UserLicense.Expiration;

        /// <value>Restriction list.</value>
        public List<string> Restrictions => m_Restrictions;

        internal UserLicense(Obnevio.LicenseManager.LMO.LicenseManagerService.UserLicense license)
        {
            m_UserLicense = license;
            // A null restriction array becomes an empty list, so Restrictions is never null. The
            // copy is not linked to the service array.
            m_Restrictions = (license.Restrictions == null) ? new List<string>(): license.Restrictions.ToList();
        }
    }

    /// <summary>
    /// Mediator between Thinclient and Obnevio License Manager (same as MasterLicenseRenewalInfo,
    /// but database-connected)
    /// </summary>
    public class MasterLicenseRenewalInfo
    {
        /// <summary>
        /// Result of a master license renewal: the license blob, its status and when the renewal
        /// happened.
        /// </summary>
        private byte[] m_MasterLicenseData;
        private LicenseRenewalStatus m_Status;
        private DateTime m_RenewalTime;

        /// <value>Blob of the newly renewed master license</value>
        public byte[] MasterLicenseData => m_MasterLicenseData;

        /// <value>Status of the license renewal</value>
        public LicenseRenewalStatus Status => m_Status;

        /// <value>Date and time to when the license was renewed</value>
        public DateTime RenewalTime => m_RenewalTime;

        /// <summary>
        /// Mediator between Thinclient and Obnevio License Manager
        /// </summary>
        /// <param name="masterLicense">Master license generated by online renewal process.</param>
        /// <param name="status">Status of the renewal transaction.</param>
        /// <param name="renewalTime">Date and time of when the license was renewed.</param>
        /// <param name="database">Database.</param>
        public MasterLicenseRenewalInfo(byte[] masterLicense, Database database, LicenseRenewalStatus status, DateTime renewalTime)
        {
            // The database argument is accepted but not stored.
            m_MasterLicenseData = masterLicense;
            m_Status = status;
            m_RenewalTime = renewalTime;
        }

        /// <summary>
        /// Mediator between Thinclient and Obnevio License Manager
        /// </summary>
        /// <param name="masterLicenseRenewalInfo">Master license renewal info.</param>
        /// <param name="database">Database.</param>
        public MasterLicenseRenewalInfo(Obnevio.LicenseManager.LMO.LicenseManagerService.MasterLicenseRenewalInfo masterLicenseRenewalInfo, Database database)
        {
            // Rejects null at once instead of failing later on a member access.
            if (masterLicenseRenewalInfo == null)
            {
                throw new ArgumentNullException();
            }
            m_MasterLicenseData = masterLicenseRenewalInfo.MasterLicense;
            m_RenewalTime = masterLicenseRenewalInfo.RenewalTime;
            // The integer status is cast without checking, so a value that is not defined in the
            // enum is kept as is.
            m_Status = (LicenseRenewalStatus)masterLicenseRenewalInfo.Status;
        }
    }
}
