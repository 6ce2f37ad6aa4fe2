using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using LfPortable.Security.Principal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Audit = Obnevio.RepositoryAccess.Audit;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    /// <summary>
    /// Walks account, linked-account and inherited-group links from one trustee and merges tags,
    /// audit reasons, feature rights and privileges onto shared result lists, recording each
    /// contributing trustee. The sets persist across calls, so a fresh instance is needed for each
    /// independent query.
    /// </summary>
    public class TravelHelper
    {
        /// <summary>
        /// Every SID already walked by any Travel method on this instance. Checking it before
        /// recursing is what stops cycles in the group graph from looping forever.
        /// </summary>
        private HashSet<LFSecurityIdentifier> m_arrivedGroup;
        /// <summary>
        /// Group SIDs filled by EnumTrusteeGroups. Inherited groups are followed only if they
        /// appear here, so EnumTrusteeGroups must run first or the inherited-group steps recurse
        /// into nothing.
        /// </summary>
        private HashSet<LFSecurityIdentifier> trusteeGroupsInRepo;
        private WARepository m_repo;

        public TravelHelper(WARepository repo)
        {
            m_arrivedGroup = new HashSet<LFSecurityIdentifier>();
            trusteeGroupsInRepo = new HashSet<LFSecurityIdentifier>();
            m_repo = repo;
        }

        /// <summary>
        /// This method will get all tags info that are directly and indirectly assigned on the input LFSecurityIdentifier
        /// Each tag can be assigned on a user/group indirectly if the user and the group indirectly belong to a group.
        /// For example, if user A belongs to Group X and meanwhile Group X belongs to Group Y, then the user A will  

        /// inherit all tags assigned on Group X and Group Y. After the invocation of this method, <paramref name = "tagList"/>

        /// will contain all class the tags can be indirect inherited by the user.
        /// </summary>
        /// <param name="sid"> Security Identifier of the trustee who we want to find the inherited tags for</param>
        /// <param name="tagList"> Saves all of the tags that the trustee with the input SID has</param>
        /// /// <param name="visitedGroups"> Saves all of the visited groups of the given sid</param>
        public void TravelEffectiveTags(LFSecurityIdentifier sid, List<EffectiveInfo> tagList, HashSet<LFSecurityIdentifier> visitedGroups = null)
        {
            if (visitedGroups == null)
            {
                visitedGroups = new HashSet<LFSecurityIdentifier>();
            }

            // Marked before any recursion so that a group reached again through a cycle is skipped
            // rather than walked twice.
            m_arrivedGroup.Add(sid);

            // Account SIDs read their membership from AccountInfo.Groups. Every other trustee goes
            // through linked accounts and inherited groups instead.
            if (AccountReference.IsAccountSid(sid))
            {
                AccountInfo accInfo = Account.GetInfo(sid, m_repo.Session);
                AccountReference reference = m_repo.GetAccountReference(sid);
                AssignedTagCollection myTags = Trustee.GetInfo(sid, m_repo.Session).Tags;

                foreach (AssignedTag tag in myTags)
                {
                    // A tag already in the list gains one more trustee rather than a second entry,
                    // so each tag ID appears once with every source attached.
                    bool firstHit = false;
                    foreach (var result in tagList)
                    {
                        if (tag.TagId == result.ID)
                        {
                            firstHit = true;
                            // This branch takes the type from the account reference, while a new
                            // entry below takes it from AccountInfo.TrusteeType.
                            result.Trustees.Add(new WebTypeTrustee { Name = accInfo.Name, Type = reference.GetTrusteeType() });
                        }
                    }

                    // The tag has not been recorded before
                    if (!firstHit)
                    {
                        var info = new EffectiveInfo { ID = tag.TagId, Name = tag.TagName };
                        info.Trustees.Add(new WebTypeTrustee { Name = accInfo.Name, Type = (WebTrusteeType)accInfo.TrusteeType });
                        tagList.Add(info);
                    }
                }

                // Travels through all the group ancestors of that user
                AccountInfo info1 = accInfo;
                List<string> groups = info1.Groups.ToList();
                foreach (string id in groups)
                {
                    // Group IDs are resolved to SIDs here so they can be compared against
                    // m_arrivedGroup and passed back into the walk.
                    LFSecurityIdentifier groupSid = m_repo.GetAccountReference(id).ToSecurityIdentifier().ToLFSid();
                    if (!m_arrivedGroup.Contains(groupSid))
                    {
                        TravelEffectiveTags(groupSid, tagList, visitedGroups);
                    }
                }
            }
            else
            {
                AccountReference currentUserRef = m_repo.GetAccountReference(sid);

                /*
                 * the check is for the situation that:
                 * the gene is already traveled and append into the list by a group of the shared user
                 * but the gene itself has other inherit groups tags that have not foundout
                 * the traveling algorithm will surely end up with infinite loop,
                 * therefore, we do the check and skip the tag that we have already got
                 */
                AccountReference gene = null;
                AccountReferenceCollection linkedAccounts = Trustee.GetLinkedAccounts(sid, m_repo.Session);
                foreach (AccountReference target in linkedAccounts)
                {
                    // A user is redirected to a linked user account only when the current trustee
                    // is itself a user. Groups never redirect here, which differs from the reasons
                    // and rights walks.
                    if (currentUserRef.IsUser && target.IsUser)
                    {
                        gene = target;
                        break;
                    }
                }

                // If we find the user gene, there's no need to travel through groups since all shared users have the same identity 
                if (gene != null)
                {
                    // The linked user is walked in place of this SID, so this SID's own tags and
                    // groups are not read in this branch.
                    TravelEffectiveTags(gene.ToSecurityIdentifier().ToLFSid(), tagList, visitedGroups);
                }
                else
                {
                    AssignedTagCollection myTags = Trustee.GetInfo(sid, m_repo.Session).Tags;

                    foreach (AssignedTag tag in myTags)
                    {
                        bool firstHit = false;
                        // This lookup sits inside the tag loop, so it runs once per tag.
                        string sidName = RAExtension.GetRealName(sid, m_repo);
                        WebTrusteeType sidType = currentUserRef.GetTrusteeType();
                        foreach (var result in tagList)
                        {
                            if (tag.TagId == result.ID)
                            {
                                firstHit = true;
                                result.Trustees.Add(new WebTypeTrustee { Name = sidName, Type = sidType });
                            }
                        }

                        // The tag has not been recorded before
                        if (!firstHit)
                        {
                            var info = new EffectiveInfo { ID = tag.TagId, Name = tag.TagName, Trustees = new List<WebTypeTrustee> { new WebTypeTrustee { Name = sidName, Type = sidType } } };
                            tagList.Add(info);
                        }
                    }

                    // The code runs only if does NOT reach the end of the tree
                    foreach (AccountReference reference in linkedAccounts)
                    {
                        var currentSid = reference.ToSecurityIdentifier().ToLFSid();
                        // Linked user accounts are skipped because all linked users share one
                        // identity. Only linked groups that have not been walked yet are followed.
                        if (!reference.IsUser && !m_arrivedGroup.Contains(currentSid))
                        {
                            TravelEffectiveTags(currentSid, tagList, visitedGroups);
                        }
                    }

                    // Travel all parent groups the current Info, Everyone should be excluded
                    if (!sid.IsWellKnown(WellKnownSidType.WorldSid) && !visitedGroups.Contains(sid))
                    {
                        var infos = Trustee.EnumInheritedGroups(sid, m_repo.Session);
                        foreach (IAccountReference info in infos)
                        {
                            // All inherited groups are marked before any is walked, so the
                            // recursive calls do not enumerate them again as their own inherited
                            // groups.
                            visitedGroups.Add(info.ToSecurityIdentifier().ToLFSid()); // Mark visitedGroups
                        }
                        foreach (AccountReference info in infos)
                        {
                            LFSecurityIdentifier currentSid = info.ToSecurityIdentifier().ToLFSid();
                            // Only groups known to the repository (from EnumTrusteeGroups) that
                            // have not been walked yet are followed.
                            if (!m_arrivedGroup.Contains(currentSid) && trusteeGroupsInRepo.Contains(currentSid))
                            {
                                TravelEffectiveTags(currentSid, tagList, visitedGroups);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges the audit reasons for one trustee and event type into the list. A reason ID seen
        /// before gains this trustee instead of a new entry. The reader is disposed when the loop
        /// ends.
        /// </summary>
        private void InspectReasons(TrusteeInfo trusteeInfo, AccountReference cInfo, Audit.AuditEventType type, List<EffectiveInfo> list)
        {
            using (Audit.AuditReasonReader reasonReader = Audit.Auditing.GetAuditReasons(trusteeInfo.Sid.ToLFSid(), type, m_repo.Session))
            {
                string name = RAExtension.GetRealName(trusteeInfo.Sid, m_repo);
                string sid = trusteeInfo.Sid.ToString();
                WebTrusteeType trusteeType = cInfo.GetTrusteeType();
                foreach (Audit.AuditReason reason in reasonReader)
                {
                    bool firstHit = false;
                    foreach (var result in list)
                    {
                        if (reason.Id == result.ID)
                        {
                            firstHit = true;
                            result.Trustees.Add(new WebTypeTrustee { Name = name, Sid = sid, Type = trusteeType });
                        }
                    }

                    // The reason has not been recorded before
                    if (!firstHit)
                    {
                        var info = new EffectiveInfo
                        {
                            ID = reason.Id,
                            Name = reason.ReasonText,
                            Trustees = new List<WebTypeTrustee> { new WebTypeTrustee { Name = name, Sid = sid, Type = trusteeType } }
                        };
                        list.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// This method will get all audit reasons info that are directly and indirectly assigned on the input LFSecurityIdentifier
        /// Audit reason can be assigned on a user/group indirectly if the user and the group indirectly belongs to a group.
        /// For example, if user A belongs to Group X and meanwhile Group X belongs to Group Y, then the user A will 
        /// inherit all audit reasons assigned on Group X and Group Y. 
        /// After the invocation of this method, <paramref name="auditingReasons"/> will contain all class the auditing reasons can be indirect inherited by the user.
        /// </summary>
        /// <param name="sid">Security Identifier of the trustee who we want to find the inherited auditing reasons for</param>
        /// <param name="auditingReasons">saves all of the auditing reasons that the trustee with the input SID has</param>
        public void TravelEffectiveReasons(LFSecurityIdentifier sid, Audit.AuditEventType type, List<EffectiveInfo> auditingReasons, HashSet<LFSecurityIdentifier> visitedAccounts = null)
        {
            if (visitedAccounts == null)
            {
                visitedAccounts = new HashSet<LFSecurityIdentifier>();
            }

            m_arrivedGroup.Add(sid);

            // Fetched before branching because both InspectReasons calls below need the reference
            // and the trustee info.
            AccountReference accInfo = m_repo.GetAccountReference(sid);
            TrusteeInfo trusteeInfo = Trustee.GetInfo(sid, m_repo.Session);

            // Account SIDs take reasons directly and then recurse through AccountInfo.Groups, as
            // in the tags walk.
            if (AccountReference.IsAccountSid(sid))
            {
                InspectReasons(trusteeInfo, accInfo, type, auditingReasons);

                AccountInfo info = Account.GetInfo(sid, m_repo.Session);
                List<string> groups = info.Groups.ToList();
                foreach (string id in groups)
                {
                    LFSecurityIdentifier groupSid = m_repo.GetAccountReference(id).ToSecurityIdentifier().ToLFSid();
                    if (!m_arrivedGroup.Contains(groupSid))
                    {
                        TravelEffectiveReasons(groupSid, type, auditingReasons, visitedAccounts);
                    }
                }
            }
            else
            {
                //the check is for the situation that:
                //the gene is already traveled and append into the list by a group of the shared user
                //but the gene itself has other inherit groups tags that have not foundout
                //the traveling algorithm will surely end up with infinite loop,
                //therefore, we do the check and skip the tag that we have already got
                Trustee.GetInfo(sid, m_repo.Session);
                AccountReference gene = null;
                AccountReferenceCollection linkedAccounts = Trustee.GetLinkedAccounts(sid, m_repo.Session);
                foreach (AccountReference target in linkedAccounts)
                {
                    // Unlike the tags walk, any linked user redirects here, whether the current
                    // trustee is a user or a group.
                    if (target.IsUser)
                    {
                        gene = target;
                        break;
                    }
                }
                // If we find the user gene, there's no need to travel through groups since all shared users have the same identity 
                if (gene != null)
                {
                    TravelEffectiveReasons(gene.ToSecurityIdentifier().ToLFSid(), type, auditingReasons, visitedAccounts);
                    // Returns right away, so this SID's own reasons and groups are only reached
                    // through the linked user.
                    return;
                }

                InspectReasons(trusteeInfo, accInfo, type, auditingReasons);

                // Linked accounts and inherited groups are collected into one list so a single
                // loop below can filter and walk them all.
                List<IAccountReference> references = linkedAccounts.ToList<IAccountReference>();

                // HashSet.Add returns false if the SID is already present. That makes this one
                // call both the check and the mark, so each SID has its inherited groups
                // enumerated at most once.
                if (!sid.IsWellKnown(WellKnownSidType.WorldSid) && visitedAccounts.Add(sid))
                {
                    var infos = Trustee.EnumInheritedGroups(sid, m_repo.Session);
                    foreach (IAccountReference info in infos)
                    {
                        references.Add(info);
                        visitedAccounts.Add(info.ToSecurityIdentifier().ToLFSid()); // Mark visitedGroups
                    }
                }

                foreach (IAccountReference reference in references)
                {
                    // The cast assumes every entry, including enumerated inherited groups, is an
                    // AccountReference. Otherwise it throws InvalidCastException.
                    LFSecurityIdentifier currentSid = ((AccountReference)reference).ToSecurityIdentifier().ToLFSid();
                    // Linked accounts must also appear in trusteeGroupsInRepo to be walked here,
                    // whereas the tags and rights walks follow linked groups without that check.
                    if (!m_arrivedGroup.Contains(currentSid) && trusteeGroupsInRepo.Contains(currentSid))
                    {
                        TravelEffectiveReasons(currentSid, type, auditingReasons, visitedAccounts);
                    }
                }
            }
        }

        /// <summary>
        /// Works out whether sign-in for the given SID is trusted, denied or not set, based on the
        /// settings of Everyone and each group it inherits. The SID itself is only checked if it
        /// shows up among those groups.
        /// </summary>
        public WebAuthInheritList GetEffectiveAuthList(string id)
        {
            LFSecurityIdentifier sid = new LFSecurityIdentifier(id);
            AccountReference aRef = m_repo.GetAccountReference(sid);
            // Everyone is added by hand so the repository-wide default counts as an inherited
            // setting alongside the real groups.
            HashSet<LFSecurityIdentifier> everyoneGroups = new HashSet<LFSecurityIdentifier>();
            everyoneGroups.Add(WebTrusteeSid.Everyone);
            foreach (var r in Trustee.EnumInheritedGroups(sid, m_repo.Session))
            {
                everyoneGroups.Add(r.ToSecurityIdentifier().ToLFSid());
            }

            List<WebTypeTrustee> trustedList = new List<WebTypeTrustee>();
            List<WebTypeTrustee> deniedList = new List<WebTypeTrustee>();
            HashSet<LFSecurityIdentifier> trustSids = new HashSet<LFSecurityIdentifier>();
            HashSet<LFSecurityIdentifier> deniedSids = new HashSet<LFSecurityIdentifier>();
            // Directory trustees read explicit grant and deny lists. Other trustees take the
            // Everyone default from the directory setting, and LDAP trustees also add the LDAP
            // lists.
            if (aRef.TrusteeType == TrusteeType.Directory)
            {
                // Enumerate all trusted directory accounts
                using (WindowsAccountReader list = Trustee.EnumGrantedWindowsAccounts(m_repo.Session, 0, -1))
                {
                    trustSids.UnionWith(list.Select(w => w.Sid.ToLFSid()).ToList());
                }
                // Enumerate all denied directory accounts
                using (WindowsAccountReader list = Trustee.EnumDeniedWindowsAccounts(m_repo.Session, 0, -1))
                {
                    deniedSids.UnionWith(list.Select(w => w.Sid.ToLFSid()).ToList());
                }
            }
            else
            {
                WebAuthenticationType defaultAuth = MetadataManagementHelper.GetWindowsAuthentication(WebTrusteeSid.Everyone, TrusteeType.Directory, m_repo);
                if (defaultAuth == WebAuthenticationType.Trust)
                {
                    trustSids.Add(WebTrusteeSid.Everyone);
                }
                else
                {
                    if (defaultAuth == WebAuthenticationType.Deny)
                    {
                        deniedSids.Add(WebTrusteeSid.Everyone);
                    }
                }
                if (aRef.TrusteeType == TrusteeType.Ldap)
                {
                    // Enumerate all trusted directory ldap accounts
                    using (LdapAccountReferenceReader list = Trustee.EnumGrantedLdapAccounts(m_repo.Session, 0, -1))
                    {
                        trustSids.UnionWith(list.Select(w => w.Sid.ToLFSid()).ToList());
                    }
                    // Enumerate all denied directory ldap accounts
                    using (LdapAccountReferenceReader list = Trustee.EnumDeniedLdapAccounts(m_repo.Session, 0, -1))
                    {
                        deniedSids.UnionWith(list.Select(w => w.Sid.ToLFSid()).ToList());
                    }
                }
            }

            // Enumerate all trusted lfds accounts
            using (LfdsAccountReferenceReader list = Trustee.EnumGrantedLfdsAccounts(m_repo.Session, 0, -1))
            {
                trustSids.UnionWith(list.Select(w => w.Sid.ToLFSid()).ToList());
            }
            // Enumerate all denied lfds accounts
            using (LfdsAccountReferenceReader list = Trustee.EnumDeniedLfdsAccounts(m_repo.Session, 0, -1))
            {
                deniedSids.UnionWith(list.Select(w => w.Sid.ToLFSid()).ToList());
            }

            foreach (LFSecurityIdentifier s in everyoneGroups)
            {
                bool isTrusted = trustSids.Contains(s);
                bool isDenied = deniedSids.Contains(s);
                // Each group is listed once. If it is both trusted and denied it goes only to the
                // trusted list, because of the else-if below.
                if (isTrusted || isDenied)
                {
                    string name = RAExtension.GetRealName(s, m_repo);
                    WebTrusteeType type = RAExtension.GetTrusteeType(s, m_repo);
                    if (isTrusted)
                    {
                        trustedList.Add(new WebTypeTrustee { Name = name, Type = type });
                    }
                    else if (isDenied)
                    {
                        deniedList.Add(new WebTypeTrustee { Name = name, Type = type });
                    }
                }
            }
            // Any denied group makes the whole result Deny, even when other groups are trusted.
            // For example, one denied group and three trusted ones return Deny with just the
            // denied group.
            if (deniedList.Count > 0)
            {
                // Denied groups can be more than authorized groups. when there're denied and authorized, denied should be returned
                return new WebAuthInheritList { Accounts = deniedList.ToArray(), Type = WebAuthenticationType.Deny };
            }
            else if (trustedList.Count > 0)
            {
                return new WebAuthInheritList { Accounts = trustedList.ToArray(), Type = WebAuthenticationType.Trust };
            }
            // Accounts is null, not an empty array, when nothing applies.
            return new WebAuthInheritList { Accounts = null, Type = WebAuthenticationType.NoSet };
        }

        /// <summary>
        /// Enumerates all the non user groups in the repository
        /// </summary>
        /// <param name="sid"></param>
        public void EnumTrusteeGroups(LFSecurityIdentifier sid)
        {
            if (sid == null)
            {
                throw new Exception(StringTable.GetString("MANAGEMENT_SECURITYIDENTIFIER_ID_IS_NULL"));
            }

            // Results accumulate across calls, and a SID seen again is not added twice.
            trusteeGroupsInRepo.UnionWith(Trustee.GetLinkedAccounts(sid, m_repo.Session).Where(w => !w.IsUser).Select(w => w.ToSecurityIdentifier().ToLFSid()));

            if (AccountReference.IsLdapAccountSid(sid))
            {
                using (LdapAccountReferenceReader reader = Trustee.EnumSecuredLdapAccounts(m_repo.Session, 0, -1))
                {
                    IEnumerable<LFSecurityIdentifier> lst = reader.Where(l => !l.IsLdapUser).Select(l => l.Sid.ToLFSid());
                    trusteeGroupsInRepo.UnionWith(lst);
                }
            }
            else if (AccountReference.IsWindowsAccountSid(sid))
            {
                using (WindowsAccountReader reader = Trustee.EnumAllWindowsAccounts(m_repo.Session, 0, -1))
                {
                    IEnumerable<LFSecurityIdentifier> lst = reader.Select(w => m_repo.GetAccountReference(w.Sid)).Where(w => !w.IsUser).Select(w => w.ToSecurityIdentifier().ToLFSid());
                    trusteeGroupsInRepo.UnionWith(lst);
                }
            }

            using (LfdsAccountReferenceReader reader = Trustee.EnumSecuredLfdsAccounts(m_repo.Session, 0, -1))
            {
                IEnumerable<LFSecurityIdentifier> lst = reader.Where(l => !l.IsLfdsUser).Select(l => l.Sid.ToLFSid());
                trusteeGroupsInRepo.UnionWith(lst);
            }
        }

        /// <summary>
        /// feList and prList are indexed to match the visible feature rights and privileges arrays,
        /// so their lengths and order must match those arrays. An empty array skips that whole kind
        /// of right.
        /// </summary>
        public void TravelEffectiveRights(LFSecurityIdentifier sid, WebEffectiveRights[] feList, WebEffectiveRights[] prList, HashSet<LFSecurityIdentifier> visitedGroups = null)
        {
            if (visitedGroups == null)
            {
                visitedGroups = new HashSet<LFSecurityIdentifier>();
            }

            m_arrivedGroup.Add(sid);

            // In cloud mode, EnterpriseFileSystemAccess counts as held if either it or
            // DirectAccessClient is set.
            bool isInCloud = OperationMode.Mode == Common.Util.Mode.Cloud;
            FeatureRights[] visibleFeatures = HiddenRights.GetVisibleFeatureRights();
            Privileges[] visiblePrivileges = HiddenRights.GetVisiblePrivilegesFiltered(m_repo);
            if (AccountReference.IsAccountSid(sid))
            {
                AccountInfo accInfo = Account.GetInfo(sid, m_repo.Session);

                if (feList.Length != 0)
                {
                    for (int index = 0; index < visibleFeatures.Length; index++)
                    {
                        // Feature rights are bit flags, so any overlap with the mask means the
                        // right is held.
                        int mask = (int)visibleFeatures[index];
                        bool hasFeature = ((int)accInfo.FeatureRights & mask) != 0;
                        if (isInCloud && (mask == (int)FeatureRights.EnterpriseFileSystemAccess))
                        {
                            hasFeature = ((int)accInfo.FeatureRights & ((int)FeatureRights.EnterpriseFileSystemAccess | (int)FeatureRights.DirectAccessClient)) != 0;
                        }
                        if (hasFeature)
                        {
                            // Any trustee type other than User is shown as Group.
                            feList[index].Trustees.Add(new WebTypeTrustee { Name = accInfo.Name, Sid = accInfo.Sid.ToString(), Type = accInfo.TrusteeType.Equals(TrusteeType.User) ? WebTrusteeType.ObnevioUser : WebTrusteeType.ObnevioGroup });
                        }
                    }
                }

                if (prList.Length != 0)
                {
                    for (int index = 0; index < visiblePrivileges.Length; index++)
                    {
                        if (((int)accInfo.Privileges & (int)visiblePrivileges[index]) != 0)
                        {
                            prList[index].Trustees.Add(new WebTypeTrustee { Name = accInfo.Name, Sid = accInfo.Sid.ToString(), Type = accInfo.TrusteeType.Equals(TrusteeType.User) ? WebTrusteeType.ObnevioUser : WebTrusteeType.ObnevioGroup });
                        }
                    }
                }

                // Travels through all the group ancestors of that user
                AccountInfo info = accInfo;
                List<string> groups = info.Groups.ToList();
                foreach (string id in groups)
                {
                    LFSecurityIdentifier groupSid = m_repo.GetAccountReference(id).ToSecurityIdentifier().ToLFSid();
                    if (!m_arrivedGroup.Contains(groupSid))
                    {
                        TravelEffectiveRights(groupSid, feList, prList, visitedGroups);
                    }
                }
            }
            else
            {
                AccountReference currentUserRef = m_repo.GetAccountReference(sid);

                TrusteeInfo sidInfo = Trustee.GetInfo(sid, m_repo.Session);
                /*
                //the check is for the situation that:
                //the gene is already traveled and append into the list by a group of the shared user
                //but the gene itself has other inherit groups tags that have not foundout
                //the traveling algorithm will surely end up with infinite loop,
                //therefore, we do the check and skip the tag that we have already got
                 */
                AccountReference gene = null;
                AccountReferenceCollection linkedAccounts = Trustee.GetLinkedAccounts(sid, m_repo.Session);
                foreach (AccountReference target in linkedAccounts)
                {
                    // Any linked user redirects the walk, and the return below skips this SID's
                    // own rights.
                    if (target.IsUser)
                    {
                        gene = target;
                        break;
                    }
                }
                // If we find the user gene, there's no need to travel through groups since all shared users have the same identity 
                if (gene != null)
                {
                    TravelEffectiveRights(gene.ToSecurityIdentifier().ToLFSid(), feList, prList, visitedGroups);
                    return;
                }

                string sidName = RAExtension.GetRealName(sid, m_repo);
                WebTrusteeType sidType = RAExtension.GetTrusteeType(sid, m_repo);
                if (feList.Length != 0)
                {
                    for (int index = 0; index < visibleFeatures.Length; index++)
                    {
                        int mask = (int)visibleFeatures[index];
                        // For non-account trustees, rights are read through TrusteeInfo instead of
                        // AccountInfo bit masks.
                        bool hasFeature = sidInfo.HasAnyFeatureRights((FeatureRights)mask);
                        if (isInCloud && (mask == (int)FeatureRights.EnterpriseFileSystemAccess))
                        {
                            hasFeature = sidInfo.HasAnyFeatureRights(FeatureRights.EnterpriseFileSystemAccess | FeatureRights.DirectAccessClient);
                        }
                        if (hasFeature)
                        {
                            feList[index].Trustees.Add(new WebTypeTrustee { Name = sidName, Sid = sid.ToString(), Type = sidType });
                        }
                    }
                }

                if (prList.Length != 0)
                {
                    for (int index = 0; index < visiblePrivileges.Length; index++)
                    {
                        if (sidInfo.HasAnyPrivileges(visiblePrivileges[index]))
                        {
                            prList[index].Trustees.Add(new WebTypeTrustee { Name = sidName, Sid = sid.ToString(), Type = sidType });
                        }
                    }
                }

                // The code runs only if does NOT reach the end of the tree
                foreach (AccountReference target in linkedAccounts)
                {
                    if (!target.IsUser && !m_arrivedGroup.Contains(target.ToSecurityIdentifier().ToLFSid()))
                    {
                        TravelEffectiveRights(target.ToSecurityIdentifier().ToLFSid(), feList, prList, visitedGroups);
                    }
                }

                // Travel all parent groups the current Info, CreatorOwner should be excluded
                if (!currentUserRef.ToSecurityIdentifier().IsWellKnown(WellKnownSidType.CreatorOwnerSid) && !visitedGroups.Contains(sid))
                {
                    // Enumerate all inherited groups 
                    var infoGroups = Trustee.EnumInheritedGroups(sid, m_repo.Session).ToList();
                    foreach (IAccountReference info in infoGroups)
                    {
                        LFSecurityIdentifier currentSid = info.ToSecurityIdentifier().ToLFSid();
                        visitedGroups.Add(currentSid); // Mark visitedGroups
                    }
                    foreach (IAccountReference info in infoGroups)
                    {
                        // Like the reasons walk, this cast assumes every enumerated group is an
                        // AccountReference.
                        LFSecurityIdentifier currentSid = ((AccountReference)info).ToSecurityIdentifier().ToLFSid();
                        if (!m_arrivedGroup.Contains(currentSid) && trusteeGroupsInRepo.Contains(currentSid))
                        {
                            TravelEffectiveRights(currentSid, feList, prList, visitedGroups); // Travel for parent groups    
                        }
                    }
                }
            }
        }
    }
}
