/*
 * Models a license-manager user on the client by wrapping a service User record. Each property
 * change is recorded in a dirty mask, so Update sends only the fields that were set. Most server
 * calls follow one pattern: build query values from the ID or SID, get a URI from the Database,
 * send an HTTP request through WebUtils, deserialize the reply, and convert any exception through
 * Utils.ConvertLMException. User.Create picks the concrete subclass from the record's flag bits,
 * and subclasses supply passwords and extended-attribute lookup. Register, Update, SelfRegister
 * and LicenseRequest clear the dirty mask only after a reply has been deserialized.
 */
namespace Obnevio.LicenseManager.LMO {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Net;

    public abstract class User : ITrustee {
        protected Database m_Database;
        /// <summary>
        /// Every property getter and setter goes straight to this record; Register and
        /// User.Create-built instances replace or share it as described at those points.
        /// </summary>
        protected LicenseManagerService.User m_User;
        /// <summary>
        /// Bitmask of ChangeFlags raised by property setters and read by BuildUserUpdateHelper;
        /// reset to zero after a completed Register, Update, SelfRegister or LicenseRequest.
        /// </summary>
        protected ChangeFlags m_Dirty;

        public abstract Dictionary<string, TrusteeAttributes> GetTrusteeAttributesEx();

        public Database Database {
            get { return m_Database; }
        }

        public int ID {
            get { return m_User.ID; }
        }

        /// <summary>
        /// Assigning the SID raises no change flag; Register sends it as part of the whole record,
        /// while BuildUserUpdateHelper has no field for it.
        /// </summary>
        public string SIDString {
            get { return m_User.SIDString; }
            protected set { m_User.SIDString = value; }
        }

        public string Name {
            get { return m_User.Name; }
            protected set {
                m_User.Name = value;
                m_Dirty |= ChangeFlags.Name;
            }
        }

        public string SamlNameID {
            get { return m_User.SamlNameID; }
            protected set {
                m_User.SamlNameID = value;
                m_Dirty |= ChangeFlags.SamlNameID;
            }
        }

        public string DisplayName {
            get { return m_User.DisplayName; }
        }

        public string UPN {
            get { return m_User.UPN; }
        }

        public string Comments {
            get { return m_User.Comments; }
            set {
                m_User.Comments = value;
                m_Dirty |= ChangeFlags.Comments;
            }
        }

        public Guid[] Licenses {
            get { return m_User.Licenses; }
            set {
                m_User.Licenses = value;
                m_Dirty |= ChangeFlags.Licenses;
            }
        }

        public int ContainerID {
            get { return m_User.ContainerID; }
            set {
                m_User.ContainerID = value;
                m_Dirty |= ChangeFlags.ContainerID;
            }
        }

        public string ContainerName {
            get {
                // Container ID 1 is shown with the localized root-container name from resources
                // instead of the name stored on the record; any other ID returns the stored name.
                if (m_User.ContainerID != 1) {
                    return m_User.ContainerName;
                }
                return Resources.Resource.ROOT_CONTAINER;
            }
        }

        public string Namespace {
            get { return m_User.Namespace; }
        }

        public int IdentityProviderID {
            get { return m_User.ProviderID; }
            protected set {
                m_User.ProviderID = value;
                m_Dirty |= ChangeFlags.ProviderID;
            }
        }

        /// <summary>
        /// Raw UserFlags bit set; every boolean flag property below writes through this setter, so
        /// toggling any one of them marks the whole Flags value as changed, and Update sends it in
        /// full.
        /// </summary>
        public int Flags {
            get { return m_User.Flags; }
            set {
                m_User.Flags = value;
                m_Dirty |= ChangeFlags.Flags;
            }
        }

        public bool HasMfaSecret {
            get { return m_User.HasMfaSecret; }
        }

        public bool UseOwnAuditMask {
            get { return GetFlag(UserFlags.UseOwnAudit); }
            set { SetFlag(value, UserFlags.UseOwnAudit); }
        }

        public bool Protected {
            get { return GetFlag(UserFlags.Protected); }
            set { SetFlag(value, UserFlags.Protected); }
        }

        /// <summary>
        /// Inverted view of the Disabled bit: setting Enabled to false sets the bit, and setting it
        /// to true clears it.
        /// </summary>
        public bool Enabled {
            get { return !GetFlag(UserFlags.Disabled); }
            set { SetFlag(!value, UserFlags.Disabled); }
        }

        public bool MfaRequired {
            get { return GetFlag(UserFlags.MfaRequired); }
            set { SetFlag(value, UserFlags.MfaRequired); }
        }

        public bool UseOwnMfaSetting {
            get { return GetFlag(UserFlags.UseOwnMfaSetting); }
            set { SetFlag(value, UserFlags.UseOwnMfaSetting); }
        }

        public bool IsApplicationAccount {
            get { return GetFlag(UserFlags.ApplicationAccount); }
        }

        public bool IsObnevioUser {
            get { return GetFlag(UserFlags.ObnevioUser); }
        }

        public bool IsSamlUser {
            get { return GetFlag(UserFlags.SamlUser); }
        }

        public bool IsActiveDirectoryUser {
            // True only when none of the Obnevio, LDAP or SAML bits is set, matching the fallback
            // branch of Create; other bits such as ApplicationAccount do not affect it.
            get { return (Flags & (int)(UserFlags.ObnevioUser | UserFlags.LdapUser | UserFlags.SamlUser)) == 0; }
        }

        public bool IsLdapUser {
            get { return GetFlag(UserFlags.LdapUser); }
        }

        protected User(Database database) {
            m_Database = database;
            m_User = new LicenseManagerService.User();
            // New users start in the root container until ContainerID is assigned.
            m_User.ContainerID = Database.kRootContainerID;
        }

        protected User(Database database, LicenseManagerService.User user) {
            m_Database = database;
            // The given service object is held by reference, so later property writes change that
            // same instance.
            m_User = user;
        }

        /// <summary>
        /// Bits are tested in a fixed order, so a record with more than one kind bit becomes the
        /// first match: Obnevio, then LDAP, then SAML; a record with none of these bits is built as
        /// an Active Directory user.
        /// </summary>
        internal static User Create(Database database, LicenseManagerService.User user) {
            if ((user.Flags & (int)UserFlags.ObnevioUser) != 0) {
                return new ObnevioUser(database, user);
            }
            if ((user.Flags & (int)UserFlags.LdapUser) != 0) {
                return new LdapDirectoryUser(database, user);
            }
            if ((user.Flags & (int)UserFlags.SamlUser) != 0) {
                return new SamlUser(database, user);
            }
            return new ActiveDirectoryUser(database, user);
        }

        /// <summary>
        /// Only password-carrying subclasses override these; the base returns null, which Register
        /// and Update then pass along.
        /// </summary>
        internal virtual string GetPassword() {
            return null;
        }

        internal virtual string GetOldPassword() {
            return null;
        }

        protected bool GetFlag(UserFlags flag) {
            return (Flags & (int)flag) != 0;
        }

        /// <summary>
        /// Writes through the Flags property so the change flag is raised; for example, with Flags
        /// at 0 and the Protected bit requested, Flags becomes that bit alone and ChangeFlags.Flags
        /// is added to m_Dirty.
        /// </summary>
        protected void SetFlag(bool bSet, UserFlags flag) {
            if (bSet) {
                Flags |= (int)flag;
            } else {
                Flags &= ~(int)flag;
            }
        }

        /// <summary>
        /// Sends the whole record, not just dirty fields, along with the password from GetPassword
        /// encoded by WebUtils.EasyEncode. It then replaces the local record with the server's
        /// reply, so ID and the other fields reflect the server's copy.
        /// </summary>
        public int Register() {
            try {
                string encodedPassword = WebUtils.EasyEncode(GetPassword());
                Trustee2 packet = WebUtils.CreateTrusteePacket((Trustee2)(User2)m_User, encodedPassword);
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/register", null, true);
                using (HttpWebResponse response = WebUtils.SendRequest("POST", uriBuilder.Uri, packet, null)) {
                    m_User = WebUtils.DeserializeFromStream<LicenseManagerService.User>(response.GetResponseStream());
                    m_Dirty = 0;
                    // Always 0 when the request completes; failures surface as converted
                    // exceptions instead of a return code.
                    return 0;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Deletes the registration by SID, not ID, and returns -1 when the response status is not
        /// a success code.
        /// </summary>
        public int Unregister() {
            try {
                NameValueCollection query = new NameValueCollection();
                query["sid"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/unregisterbysid", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("DELETE", uriBuilder.Uri, null, null)) {
                    return WebUtils.IsSuccessStatusCode(response.StatusCode) ? 0 : -1;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Sends only the dirty fields, keyed by ID, and returns the integer the server replies
        /// with. The dirty mask is cleared only after that reply is read, so a request that throws
        /// leaves the changes pending for a retry.
        /// </summary>
        public int Update(bool overwriteSamlMapping) {
            try {
                LicenseManagerService.UserUpdateHelper userHelper = BuildUserUpdateHelper();
                NameValueCollection query = new NameValueCollection();
                query["id"] = m_User.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/update", query, true);
                Trustee2UpdateHelper trusteeHelper = UserHelperToTrusteeHelper(userHelper);
                // Set after conversion, which overrides the value copied from the user helper.
                trusteeHelper.OverwriteSamlMapping = overwriteSamlMapping;
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, trusteeHelper, null)) {
                    int result = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    m_Dirty = 0;
                    return result;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int Update() {
            return Update(false);
        }

        /// <summary>
        /// Copies only the fields whose change bit is set, and the rest keep the helper's defaults.
        /// For example, setting Name and then Comments gives a mask of 1 | 8 = 9, so only ID, Name
        /// and Comments are filled.
        /// </summary>
        private LicenseManagerService.UserUpdateHelper BuildUserUpdateHelper() {
            LicenseManagerService.UserUpdateHelper helper = new LicenseManagerService.UserUpdateHelper();
            helper.ID = m_User.ID;
            if ((m_Dirty & ChangeFlags.Comments) != 0) {
                helper.Comments = m_User.Comments;
            }
            if ((m_Dirty & ChangeFlags.ContainerID) != 0) {
                helper.ContainerID = m_User.ContainerID;
            }
            if ((m_Dirty & ChangeFlags.Flags) != 0) {
                helper.Flags = m_User.Flags;
            }
            if ((m_Dirty & ChangeFlags.Licenses) != 0) {
                helper.Licenses = m_User.Licenses;
            }
            if ((m_Dirty & ChangeFlags.Name) != 0) {
                helper.Name = m_User.Name;
            }
            if ((m_Dirty & ChangeFlags.Password) != 0) {
                // Password values come from the subclass hooks rather than from the wire record.
                helper.Password = GetPassword();
            }
            if ((m_Dirty & ChangeFlags.OldPassword) != 0) {
                helper.OldPassword = GetOldPassword();
            }
            if ((m_Dirty & ChangeFlags.PasswordUsesLeft) != 0) {
                helper.PasswordUsesLeft = m_User.PasswordUsesLeft;
            }
            if ((m_Dirty & ChangeFlags.ProviderID) != 0) {
                helper.ProviderID = m_User.ProviderID;
            }
            if ((m_Dirty & ChangeFlags.SamlNameID) != 0) {
                helper.SamlNameID = m_User.SamlNameID;
            }
            return helper;
        }

        /// <summary>
        /// Maps the service helper onto the trustee helper type sent over HTTP; the license array
        /// becomes a HashSet, which drops duplicate GUIDs, and a null array stays null.
        /// </summary>
        private Trustee2UpdateHelper UserHelperToTrusteeHelper(LicenseManagerService.UserUpdateHelper helper) {
            return new Trustee2UpdateHelper {
                Comments = helper.Comments,
                ContainerID = helper.ContainerID,
                Flags = helper.Flags,
                ID = helper.ID,
                Licenses = helper.Licenses == null ? null : new HashSet<Guid>(helper.Licenses),
                Name = helper.Name,
                OldPassword = helper.OldPassword,
                Password = helper.Password,
                PasswordUsesLeft = helper.PasswordUsesLeft,
                ProviderID = helper.ProviderID,
                SamlNameID = helper.SamlNameID,
                OverwriteSamlMapping = helper.OverwriteSamlMapping,
                HelperType = 0
            };
        }

        /// <summary>
        /// Requests an unlock by ID and returns the server's integer reply unchanged; no local
        /// field is updated here.
        /// </summary>
        public int Unlock() {
            try {
                NameValueCollection query = new NameValueCollection();
                query["id"] = m_User.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/unlockuser", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, null, null)) {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Sends a POST by ID and returns the string the server replies with; HasMfaSecret is not
        /// refreshed locally.
        /// </summary>
        public string SetMfaSecret() {
            try {
                NameValueCollection query = new NameValueCollection();
                query.Add("id", m_User.ID.ToString());
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/setmfa", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("POST", uriBuilder.Uri, null, null)) {
                    return WebUtils.DeserializeFromStream<string>(response.GetResponseStream());
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Returns 0 for a success status code and -1 otherwise.
        /// </summary>
        public int ClearMfaSecret() {
            try {
                NameValueCollection query = new NameValueCollection();
                query.Add("id", m_User.ID.ToString());
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/clearmfa", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, null, null)) {
                    return WebUtils.IsSuccessStatusCode(response.StatusCode) ? 0 : -1;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Looks the container up through the Database using the current ContainerID, which may be
        /// a local value not yet sent by Update.
        /// </summary>
        public Container GetContainer() {
            try {
                return m_Database.GetContainer(m_User.ContainerID);
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        public TrusteeClaims GetClaims() {
            try {
                NameValueCollection query = new NameValueCollection();
                query["sid"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/lookupclaims", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri, null, null)) {
                    return new TrusteeClaims(WebUtils.DeserializeFromStream<LicenseManagerService.TrusteeClaims>(response.GetResponseStream()));
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int SetClaims(TrusteeClaims claims) {
            try {
                NameValueCollection query = new NameValueCollection();
                query["sid"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/setclaims", query, true);
                // A null claims object is sent as a null body rather than rejected.
                LicenseManagerService.TrusteeClaims serviceClaims = claims == null ? null : claims.ToLMSTrusteeClaims();
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, serviceClaims, null)) {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        public TrusteeAttributes GetTrusteeAttributes() {
            try {
                NameValueCollection query = new NameValueCollection();
                query["sid"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/lookupattributes", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri, null, null)) {
                    return new TrusteeAttributes(WebUtils.DeserializeFromStream<LicenseManagerService.TrusteeAttributes>(response.GetResponseStream()));
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int SetTrusteeAttributes(TrusteeAttributes attributes) {
            try {
                NameValueCollection query = new NameValueCollection();
                query["sid"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/setattributes", query, true);
                // As with claims, null attributes are sent as a null body.
                LicenseManagerService.TrusteeAttributes serviceAttributes = attributes == null ? null : attributes.ToLMSTrusteeAttributes();
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, serviceAttributes, null)) {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Wraps each service ACE in the client type, keeping the server's order.
        /// </summary>
        public List<AccessControlEntry> GetACEs() {
            try {
                NameValueCollection query = new NameValueCollection();
                query["sid"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/lookupACEs", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri, null, null)) {
                    List<LicenseManagerService.AccessControlEntry> serviceAces = WebUtils.DeserializeFromStream<List<LicenseManagerService.AccessControlEntry>>(response.GetResponseStream());
                    List<AccessControlEntry> aces = new List<AccessControlEntry>();
                    foreach (LicenseManagerService.AccessControlEntry serviceAce in serviceAces) {
                        aces.Add(new AccessControlEntry(serviceAce));
                    }
                    return aces;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int SetACEs(List<AccessControlEntry> aces) {
            try {
                // Unwraps each client ACE into its service form; a null list fails on Count, and
                // that failure surfaces as the converted exception.
                LicenseManagerService.AccessControlEntry[] serviceAces = new LicenseManagerService.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; i++) {
                    serviceAces[i] = aces[i].ACE;
                }
                NameValueCollection query = new NameValueCollection();
                query["sid"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/setACEs", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, serviceAces, null)) {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// The flags argument is forwarded unchanged as a query value, and each returned entry is
        /// wrapped one-to-one in SidAndName.
        /// </summary>
        public List<SidAndName> GetLFDSGroupMembership(int flags) {
            try {
                NameValueCollection query = new NameValueCollection();
                query["sid"] = m_User.SIDString;
                query["flags"] = flags.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/lookupGroupMembership", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri, null, null)) {
                    List<LicenseManagerService.SidAndName> serviceGroups = WebUtils.DeserializeFromStream<List<LicenseManagerService.SidAndName>>(response.GetResponseStream());
                    List<SidAndName> groups = new List<SidAndName>();
                    foreach (LicenseManagerService.SidAndName serviceGroup in serviceGroups) {
                        groups.Add(new SidAndName(serviceGroup));
                    }
                    return groups;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Works like Register but against the self-registration endpoint. The reply is a session
        /// token rather than a user record, so m_User is left as it was. The token is turned into a
        /// security token for the database's server and installed on the Database.
        /// </summary>
        public SessionToken SelfRegister() {
            try {
                string encodedPassword = WebUtils.EasyEncode(GetPassword());
                Trustee2 packet = WebUtils.CreateTrusteePacket((Trustee2)(User2)m_User, encodedPassword);
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/selfregistration/registerselfuser", null, true);
                using (HttpWebResponse response = WebUtils.SendRequest("POST", uriBuilder.Uri, packet, null)) {
                    LicenseManagerService.SessionToken serviceToken = WebUtils.DeserializeFromStream<LicenseManagerService.SessionToken>(response.GetResponseStream());
                    SessionToken token = new SessionToken();
                    // The returned object keeps both the serialized security token and the raw
                    // service token.
                    token.SerializedToken = SessionTokenFactory.GetSecurityToken(m_Database.Server, serviceToken.Token);
                    token.Token = serviceToken;
                    // Replaces the database's current session token.
                    m_Database.SessionToken = token;
                    m_Dirty = 0;
                    return token;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Sends the dirty fields like Update does, but to the self-service license request
        /// endpoint and without setting OverwriteSamlMapping. It then installs the returned session
        /// token on the Database.
        /// </summary>
        public SessionToken LicenseRequest() {
            try {
                LicenseManagerService.UserUpdateHelper userHelper = BuildUserUpdateHelper();
                NameValueCollection query = new NameValueCollection();
                query["id"] = m_User.ID.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/selfregistration/selfuserlicenserequest", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, UserHelperToTrusteeHelper(userHelper), null)) {
                    LicenseManagerService.SessionToken serviceToken = WebUtils.DeserializeFromStream<LicenseManagerService.SessionToken>(response.GetResponseStream());
                    SessionToken token = new SessionToken();
                    token.SerializedToken = SessionTokenFactory.GetSecurityToken(m_Database.Server, serviceToken.Token);
                    token.Token = serviceToken;
                    m_Database.SessionToken = token;
                    m_Dirty = 0;
                    return token;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Unlike GetLFDSGroupMembership, no SID is sent; only the flags go in the query.
        /// </summary>
        public List<SidAndName> SelfUserGetLFDSGroup(int flags) {
            try {
                NameValueCollection query = new NameValueCollection();
                query["flags"] = flags.ToString();
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/selfregistration/getselfuserlfdsgroup", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri, null, null)) {
                    List<LicenseManagerService.SidAndName> serviceGroups = WebUtils.DeserializeFromStream<List<LicenseManagerService.SidAndName>>(response.GetResponseStream());
                    List<SidAndName> groups = new List<SidAndName>();
                    foreach (LicenseManagerService.SidAndName serviceGroup in serviceGroups) {
                        groups.Add(new SidAndName(serviceGroup));
                    }
                    return groups;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Same as SetClaims, but through the self-registration endpoint.
        /// </summary>
        public int SelfUserSetClaims(TrusteeClaims claims) {
            try {
                NameValueCollection query = new NameValueCollection();
                query["sid"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/selfregistration/setselfuserclaims", query, true);
                LicenseManagerService.TrusteeClaims serviceClaims = claims == null ? null : claims.ToLMSTrusteeClaims();
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBuilder.Uri, serviceClaims, null)) {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// One bit per field tracked for partial updates; each value is a distinct power of two, so
        /// several changes combine in m_Dirty without overlap.
        /// </summary>
        [Flags]
        protected enum ChangeFlags {
            Name = 1,
            Licenses = 2,
            Flags = 4,
            Comments = 8,
            ContainerID = 16,
            ProviderID = 32,
            Password = 64,
            PasswordUsesLeft = 128,
            OldPassword = 256,
            SamlNameID = 512,
        }
    }
}
