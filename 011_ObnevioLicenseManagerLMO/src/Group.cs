using System;
using System.Net;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents a grouping of trustees.
    /// </summary>
    /// <remarks>
    /// This is implicitly a security principal allowing permissions to be granted to all trustees in the group.
    /// </remarks>
    public class Group : ITrustee
    {
        /// <summary>
        /// The bits mirror Group's settable properties. Name, Comments, ContainerID and Flags are
        /// the only fields Update can send.
        /// </summary>
        [Flags]
        private enum ChangeFlags
        {
            Name = 1,
            Flags = 2,
            Comments = 0x4,
            ContainerID = 0x8,
        }

        private Database m_Database;
        private LicenseManagerService.Group m_Group;

        private ChangeFlags m_Dirty;

        #region Public Properties

        /// <summary>
        /// Returns the database that owns this object.
        /// </summary>
        public Database Database
        {
            get { return m_Database; }
        }

        /// <summary>
        /// Gets the database ID of the group.  Not significant outside this database.
        /// </summary>
        public int ID
        {
            get { return m_Group.ID; }
        }

        /// <summary>
        /// Gets the group's SID.
        /// </summary>
        public string SIDString
        {
            get { return m_Group.SIDString; }
        }

        /// <summary>
        /// Gets or sets the group's name.
        /// </summary>
        public string Name
        {
            get { return m_Group.Name; }
            set
            {
                m_Group.Name = value;
                m_Dirty |= ChangeFlags.Name;
            }
        }

        /// <summary>
        /// Gets or sets the group's comments.
        /// </summary>
        public string Comments
        {
            get { return m_Group.Comments; }
            set
            {
                m_Group.Comments = value;
                m_Dirty |= ChangeFlags.Comments;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the Container to which this group belongs.
        /// </summary>
        public int ContainerID
        {
            get { return m_Group.ContainerID; }
            set
            {
                m_Group.ContainerID = value;
                m_Dirty |= ChangeFlags.ContainerID;
            }
        }

        /// <summary>
        /// Gets or sets the group's flags.
        /// </summary>
        public int Flags
        {
            get { return m_Group.Flags; }
            set
            {
                m_Group.Flags = value;
                m_Dirty |= ChangeFlags.Flags;
            }
        }

        /// <summary>
        /// Gets or sets whether the group should not inherit the audit mask from its container.
        /// </summary>
        public bool UseOwnAuditMask
        {
            // Stored as a bit inside Flags. Setting it goes through the Flags setter, so it also
            // marks Flags dirty.
            get { return GetFlag(UserFlags.UseOwnAudit); }
            set { SetFlag(value, UserFlags.UseOwnAudit); }
        }

        #endregion

        #region Internal Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Group"/> class.
        /// Constructors for this class and exposed only through Group.Create.
        /// </summary>
        /// <param name="database">Owning Database object for this group.</param>
        internal Group(Database database)
        {
            m_Database = database;
            m_Group = new LicenseManagerService.Group();
            // New groups default to container 1, the same as devices.
            m_Group.ContainerID = Database.kRootContainerID;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Group"/> class.
        /// Constructors for this class and exposed only through Group.Create.
        /// </summary>
        /// <param name="database">Owning Database object for this group.</param>
        /// <param name="group">Underlying LicenseManagerService.Group object.</param>
        internal Group(Database database, LicenseManagerService.Group group)
        {
            m_Database = database;
            m_Group = group;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method to produce a new, unpopulated, group instance.
        /// </summary>
        /// <param name="database">Database containing license.</param>
        /// <returns>Newly-created group object.</returns>
        public static Group Create(Database database)
        {
            return new Group(database);
        }

        #endregion

        #region Private Methods

        private bool GetFlag(UserFlags flag)
        {
            return (Flags & (int)flag) != 0;
        }

        /// <summary>
        /// Read-modify-write through the Flags property, so other bits are kept. Example: with
        /// Flags 0x5, clearing bit 0x4 gives 0x1.
        /// </summary>
        private void SetFlag(bool bSet, UserFlags flag)
        {
            if (bSet)
                Flags |= (int)flag;
            else
                Flags &= ~(int)flag;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers this group with the license management namespace.
        /// </summary>
        /// <returns>Returns zero on success, non-zero otherwise.</returns>
        public int Register()
        {
            try
            {
                // Groups are registered as generic trustees, so the group is wrapped in a trustee
                // packet first.
                Trustee2 packet = WebUtils.CreateTrusteePacket(m_Group);
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/register", null, true);
                using (HttpWebResponse response = WebUtils.SendRequest("POST", uri.Uri, packet))
                {
                    // The reply replaces the local group, which brings in the server-assigned ID
                    // and SID that the later SID-based calls depend on.
                    m_Group = WebUtils.DeserializeFromStream<LicenseManagerService.Group>(response.GetResponseStream());
                    m_Dirty = 0;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Unregisters this group from the license management namespace.
        /// </summary>
        /// <returns>Returns non-zero if the system denies the operation; zero otherwise.</returns>
        public int Unregister()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                // Unregistration is by SID, unlike Update, which uses the numeric ID. A group
                // never registered has no SID to send.
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/unregisterbysid", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("DELETE", uri.Uri))
                {
                    return (WebUtils.IsSuccessStatusCode(response.StatusCode)) ? 0 : -1;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Update the representation of this group in the license managment namespace to 
        /// match this object.  Values marked as dirty locally are flushed.
        /// </summary>
        /// <returns>Returns supported return values.</returns>
        public int Update()
        {
            try
            {
                LicenseManagerService.GroupUpdateHelper helper = new LicenseManagerService.GroupUpdateHelper();
                helper.ID = m_Group.ID;
                if ((m_Dirty & ChangeFlags.Comments) != 0)
                    helper.Comments = m_Group.Comments;
                if ((m_Dirty & ChangeFlags.ContainerID) != 0)
                    helper.ContainerID = m_Group.ContainerID;
                if ((m_Dirty & ChangeFlags.Flags) != 0)
                    helper.Flags = m_Group.Flags;
                if ((m_Dirty & ChangeFlags.Name) != 0)
                    helper.Name = m_Group.Name;

                NameValueCollection p = new NameValueCollection();
                p["id"] = m_Group.ID.ToString();
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/update", p, true);
                // The trustee endpoint is shared, so the group helper is converted and tagged with
                // the Group helper type.
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uri.Uri, GroupHelperToTrusteeHelper(helper)))
                {
                    int nRet = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    // Cleared even when nRet is non-zero; the changes are not resent on a later
                    // Update.
                    m_Dirty = 0;
                    return nRet;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Copies every field, including unset ones, so fields that were not dirty keep the
        /// helper's defaults in the outgoing packet.
        /// </summary>
        private Trustee2UpdateHelper GroupHelperToTrusteeHelper(LicenseManagerService.GroupUpdateHelper helper)
        {
            return new Trustee2UpdateHelper() {
                Comments = helper.Comments,
                ContainerID = helper.ContainerID,
                Flags = helper.Flags,
                ID = helper.ID,
                Name = helper.Name,
                HelperType = LicenseManagerService.TrusteeHelperType.Group                
            };
        }
        #endregion

        #region Public Methods (relations)

        /// <summary>
        /// Get the container to which this group belongs.
        /// </summary>
        /// <returns>The owning container.</returns>
        public Container GetContainer()
        {
            try
            {
                return m_Database.GetContainer(m_Group.ContainerID);
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        #endregion

        #region Claim methods

        /// <summary>
        /// Obtains the claims for this group.
        /// </summary>
        /// <returns>The claims for the trustee.</returns>
        /// <remarks>
        /// If no claims are stored in the database, claims are created from the trustee's SID.
        /// </remarks>
        public TrusteeClaims GetClaims()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/lookupclaims", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uri.Uri))
                {
                    return new TrusteeClaims(WebUtils.DeserializeFromStream<LicenseManagerService.TrusteeClaims>(response.GetResponseStream()));
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Adds or sets claims for this group.
        /// </summary>
        /// <param name="claims">The new claims.</param>
        /// <returns>Returns zero for success; otherwise non-zero.</returns>
        /// <remarks>
        /// Group objects do not have individual parameters.
        /// </remarks>
        public int SetClaims(TrusteeClaims claims)
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/setclaims", p, true);
                // A null claims argument is sent as a null body rather than rejected here; the
                // server decides what that means.
                LicenseManagerService.TrusteeClaims lmsClaims = (claims == null) ? null : claims.ToLMSTrusteeClaims();
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uri.Uri, lmsClaims))
                {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        #endregion

        #region Attribute methods

        /// <summary>
        /// Obtains the attributes for this group.
        /// </summary>
        /// <returns>The attributes for the trustee or null if trustee is not configured.</returns>
        public TrusteeAttributes GetTrusteeAttributes()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/lookupattributes", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uri.Uri))
                {
                    // Wraps the result without a null check. The trustee-not-configured case
                    // depends on how TrusteeAttributes handles a null service object.
                    return new TrusteeAttributes(WebUtils.DeserializeFromStream<LicenseManagerService.TrusteeAttributes>(response.GetResponseStream()));
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Create a dictionary of attributes from the LDS database for a trustee specified by SID, keyed by provided name format.
        /// </summary>
        /// <returns>A dictionary keying TrusteeAttribuets by specified TrusteeNameFormat.</returns>
        public Dictionary<string, TrusteeAttributes> GetTrusteeAttributesEx()
        {
            try
            {
                // The name format is fixed at 3 for every call. This value determines how the
                // dictionary keys are formatted.
                int nameFormat = 3;
                NameValueCollection p = new NameValueCollection();
                // The SID is sent under the "accountname" parameter, not "sid" as on the other
                // endpoints.
                p["accountname"] = m_Group.SIDString;
                p["nameformat"] = nameFormat.ToString();
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/lookupattributesex", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uri.Uri))
                {
                    Dictionary<string, TrusteeAttributes> ret = new Dictionary<string, TrusteeAttributes>();
                    // The indexer assignment means a duplicate key from the server overwrites an
                    // earlier entry instead of throwing.
                    foreach (KeyValuePair<string, LicenseManagerService.TrusteeAttributes> kvp in WebUtils.DeserializeFromStream<Dictionary<string, LicenseManagerService.TrusteeAttributes>>(response.GetResponseStream()))
                        ret[kvp.Key] = new TrusteeAttributes(kvp.Value);

                    return ret;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Adds or sets attributes for this group.
        /// </summary>
        /// <param name="attributes">The new attributes.</param>
        /// <returns>Returns zero for success; otherwise non-zero.</returns>
        /// <remarks>
        /// Group objects have no parameters.
        /// </remarks>
        public int SetTrusteeAttributes(TrusteeAttributes attributes)
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/setattributes", p, true);
                // A null attributes argument is sent as a null body, the same as in SetClaims.
                LicenseManagerService.TrusteeAttributes lmsAttrs = (attributes == null) ? null : attributes.ToLMSTrusteeAttributes();
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uri.Uri, lmsAttrs))
                {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        #endregion

        #region Membership methods

        /// <summary>
        /// Gets the directory members of a group.
        /// </summary>
        /// <returns>A dictionary containing the names of the group's members keyed by SID.</returns>
        public Dictionary<string, string> GetMembers()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/lookupgroupmembers", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uri.Uri))
                {
                    return WebUtils.DeserializeFromStream<Dictionary<string, string>>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Gets the directory members of a group in the form of rich member objects.
        /// </summary>
        /// <returns>A list of rich member objects.</returns>
        public List<MemberAttributes> GetMembersWithAttributes()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/lookupmemberswithattributes", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uri.Uri))
                {
                    List<LicenseManagerService.MemberAttributes> lmsMembers = WebUtils.DeserializeFromStream<List<LicenseManagerService.MemberAttributes>>(response.GetResponseStream());
                    List<MemberAttributes> members = new List<MemberAttributes>();
                    // A null list from the server throws here and is converted in the catch; an
                    // empty list gives an empty result.
                    foreach (var member in lmsMembers)
                    {
                        members.Add(new MemberAttributes(member));
                    }
                    return members;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Gets the directory members of a group in the form of rich member objects in a pagination
        /// </summary>
        /// <returns>A list of rich member objects in a pagination.</returns>
        public MemberPaginationResult GetMemberPagination(TrusteeListingHelper helper)
        {
            try
            {
                // A null helper is replaced with default listing options, so the first page can be
                // requested without setting anything up.
                if (helper == null)
                    helper = new TrusteeListingHelper();
                GroupMembershipPaginationArgs args = new GroupMembershipPaginationArgs();
                args.ListingHelper = helper;
                args.SID = this.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/groupmemberpagination", null, true);
                using (HttpWebResponse response = WebUtils.SendRequest("POST", uri.Uri, args))
                {
                    return new MemberPaginationResult(WebUtils.DeserializeFromStream<LicenseManagerService.MemberPaginationResult>(response.GetResponseStream()));
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// This becomes the POST body; the property names are the JSON field names the endpoint
        /// reads.
        /// </summary>
        class GroupMembershipPaginationArgs
        {
            public string SID { get; set; }
            public TrusteeListingHelper ListingHelper { get; set; }
        }

        /// <summary>
        /// Sets the directory members of a group.
        /// </summary>
        /// <param name="members">A list of SIDs defining the members of the group.</param>
        /// <returns>On success zero; non-zero otherwise.</returns>
        public int SetMembers(List<string> members)
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/setgroupmembers", p, true);
                // The list is sent as is and defines the membership wholesale, so members left out
                // are dropped.
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uri.Uri, members))
                {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        #endregion

        #region Cached trustee methods

        /// <summary>
        /// For internal use only.  Registers a group known to have been synchronized from a directory service.
        /// </summary>
        /// <remarks>
        /// Groups are not synced by the sync manager and can only be loaded through a user session.
        /// </remarks>
        /// <param name="sid">The SID of the group.</param>
        /// <param name="name">The name of the group.</param>
        /// <returns>Returns supported return values.</returns>
        public int RegisterOrUpdateCachedDirectoryGroup(string sid, string name)
        {
            // Always throws, and the exception is not converted, unlike the other methods.
            throw new NotSupportedException();
        }

        #endregion

        #region SAML trustee methods

        /// <summary>
        /// For internal use only. Method is used for looking up a current SAML Group or to set up a SAML Group in the LMS
        /// </summary>
        /// <remarks>
        /// This method is used to get or set a group created by a SAML authentication.
        /// </remarks>
        /// <param name="providerID">Identifies the SAML provider as stored in the LMS.</param>
        /// <param name="samlNameID">Identifies the SAML trustee.</param>
        /// <returns>The SID of the SAML group.</returns>
        public string GetOrSetSamlGroup(int providerID, string samlNameID)
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["providerid"] = providerID.ToString();
                p["samlnameid"] = samlNameID;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/lookuporsetsamlgroup", p, true);
                // Sent as a PUT with no body, because the lookup may create the SAML group.
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uri.Uri))
                {
                    return WebUtils.DeserializeFromStream<string>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        #endregion

        #region aces

        /// <summary>
        /// Gets the ACEs (license resource usages) for this trustee.
        /// </summary>
        /// <returns>A list of ACE objects.</returns>
        public List<AccessControlEntry> GetACEs()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/lookupACEs", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uri.Uri))
                {
                    List<LicenseManagerService.AccessControlEntry> lmsACEs = WebUtils.DeserializeFromStream<List<LicenseManagerService.AccessControlEntry>>(response.GetResponseStream());
                    List<AccessControlEntry> aces = new List<AccessControlEntry>();
                    foreach (var ace in lmsACEs)
                    {
                        aces.Add(new AccessControlEntry(ace));
                    }
                    return aces;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Creates License Management usages for a trustee, or updates existing usages.
        /// </summary>
        /// <param name="aces">List of ACE objects to add.</param>
        /// <returns>Returns supported return values.</returns>
        public int SetACEs(List<AccessControlEntry> aces)
        {
            try
            {
                // A null list throws before any request, and the catch converts that exception
                // like a server error.
                LicenseManagerService.AccessControlEntry[] lmsAces = new LicenseManagerService.AccessControlEntry[aces.Count];
                for (var i = 0; i < aces.Count; i++)
                {
                    lmsAces[i] = aces[i].ACE;
                }
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/setACEs", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uri.Uri, lmsAces))
                {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        #endregion

        #region 4.5 methods


        /// <summary>
        /// Gets list sid and names who belong to this LDS group.
        /// If flag contains LookupFlags.LookupLocalDirectory (non-recursive) and the group has members from other namespace, those member will not be included.
        /// </summary>
        public List<SidAndName> GetLFDSGroupMembership(int flags)
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["sid"] = m_Group.SIDString;
                // Flags are passed through unchanged; with a non-recursive local-directory lookup,
                // members from other namespaces are left out.
                p["flags"] = flags.ToString();
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/trustee/lookupGroupMembership", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uri.Uri))
                {
                    List<LicenseManagerService.SidAndName> lmsMembers = WebUtils.DeserializeFromStream<List<LicenseManagerService.SidAndName>>(response.GetResponseStream());
                    List<SidAndName> members = new List<SidAndName>();
                    foreach (var member in lmsMembers)
                    {
                        members.Add(new SidAndName(member));
                    }
                    return members;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }
        #endregion
    }
}
