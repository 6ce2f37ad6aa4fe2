/*
 * Manages one identity provider record held by the license manager service through its web
 * endpoints. Create starts an unregistered record with an empty configuration and authentication
 * enabled. Register posts the whole record and stores the ID the service returns, and every later
 * call puts that ID in the query string. Property setters and SetConfiguration mark what changed
 * in m_Dirty and m_DirtyKeys, and Update sends only those fields before clearing the marks. Each
 * request method builds its URI from the Database with an access token and sends one request. It
 * then reads the reply and passes any exception raised in its try block through
 * ConvertLMException.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Obnevio.LicenseManager.LMO
{
    public class IdentityProvider
    {
        /// <summary>
        /// Supplies the base URI and access token for every request. It is also handed to the
        /// certificate and rule wrappers this class builds.
        /// </summary>
        protected Database m_Database;
        /// <summary>
        /// The service-side record. Properties read and write it directly, and Register sends it
        /// whole.
        /// </summary>
        protected LicenseManagerService.IdentityProvider m_IdentityProvider;
        /// <summary>
        /// Configuration keys changed through SetConfiguration. When the Configurations bit is set,
        /// Update sends only these keys' current values.
        /// </summary>
        protected HashSet<string> m_DirtyKeys;

        /// <summary>
        /// Bits of m_Dirty that mark which fields Update must send. The values are distinct powers
        /// of two so several can be set at once, and assigning 0 clears them all.
        /// </summary>
        [Flags]
        enum ChangeFlags
        {
            Name = 1,
            Configurations = 2,
            Host = 4,
            AuthEnabled = 8,
        };
        /// <summary>
        /// Starts at 0, meaning nothing has changed. Setters OR in their bit, and both Register and
        /// Update reset it to 0.
        /// </summary>
        ChangeFlags m_Dirty;
        /// <summary>
        /// Both constructors start it as an empty list, so it is not null after construction.
        /// </summary>
        IEnumerable<TokenSigningCertificate> m_Certificates;

        public Database Database
        {
            get { return m_Database; }
        }

        public int ID
        {
            get { return m_IdentityProvider.ID; }
        }

        public string Name
        {
            get { return m_IdentityProvider.Name; }
            // Like Host and AuthenticationEnabled, this setter stores the value and sets its own
            // bit so the next Update sends it. Setting the same value again still marks it.
            set
            {
                m_IdentityProvider.Name = value;
                m_Dirty |= ChangeFlags.Name;
            }
        }

        public string Host
        {
            get { return m_IdentityProvider.Host; }
            set
            {
                m_IdentityProvider.Host = value;
                m_Dirty |= ChangeFlags.Host;
            }
        }

        public bool AuthenticationEnabled
        {
            get { return m_IdentityProvider.AuthenticationEnabled; }
            set
            {
                m_IdentityProvider.AuthenticationEnabled = value;
                m_Dirty |= ChangeFlags.AuthEnabled;
            }
        }

        /// <summary>
        /// The type has no change flag, so Update never sends it. Of these methods, only Register
        /// sends it, as part of the whole record.
        /// </summary>
        public IdentityProviderType IdentityProviderType
        {
            get { return (IdentityProviderType)m_IdentityProvider.IdentityProviderType; }
            set
            {
                // Once the record has a positive ID, the type can no longer change. This throw
                // happens outside any try, so it is not converted.
                if(m_IdentityProvider.ID > 0)
                {
                    throw new InvalidOperationException();
                }
                m_IdentityProvider.IdentityProviderType = (int)value;
            }
        }

        /// <summary>
        /// Returns the record's dictionary itself as an enumerable. Only SetConfiguration records a
        /// key as changed for Update.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Configurations
        {
            get { return m_IdentityProvider.Configurations; }
        }

        public IEnumerable<TokenSigningCertificate> Certificates
        {
            get { return m_Certificates; }
        }

        /// <summary>
        /// Builds an unregistered record. ID is not assigned here, configurations start empty and
        /// authentication starts enabled.
        /// </summary>
        internal IdentityProvider(Database database)
        {
            m_Database = database;
            m_IdentityProvider = new LicenseManagerService.IdentityProvider();
            m_IdentityProvider.Configurations = new Dictionary<string, string>();
            m_IdentityProvider.AuthenticationEnabled = true;
            m_DirtyKeys = new HashSet<string>();
            m_Certificates = new List<TokenSigningCertificate>();
        }

        /// <summary>
        /// Wraps a record received from the service. Configurations is taken from that record as
        /// given rather than replaced by a new dictionary.
        /// </summary>
        internal IdentityProvider(Database database, LicenseManagerService.IdentityProvider provider)
        {
            m_Database = database;
            m_IdentityProvider = provider;
            m_DirtyKeys = new HashSet<string>();
            m_Certificates = new List<TokenSigningCertificate>();

            // Certificates are wrapped only when the record holds at least one; a null or empty
            // array leaves the empty list. Select is deferred, so each enumeration of Certificates
            // creates new TokenSigningCertificate objects from the array.
            if (provider.Certificates != null && provider.Certificates.Length != 0)
            {
                m_Certificates = provider.Certificates.Select((lmsTsc) =>
                {
                    return new TokenSigningCertificate(database, lmsTsc);
                });
            }
        }

        /// <summary>
        /// Public entry for a new, unregistered provider, since both constructors are internal.
        /// </summary>
        public static IdentityProvider Create(Database database)
        {
            return new IdentityProvider(database);
        }

        /// <summary>
        /// Posts the whole record, stores the integer in the reply as the record's ID and clears
        /// m_Dirty. It returns 0 whenever no exception is thrown.
        /// </summary>
        public int Register()
        {
            try
            {
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/register", null, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("POST", uriBuilder.Uri, m_IdentityProvider))
                {
                    // If the reply cannot be read as an integer, the exception leaves both ID and
                    // m_Dirty unchanged and is converted below.
                    m_IdentityProvider.ID = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    m_Dirty = 0;

                    return 0;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Deletes by ID with no body. It returns -1 when the reply's status code is not a success
        /// code and 0 otherwise, and it leaves ID and all local state untouched.
        /// </summary>
        public int Unregister()
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["id"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/unregister", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("DELETE", uriBuilder.Uri))
                {
                    if (!WebUtils.IsSuccessStatusCode(response.StatusCode))
                    {
                        return -1;
                    }

                    return 0;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Works like Unregister but calls the unregisterex endpoint and sends flags as the request
        /// body. The flag values are passed through unchecked.
        /// </summary>
        public int UnregisterEx(int flags)
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["id"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/unregisterex", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("DELETE", uriBuilder.Uri, flags))
                {
                    if (!WebUtils.IsSuccessStatusCode(response.StatusCode))
                    {
                        return -1;
                    }

                    return 0;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Sends the ID plus each field whose bit is set in m_Dirty, and returns the service's
        /// integer reply. For example, after Name = "A" and SetConfiguration("k", 5), the helper
        /// carries the ID, Name "A" and Configurations {k: "5"}. In that case Host and
        /// AuthenticationEnabled are never assigned on the helper.
        /// </summary>
        public int Update()
        {
            try
            {
                LicenseManagerService.IdentityProviderUpdateHelper updateHelper = new LicenseManagerService.IdentityProviderUpdateHelper();
                updateHelper.ID = m_IdentityProvider.ID;

                // A key set several times appears once in m_DirtyKeys, and only its current value
                // is sent, not each earlier one.
                if ((m_Dirty & ChangeFlags.Configurations) != 0)
                {
                    updateHelper.Configurations = new Dictionary<string, string>();
                    foreach (string key in m_DirtyKeys)
                    {
                        updateHelper.Configurations[key] = m_IdentityProvider.Configurations[key];
                    }
                }
                if ((m_Dirty & ChangeFlags.Name) != 0)
                {
                    updateHelper.Name = m_IdentityProvider.Name;
                }
                if ((m_Dirty & ChangeFlags.Host) != 0)
                {
                    updateHelper.Host = m_IdentityProvider.Host;
                }
                if ((m_Dirty & ChangeFlags.AuthEnabled) != 0)
                {
                    updateHelper.AuthenticationEnabled = m_IdentityProvider.AuthenticationEnabled;
                }

                // The ID goes in the query string as well as in the helper body.
                NameValueCollection query = new NameValueCollection();
                query["id"] = updateHelper.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/update", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, updateHelper))
                {
                    int hresult = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    // Marks are cleared only after the reply has been read. On any exception they
                    // stay, so a later Update sends the same changes again.
                    m_Dirty = 0;
                    m_DirtyKeys.Clear();

                    return hresult;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Fetches this provider's access control entries and wraps each one in an
        /// AccessControlEntry, keeping the order of the reply. An empty reply gives an empty list.
        /// </summary>
        public List<AccessControlEntry> GetACEs()
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["id"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/lookupaces", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri))
                {
                    List<LicenseManagerService.AccessControlEntry> lmsAces = WebUtils.DeserializeFromStream<List<LicenseManagerService.AccessControlEntry>>(response.GetResponseStream());
                    List<AccessControlEntry> aces = new List<AccessControlEntry>();

                    foreach (var ace in lmsAces)
                    {
                        aces.Add(new AccessControlEntry(ace));
                    }

                    return aces; 
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Unwraps each entry's ACE into an array in list order, sends the full array with PUT and
        /// returns the service's integer result. A null list throws inside the try and is converted
        /// like other errors.
        /// </summary>
        public int SetACEs(List<AccessControlEntry> aces)
        {
            try
            {
                var lmsAces = new LicenseManagerService.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; ++i)
                {
                    lmsAces[i] = aces[i].ACE;
                }

                NameValueCollection query = new NameValueCollection();
                query["id"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/setaces", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, lmsAces))
                {
                    int hresult = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    return hresult;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Lists the ADGSRule records the service links to this provider ID, using the providerid
        /// query key rather than id. Each one is wrapped together with the shared Database.
        /// </summary>
        public List<ADGSRule> GetSynchronizationRules()
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["providerid"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/adgs/listrulesbyidentityprovider", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri))
                {
                    List<LicenseManagerService.ADGSRule> lmsRules = WebUtils.DeserializeFromStream<List<LicenseManagerService.ADGSRule>>(response.GetResponseStream());
                    List<ADGSRule> rules = new List<ADGSRule>();

                    foreach (var rule in lmsRules)
                    {
                        rules.Add(new ADGSRule(m_Database, rule));
                    }

                    return rules;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Stores the integer in its string form, so 636 becomes "636", and then marks the key like
        /// any other.
        /// </summary>
        public void SetConfiguration(string key, int value)
        {
            SetConfiguration(key, value.ToString());
        }

        /// <summary>
        /// Sets or replaces the value in the local dictionary and records the key, so the next
        /// Update sends it. Nothing is sent to the service here.
        /// </summary>
        public void SetConfiguration(string key, string value)
        {
            m_IdentityProvider.Configurations[key] = value;
            m_Dirty |= ChangeFlags.Configurations;
            m_DirtyKeys.Add(key);
        }

        /// <summary>
        /// Reads the SAML settings for this ID and wraps the service record in a SamlSettings.
        /// </summary>
        public SamlSettings GetSamlSettings()
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["id"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/lookupsamlsettings", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri))
                {
                    LicenseManagerService.SamlSettings lmSamlSettings = WebUtils.DeserializeFromStream<LicenseManagerService.SamlSettings>(response.GetResponseStream());
                    return new SamlSettings(lmSamlSettings);
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Rejects settings whose ProviderID differs from this provider's ID before any request is
        /// made, for example settings read from provider 3 passed to provider 5. That throw is
        /// outside the try, so it is not converted. The settings object itself becomes the request
        /// body.
        /// </summary>
        public int SetSamlSettings(SamlSettings settings)
        {
            if (settings.ProviderID != m_IdentityProvider.ID)
            {
                throw new InvalidOperationException();
            }

            try
            {
                NameValueCollection query = new NameValueCollection();
                query["id"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/setsamlsettings", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, settings))
                {
                    int hresult = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    return hresult;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Unwraps each ClaimMapping to its service record in list order and sends the array keyed
        /// by providerid. It returns the service's integer result.
        /// </summary>
        public int SetClaimMappings(List<ClaimMapping> claimMappings)
        {
            try
            {
                LicenseManagerService.ClaimMapping[] lmsClaimMappings = claimMappings.Select((cm) =>
                {
                    return cm.Mapping;
                }).ToArray();

                NameValueCollection query = new NameValueCollection();
                query["providerid"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/setclaimmappings", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, lmsClaimMappings))
                {
                    int hresult = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    return hresult;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Uses the samlproviderid query key and passes the list to SendRequest as given, without
        /// unwrapping it to service records.
        /// </summary>
        public int SetProxiedProviders(List<ProxyFederatedProvider> proxiedProviders)
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["samlproviderid"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/setproxiedproviders", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, proxiedProviders))
                {
                    int hresult = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    return hresult;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Builds the query first, then unwraps each SamlContact to its record in list order. A
        /// null list or a null element throws inside the try and is converted.
        /// </summary>
        public int SetSamlContacts(List<SamlContact> samlContacts)
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["providerid"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/setsamlcontacts", query, useAccessToken: true);

                LicenseManagerService.SamlContact[] lmsSamlContacts = samlContacts.Select((sc) =>
                {
                    return sc.Contact;
                }).ToArray();

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, lmsSamlContacts))
                {
                    int hresult = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    return hresult;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Wraps the user name and password in BasicAuthCredentials and sends them as the PUT body
        /// keyed by providerid. It returns the service's integer result.
        /// </summary>
        public int SetScimCredentials(string username, string password)
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["providerid"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/setscimcredentials", query, useAccessToken: true);

                BasicAuthCredentials credentials = new BasicAuthCredentials(username, password);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, credentials))
                {
                    int hresult = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    return hresult;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Checks ProviderID against this ID before sending, as SetSamlSettings does. A mismatch
        /// throws the same unconverted InvalidOperationException.
        /// </summary>
        public int SetScimSettings(ScimSettings settings)
        {
            if (settings.ProviderID != m_IdentityProvider.ID)
            {
                throw new InvalidOperationException();
            }

            try
            {
                NameValueCollection query = new NameValueCollection();
                query["providerid"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/setscimsettings", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, settings))
                {
                    int hresult = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    return hresult;
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Deserializes the reply straight into the public ScimSettings type, unlike
        /// GetSamlSettings, which wraps a service record.
        /// </summary>
        public ScimSettings GetScimSettings()
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["providerid"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/lookupscimsettings", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<ScimSettings>(response.GetResponseStream());
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Does not use this provider's ID, so it can run before Register. The metadata text is
        /// posted as the body, and the parsed result is wrapped in SamlMetadata.
        /// </summary>
        public SamlMetadata ParseSamlIdPMetadata(string metadata)
        {
            try
            {
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/parsesamlmetadata", null, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("POST", uriBuilder.Uri, metadata))
                {
                    LicenseManagerService.SamlMetadata lmsMetadata = WebUtils.DeserializeFromStream<LicenseManagerService.SamlMetadata>(response.GetResponseStream());
                    return new SamlMetadata(lmsMetadata);
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Sends the parameters with PUT for this ID and returns the metadata text held in the
        /// reply.
        /// </summary>
        public string GenerateSpMetadata(SamlMetadataParameters param)
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                query["id"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/generatespmetadata", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, param))
                {
                    return WebUtils.DeserializeFromStream<string>(response.GetResponseStream());
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Only exceptions report a failed connection test. Nothing is read from the response, and
        /// the response is disposed at once.
        /// </summary>
        public void TestLdapConnection()
        {
            try
            {
                NameValueCollection query = new NameValueCollection();
                // The query key here is providerid, not id.
                query["providerid"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/testldapconnection", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri))
                {
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }

        /// <summary>
        /// Each dictionary entry becomes one SID/name pair, with the key as the SID and the value
        /// as the name. An empty dictionary sends an empty array. The response is disposed at once.
        /// </summary>
        public void CacheDirectoryGroups(Dictionary<string, string> groupsSidName)
        {
            try
            {
                LicenseManagerService.SidAndName[] lmsSidAndNames = groupsSidName.Select((g) =>
                {
                    return new LicenseManagerService.SidAndName() { SID = g.Key, Name = g.Value };
                }).ToArray();

                NameValueCollection query = new NameValueCollection();
                query["providerid"] = m_IdentityProvider.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/identityprovider/cacheidpdirgroups", query, useAccessToken: true);

                using (System.Net.HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, lmsSidAndNames))
                {
                }
            }
            catch (Exception e)
            {
                throw e.ConvertLMException();
            }
        }
    }
}
