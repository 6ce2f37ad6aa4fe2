/*
 * Reads and writes a repository trustee's audit settings. These are the success and failure
 * audit-class masks and, per event type, the list of reasons a user must give. GetAuditInfo turns
 * the trustee's own or inherited masks into an AuditInfo. When the server has the advanced audit
 * trail feature, it also collects reasons from the trustee and its parent groups, and in cloud
 * mode folds the per-event results into merged event groups. SetAuditInfo writes masks back and
 * calls SetReasons per event type, which creates, renames or deletes reasons to match the
 * submitted list. The static InsertXml and ParseXml map the same settings to and from an "audit"
 * element of numeric attribute codes and a "requirereason" element of reason children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Principal;
using System.Xml;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess.Audit;
using LfPortable.Security.Principal;

#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CS0618 // Type or member is obsolete

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    /// <summary>
    /// The instance methods all work through the repository given to the constructor. The static
    /// XML methods take the repository and server as arguments instead, so they need no instance.
    /// </summary>
    class TrusteeAuditHandler
    {
        /// <summary>
        /// Supplies the Session, SessionAdapter and Server used by GetAuditInfo, SetAuditInfo,
        /// GetEffectiveReasons and SetReasons.
        /// </summary>
        private WARepository m_repo;

        public TrusteeAuditHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Pairs each XML attribute name with an audit class. InsertXml writes one attribute per
        /// entry in this order and ParseXml reads the same names back, so an entry added here
        /// changes both the exported and the accepted attributes.
        /// </summary>
        private static AUDITREASON[] m_auditList = new AUDITREASON[]{
            new AUDITREASON(){Name = "session", Type = AuditClasses.Session},
            new AUDITREASON(){Name = "auditing", Type = AuditClasses.Auditing},
            new AUDITREASON(){Name = "account", Type = AuditClasses.Account},
            new AUDITREASON(){Name = "volume", Type = AuditClasses.Volume},
            new AUDITREASON(){Name = "privileged", Type = AuditClasses.PrivilegedOperation},
            new AUDITREASON(){Name = "entry", Type = AuditClasses.Entry},
            new AUDITREASON(){Name = "entrylisting", Type = AuditClasses.EntryListing},
            new AUDITREASON(){Name = "definition", Type = AuditClasses.Metadata},
            new AUDITREASON(){Name = "rmaction", Type = AuditClasses.RecordsManagement},
            new AUDITREASON(){Name = "search", Type = AuditClasses.Search},
            new AUDITREASON(){Name = "annotation", Type = AuditClasses.Annotation},
            new AUDITREASON(){Name = "page", Type = AuditClasses.Page},
            new AUDITREASON(){Name = "viewcontent", Type = AuditClasses.View},
            new AUDITREASON(){Name = "export", Type = AuditClasses.Export},
            new AUDITREASON(){Name = "rmfileplan", Type = AuditClasses.FilePlan},
            new AUDITREASON(){Name = "custom", Type = AuditClasses.Custom}};

        /// <summary>
        /// Lists the event types whose existing reasons ParseXml deletes before importing. These
        /// are the same eight types that InsertXml exports under "requirereason".
        /// </summary>
        private static AuditEventType[] m_auditEventTypeList = new AuditEventType[]{
            AuditEventType.ExportDocument,
            AuditEventType.PrintDocument,
            AuditEventType.ExportBriefcase,
            AuditEventType.DeleteElectronicFile,
            AuditEventType.DeleteEntry,
            AuditEventType.DeletePage,
            AuditEventType.DeleteVolume,
            AuditEventType.DeleteDocumentVersion };

        /// <summary>
        /// Gets the AuditInfo object for the given trustee SID string
        /// </summary>
        /// <param name="id">The SID string representation for the trustee</param>
        /// <returns>AuditInto object with current settings for trustee</returns>
        public AuditInfo GetAuditInfo(string id)
        {
            // The SecurityIdentifier constructor throws if the id is not a valid SID string,
            // before any repository call is made.
            TrusteeInfo info = Trustee.GetInfo(new SecurityIdentifier(id), m_repo.Session);
            AuditInfo auditInfo = new AuditInfo() { ID = id, AuditMaskAssigned = info.AuditMaskAssigned};

            // Cloud mode selects the cloud list of audit classes below and also folds reason
            // events into merged groups.
            bool isCloud = OperationMode.Mode == Mode.Cloud;

            // If not inheriting
            if (auditInfo.AuditMaskAssigned)
            {
                // The trustee has its own assignment, so the masks it returned are used directly.
                // Each is cast by numeric value to the web enum.
                auditInfo.SuccessAuditMask = (WebAuditClasses)info.SuccessAuditMask;
                auditInfo.FailureAuditMask = (WebAuditClasses)info.FailureAuditMask;
            }
            else
            {
                // The trustee inherits, so only the two mask fields are refreshed from the server.
                // A NoPrivilege error is swallowed and the masks are left unset here, so the
                // caller still gets an AuditInfo. Any other repository error propagates.
                try
                {
                    //specify the field mask to indicate which fields are to be retrieved
                    info.Refresh(TrusteeInfo.TrusteeFields.SuccessAuditMask | TrusteeInfo.TrusteeFields.FailureAuditMask, false);
                    auditInfo.SuccessAuditMask = (WebAuditClasses)info.SuccessAuditMask;
                    auditInfo.FailureAuditMask = (WebAuditClasses)info.FailureAuditMask;
                }
                catch (ObnevioRepositoryException ex)
                {
                    if (ex.ErrorCode != Rpc.RepositoryErrorCode.NoPrivilege)
                    {
                        throw;
                    }
                    else
                    {
                        //queried user doesn't have the system search privilege and thus can't retrieve the requested information
                    }
                }
            }

            #region Audit Events

            // Each entry is a single audit-class value, and it serves as both the bit tested below
            // and the Value of its mask row.
            int[] auditClasses = isCloud ? MetadataManagementHelper.AuditClassesCloud : MetadataManagementHelper.AuditClasses;
            //Populating AuditEventMasks

            List<WebAuditEventMask> eventMasks = auditClasses.Select(a => new WebAuditEventMask() { AuditName = GetAuditClassName((WebAuditClasses) a), Value = a }).ToList();
            // Each row's flags come from ANDing the trustee's mask with that row's class value.
            // For example, a success mask holding only the Session and Entry bits marks just those
            // two rows as SuccessMask. Sorting comes after this loop because the loop relies on
            // eventMasks and auditClasses sharing indexes.
            for(int i = auditClasses.Length-1; i>-1; i--)                   
            {
                eventMasks[i].SuccessMask = ((int)auditInfo.SuccessAuditMask & auditClasses[i]) != 0;
                eventMasks[i].FailureMask = ((int)auditInfo.FailureAuditMask & auditClasses[i]) != 0;
            }
            eventMasks.Sort();
            auditInfo.AuditEventMasks = eventMasks.ToArray();

            // Reason lists are built only when the server reports this feature. Otherwise
            // AuditEvents is never assigned by this method.
            if (m_repo.Server.Features.Contains("Advanced Audit Trail"))
            {
                LFSecurityIdentifier sid = new LFSecurityIdentifier(id);
                List<AccountReference> actRefs = new List<AccountReference>();
                // The trustee's own account reference is put first in actRefs. It also becomes
                // currentTrustee below, which lets the reason merge tell own reasons from group
                // reasons.
                AccountReference actRef = m_repo.GetAccountReference(sid);
                actRefs.Add(actRef);
                // The Everyone SID is not expanded into groups, so only its own reasons are read.
                if (!sid.IsWellKnown(WellKnownSidType.WorldSid))
                {
                    try
                    {
                        List<SecurityIdentifier> parentSids;
                        // For the session's own user, group SIDs come from the session adapter.
                        // For anyone else they come from EnumInheritedGroups, where any exception
                        // is logged and treated as having no groups.
                        if (sid == LFSecurityIdentifier.ToLFSid(m_repo.SessionAdapter.UserIdentity))
                        {
                            parentSids = m_repo.SessionAdapter.GetGroupIdentities().ToList();
                        }
                        else
                        {
                            try
                            {
                                parentSids = Trustee.EnumInheritedGroups(sid, m_repo.Session).Select(act => act.ToSecurityIdentifier()).ToList();
                            }
                            catch (Exception ex)
                            {
                                Logger.LogImportantException(ex);
                                parentSids = new List<SecurityIdentifier>();
                            }
                        }
                        // Each parent group is added after the trustee, so the trustee is always
                        // the first account visited per event.
                        foreach (SecurityIdentifier spid in parentSids)
                        {
                            actRefs.Add(m_repo.GetAccountReference(spid));
                        }
                    }
                    catch (ObnevioRepositoryException ex)
                    {
                        // A NoPrivilege error while reading groups is swallowed. The merge then
                        // runs with the trustee plus whatever groups were added before the error.
                        if (ex.ErrorCode != Rpc.RepositoryErrorCode.NoPrivilege)
                        {
                            throw;
                        }
                        else
                        {
                            //queried user doesn't have the system search privilege and thus can't retrieve the requested information
                        }
                    }
                }

                // One entry is created per configured event type ID, named through
                // GetAuditTypeName. Its EffectiveReasons are filled in by the loop below.
                List<WebAuditEvent> auditEvents = MetadataManagementHelper.AuditEventTypes.Select(a => new WebAuditEvent() { Name = GetAuditTypeName((AuditEventType)a), ID = a }).ToList();

                foreach (WebAuditEvent webAudit in auditEvents)
                {
                    // Keys on reason Id, so one reason found on several accounts becomes a single
                    // EffectiveInfo listing every account that holds it.
                    Dictionary<int, EffectiveInfo> reasonsDic = new Dictionary<int, EffectiveInfo>();
                    WebTypeTrustee currentTrustee = new WebTypeTrustee(actRef);
                    foreach (AccountReference actRect in actRefs)
                    {
                        AuditReasonReader reasonReader = null;
                        try
                        {
                            using (reasonReader = Auditing.GetAuditReasons(actRect, (AuditEventType)webAudit.ID, m_repo.Session))
                            {
                                foreach (AuditReason ar in reasonReader)
                                {
                                    if (!reasonsDic.ContainsKey(ar.Id))
                                    {
                                        reasonsDic[ar.Id] = new EffectiveInfo() { ID = ar.Id, Name = ar.ReasonText, Inherited = false };
                                    }
                                    // The trustee itself is added as the shared currentTrustee
                                    // instance, while each group gets a new WebTypeTrustee. This
                                    // is what lets the Contains check below recognise the trustee.
                                    reasonsDic[ar.Id].Trustees.Add((actRect.ToSecurityIdentifier().ToString() != id) ? new WebTypeTrustee(actRect) : currentTrustee);
                                    // A reason is marked inherited when a group holds it and the
                                    // trustee is not yet among its holders. Because the trustee is
                                    // visited first, suppose T holds reason 5 and group G holds
                                    // reasons 5 and 7. Reason 5 ends with holders [T, G] and
                                    // Inherited false, while reason 7 ends with holders [G] and
                                    // Inherited true.
                                    if ((actRect.ToSecurityIdentifier().ToString() != id)
                                        && !reasonsDic[ar.Id].Trustees.Contains(currentTrustee))
                                    {
                                        reasonsDic[ar.Id].Inherited = true;
                                    }
                                }
                            }
                        }
                        catch(ObnevioRepositoryException ex)
                        {
                            // NoSuchEntry for one account is skipped so the remaining accounts are
                            // still read. Any other repository error propagates.
                            if (ex.ErrorCode != Rpc.RepositoryErrorCode.NoSuchEntry)
                            {
                                throw;
                            }
                        }
                    }
                    // The reasons come out in the dictionary's enumeration order, not in any sort
                    // order.
                    webAudit.EffectiveReasons = reasonsDic.Select(kvp => kvp.Value).ToArray();
                }

                if (isCloud)
                {
                    // write for audit events
                    Dictionary<MergedAuditEventType, int[]> auditReasonArr = MetadataManagementHelper.AuditEventTypesCloud;

                    List<WebAuditEvent> auditEvents2 = new List<WebAuditEvent>();

                    // Each merged type collects reasons from every per-type event whose ID appears
                    // in that type's array. Reasons are deduplicated by name, and the first one
                    // met in auditEvents order wins. If two listed events both carry a reason
                    // named "x", only the one from the earlier event is kept, including its
                    // Inherited flag and holders.
                    foreach (KeyValuePair<MergedAuditEventType, int[]> typeValuePair in auditReasonArr)
                    {
                        HashSet<string> nameSet = new HashSet<string>();
                        WebAuditEvent currAudit = new WebAuditEvent() { Name = GetMergedAuditTypeName(typeValuePair.Key), ID = (int)typeValuePair.Key };

                        List<EffectiveInfo> effs = new List<EffectiveInfo>();
                        foreach (WebAuditEvent audit in auditEvents)
                        {
                            foreach (EffectiveInfo e in audit.EffectiveReasons)
                            {
                                if (Array.IndexOf(typeValuePair.Value, audit.ID) > -1 && !nameSet.Contains(e.Name))
                                {
                                    nameSet.Add(e.Name);
                                    effs.Add(e);
                                }
                            }
                        }

                        currAudit.EffectiveReasons = effs.ToArray();
                        auditEvents2.Add(currAudit);
                    }

                    // In cloud mode the caller sees only the merged groups, with their
                    // MergedAuditEventType value as ID. SetAuditInfo expects those same IDs back.
                    auditInfo.AuditEvents = auditEvents2.ToArray();
                }
                else
                {
                    auditInfo.AuditEvents = auditEvents.ToArray();
                }
            }
            #endregion

            // Both feature flags are copied into the result whatever happened in the branches
            // above. The Server object is disposed when the block ends.
            using (Server server = m_repo.Server)
            {
                auditInfo.HasFeature_RecordsMansgement = server.Features.Contains(FEATURE.FEATURE_RECORDS_MANAGEMENT);
                auditInfo.HasFeature_AdvancedAuditTrail = server.Features.Contains(FEATURE.FEATURE_ADVANCEDAUDITTRAIL);
            }

            // Reports whether the current session holds ConfigureAuditSeverity, the same privilege
            // the XML methods require.
            auditInfo.HasPrivilege_Audit = m_repo.SessionAdapter.HasAnyPrivileges(Privileges.ConfigureAuditSeverity);
            
            return auditInfo;
        }

        /// <summary>
        /// Sets the audit settings based on an AuditInfo object
        /// </summary>
        /// <param name="id">The SID string representation for the trustee</param>
        /// <param name="info">AuditInfo object with settings to be updated</param>
        public void SetAuditInfo(string id, AuditInfo info)
        {
            // Loads the trustee and sets the inherit flag first, so the flag is saved even when
            // the masks below are left untouched.
            SecurityIdentifier sid = new SecurityIdentifier(id);
            TrusteeInfo trustee = Trustee.GetInfo(sid, m_repo.Session);
            trustee.AuditMaskAssigned = info.AuditMaskAssigned;
                   
            

            // If not inheriting
            if (info.AuditMaskAssigned)
            {
                // Clears the RecordsManagement bit on the caller's own AuditInfo object before
                // copying it. For example, Session|RecordsManagement becomes Session.
                if (!m_repo.Server.Features.Contains(FEATURE.FEATURE_RECORDS_MANAGEMENT))
                {
                    // Without the records management feature, exclude the records management bits before setting.
                    info.SuccessAuditMask &= ~WebAuditClasses.RecordsManagement;
                    info.FailureAuditMask &= ~WebAuditClasses.RecordsManagement;
                }

                trustee.SuccessAuditMask = (AuditClasses)info.SuccessAuditMask;

                // Without an audit trail feature, the failure mask is not written and the trustee
                // keeps the value it was loaded with.
                if (m_repo.Server.Features.Contains(FEATURE.FEATURE_ADVANCEDAUDITTRAIL) || m_repo.Server.Features.Contains(FEATURE.FEATURE_AUDITTRAIL))
                {
                    trustee.FailureAuditMask = (AuditClasses)info.FailureAuditMask;
                }
            }
            
            // Reasons are written only with advanced audit trail and a non-null event list. A null
            // AuditEvents leaves every stored reason as it was.
            if (m_repo.Server.Features.Contains(FEATURE.FEATURE_ADVANCEDAUDITTRAIL) && info.AuditEvents != null)
            {
                if (OperationMode.Mode == Mode.Cloud)
                {
                    Dictionary<MergedAuditEventType, int[]> auditReasonArr = MetadataManagementHelper.AuditEventTypesCloud;

                    foreach (WebAuditEvent eventType in info.AuditEvents)
                    {
                        // Each merged group's reasons are written to every underlying event type
                        // in its array. An ID that is not a key of the dictionary throws
                        // KeyNotFoundException.
                        foreach (int au in auditReasonArr[(MergedAuditEventType)eventType.ID])
                        {
                            SetReasons(id, eventType.EffectiveReasons, au);
                        }
                    }
                }
                else
                {
                    foreach (WebAuditEvent eventType in info.AuditEvents)
                    {
                        // Outside cloud mode the event ID is the AuditEventType value itself.
                        SetReasons(id, eventType.EffectiveReasons, eventType.ID);
                    }
                }
            }

            // Reasons are saved one by one inside SetReasons before the trustee is saved. If a
            // SetReasons call throws, the mask changes are never saved.
            trustee.Save();
        }

        /// <summary>
        /// Get a list of effective audit reasons for a particular trustee ID and event type
        /// </summary>
        /// <param name="id">The trustee SID string</param>
        /// <param name="type">The type of event to return</param>
        /// <returns>EffectiveInfo array</returns>
        public EffectiveInfo[] GetEffectiveReasons(string id, int type)
        {
            // Collects every reason that applies to the trustee for one event type. TravelHelper
            // first records the trustee's groups, then walks reasons starting from Everyone, so
            // Everyone's reasons come first in the list.
            LFSecurityIdentifier userID = new LFSecurityIdentifier(id);
            LFSecurityIdentifier worldID = new LFSecurityIdentifier(WellKnownSidType.WorldSid, null);
            TravelHelper travel = new TravelHelper(m_repo);
            travel.EnumTrusteeGroups(userID);
            List<EffectiveInfo> reasonList = new List<EffectiveInfo>();
            travel.TravelEffectiveReasons(worldID, (AuditEventType)type, reasonList, null);

            // For the CREATOR OWNER SID only the Everyone pass runs. Every other SID also gets its
            // own pass, which appends after Everyone's reasons.
            if (!userID.IsWellKnown(WellKnownSidType.CreatorOwnerSid))
            {
                travel.TravelEffectiveReasons(userID, (AuditEventType)type, reasonList, null);
            }

            return reasonList.ToArray();
        }

        /// <summary>
        /// Write the audit reasons to the server
        /// </summary>
        /// <param name="sid">The trustee ID to write the reasons to</param>
        /// <param name="reasons">The list of reasons to write</param>
        /// <param name="type">The type of reason to write</param>
        public void SetReasons(string sid, EffectiveInfo[] reasons, int type)
        {
            SecurityIdentifier userID = new SecurityIdentifier(sid);
            // Captures the trustee's stored reasons for this type once, before any change. Both
            // loops below compare against this snapshot.
            IAuditReason[] oldReasons = Auditing.GetAuditReasons(LFSecurityIdentifier.ToLFSid(userID), (AuditEventType)type, m_repo.Session).ToArray();

            bool isCloud = OperationMode.Mode == Mode.Cloud;
            // Create new custom Audit reasons
            foreach (EffectiveInfo reason in reasons)
            {
                // Inherited reasons belong to groups and are not written to this trustee.
                if (!reason.Inherited)
                {
                    // Cloud mode matches stored reasons by text, so a renamed reason counts as new
                    // and is created. The old text is then removed by the delete loop. Other modes
                    // match by Id and update the text in place.
                    IAuditReason found = isCloud ? Array.Find(oldReasons, (IAuditReason r) => r.ReasonText == reason.Name) : Array.Find(oldReasons, (IAuditReason r) => r.Id == reason.ID);

                    if (found == null)
                    {
                        AuditReason newReason = new AuditReason(userID, (AuditEventType)type, m_repo.Session);
                        newReason.ReasonText = reason.Name;
                        newReason.Save();
                    }
                    else
                    {
                        found.ReasonText = reason.Name;
                        found.Save();
                    }
                }
            }

            // Delete old audit reasons
            foreach (AuditReason oldReason in oldReasons)
            {
                // A stored reason survives if any submitted entry matches it, inherited ones
                // included. In cloud mode, stored "A" with submitted ["B"] ends with "B" created
                // and "A" deleted, and the delete is committed by Save.
                if ((isCloud ? Array.Find(reasons, (EffectiveInfo r) => r.Name == oldReason.ReasonText) : Array.Find(reasons, (EffectiveInfo r) => r.ID == oldReason.Id)) == null)
                {
                    oldReason.Delete();
                    oldReason.Save();
                }
            }
        }

        /// <summary>
        /// Insert audit settings for a trustee into the xml routine
        /// </summary>
        /// <param name="xmldoc">XML Document for the routine</param>
        /// <param name="ele">Root element for the current trustee</param>
        /// <param name="repo">Repository for the trustee</param>
        /// <param name="trusteeinfo">TrusteeInfo for the trustee</param>
        /// <param name="server">Server for the repo</param>
        public static void InsertXml(XmlDocument xmldoc,
            ref XmlElement ele,
            WARepository repo,        
            TrusteeInfo trusteeinfo,
            Server server)
        {
            // Writes nothing unless an audit trail feature is present and the session holds
            // ConfigureAuditSeverity.
            if ((server.Features.Contains(FEATURE.FEATURE_ADVANCEDAUDITTRAIL)
                || server.Features.Contains(FEATURE.FEATURE_AUDITTRAIL)) && repo.SessionAdapter.HasAnyPrivileges(Privileges.ConfigureAuditSeverity))
            {      
                XmlElement eleAudit = xmldoc.CreateElement("audit");
                bool canSuccess, canFailure;
                string val = "";
                // An inheriting trustee gets only inherit="1" and no class attributes. ParseXml
                // treats exactly that value as inherit.
                if (!trusteeinfo.AuditMaskAssigned)
                {
                    eleAudit.SetAttribute("inherit", "1");
                }
                else
                {
                    AuditClasses auditClass;
                    // Each class gets a code: 0 for none, 1 for success, 2 for failure, 3 for
                    // both. ParseXml reads back the same codes. A class counts as set only when
                    // all of its bits are present in the mask.
                    for (int i = 0; i < m_auditList.Length; i++)
                    {
                        auditClass = m_auditList[i].Type;
                        canSuccess = (trusteeinfo.SuccessAuditMask & auditClass) == auditClass;
                        canFailure = (trusteeinfo.FailureAuditMask & auditClass) == auditClass;

                        if (canSuccess & canFailure)
                        {
                            val = "3";
                        }
                        else if (canSuccess)
                        {
                            val = "1";
                        }
                        else if (canFailure)
                        {
                            val = "2";
                        }
                        else
                        {
                            val = "0";
                        }
                        eleAudit.SetAttribute(m_auditList[i].Name, val);
                    }
                }
                // The audit element is appended even when it carries only the inherit attribute.
                ele.AppendChild(eleAudit);

                // Exports stored reasons for the eight event types under short type names.
                // ParseXml maps those same names back to event types.
                if (server.Features.Contains(FEATURE.FEATURE_ADVANCEDAUDITTRAIL))
                {
                    XmlElement eleReason = xmldoc.CreateElement("requirereason");
                    buildXmlStringForReason(xmldoc, eleReason, trusteeinfo.Sid, repo, AuditEventType.ExportDocument, "export");
                    buildXmlStringForReason(xmldoc, eleReason, trusteeinfo.Sid, repo, AuditEventType.ExportBriefcase, "briefcase");
                    buildXmlStringForReason(xmldoc, eleReason, trusteeinfo.Sid, repo, AuditEventType.PrintDocument, "print");
                    buildXmlStringForReason(xmldoc, eleReason, trusteeinfo.Sid, repo, AuditEventType.DeleteElectronicFile, "deleteedoc");
                    buildXmlStringForReason(xmldoc, eleReason, trusteeinfo.Sid, repo, AuditEventType.DeleteEntry, "deleteentry");
                    buildXmlStringForReason(xmldoc, eleReason, trusteeinfo.Sid, repo, AuditEventType.DeletePage, "deletepages");
                    buildXmlStringForReason(xmldoc, eleReason, trusteeinfo.Sid, repo, AuditEventType.DeleteVolume, "deletevolume");
                    buildXmlStringForReason(xmldoc, eleReason, trusteeinfo.Sid, repo, AuditEventType.DeleteDocumentVersion, "deleteversion");
                    
                    ele.AppendChild(eleReason);
                }
            }
        }

        /// <summary>
        /// Adds custom audit reasons to an xml string
        /// </summary>
        private static void buildXmlStringForReason(XmlDocument xmldoc, XmlElement _requirereason, SecurityIdentifier sid, WARepository repo, AuditEventType rType, string type)
        {
            // Appends one "reason" child per stored reason, carrying the short type name and the
            // reason text. A type with no reasons adds nothing.
            List<IAuditReason> reasons = Auditing.GetAuditReasons(LFSecurityIdentifier.ToLFSid(sid), rType, repo.Session).ToList();
            
            if (reasons.Count > 0)
            {
                XmlElement _reason;

                foreach (IAuditReason ar in reasons)
                {
                    _reason = xmldoc.CreateElement("reason");
                    _reason.SetAttribute("type", type);
                    _reason.SetAttribute("text", ar.ReasonText);

                    _requirereason.AppendChild(_reason);
                }
            }
        }

        /// <summary>
        /// Parses an xml routine node for audit settings
        /// </summary>
        /// <param name="node">Root node for the trustee audit settings</param>
        /// <param name="nsMgr">XML name space manager</param>
        /// <param name="trusteeinfo">TrusteeInfo object to update</param>
        /// <param name="server">Server for the repo</param>
        /// <param name="repo">Repository for updating the trustee</param>
        public static void ParseXml(XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo, Server server, WARepository repo)
        {
            string val = "";
            // Without either audit trail feature the node is ignored entirely and the trustee is
            // not saved.
            bool usedAudit = server.Features.Contains(FEATURE.FEATURE_ADVANCEDAUDITTRAIL) || server.Features.Contains(FEATURE.FEATURE_AUDITTRAIL);
            if (usedAudit)
            {
                // Without the privilege nothing is parsed, but the trustee is still saved at the
                // end.
                if (repo.SessionAdapter.HasAnyPrivileges(Privileges.ConfigureAuditSeverity))
                {
                    // A missing audit element leaves the inherit flag and both masks as they were.
                    XmlElement eleFlags = (XmlElement)node.SelectSingleNode("child::ns:audit", nsMgr);
                    if (eleFlags != null)
                    {
                        val = eleFlags.GetAttribute("inherit");
                        // Only the value "1" means inherit. A missing attribute or any other value
                        // switches the trustee to its own masks.
                        if (val == "1")
                        {
                            trusteeinfo.AuditMaskAssigned = false;
                        }
                        else
                        {
                            trusteeinfo.AuditMaskAssigned = true;
                            // Both masks are reset to zero first, so any class whose attribute is
                            // missing or not 0 to 3 ends with neither bit set. For example,
                            // session="3" and entry="1" give a success mask of Session|Entry and a
                            // failure mask of Session.
                            trusteeinfo.SuccessAuditMask = 0;
                            trusteeinfo.FailureAuditMask = 0;
                            for (int i = 0; i < m_auditList.Length; i++)
                            {
                                val = eleFlags.GetAttribute(m_auditList[i].Name);
                                switch (val)
                                {
                                    //none
                                    case "0":
                                        break;
                                    //success
                                    case "1":
                                        trusteeinfo.SuccessAuditMask |= m_auditList[i].Type;
                                        break;
                                    //failure
                                    case "2":
                                        trusteeinfo.FailureAuditMask |= m_auditList[i].Type;
                                        break;
                                    //both
                                    case "3":
                                        trusteeinfo.SuccessAuditMask |= m_auditList[i].Type;
                                        trusteeinfo.FailureAuditMask |= m_auditList[i].Type;
                                        break;
                                }
                            }
                        }
                    }

                    if (server.Features.Contains(FEATURE.FEATURE_ADVANCEDAUDITTRAIL))
                    {
                        // Every stored reason for the eight types is deleted before import, so the
                        // XML replaces rather than merges. A node with no reason children leaves
                        // the trustee with none.
                        foreach (AuditEventType rType in m_auditEventTypeList)
                        {
                            foreach (AuditReason ar in Auditing.GetAuditReasons(LFSecurityIdentifier.ToLFSid(trusteeinfo.Sid), rType, repo.Session))
                            {
                                ar.Delete();
                                ar.Save();
                            }
                        }

                        // Reason elements with empty text or an unrecognised type attribute are
                        // skipped. Each accepted one is saved as a new reason.
                        if (node.SelectNodes("child::ns:requirereason/ns:reason", nsMgr).Count > 0)
                        {
                            AuditReason aReason = null;
                            foreach (XmlElement eleReason in node.SelectNodes("child::ns:requirereason/ns:reason", nsMgr))
                            {
                                aReason = null;
                                val = eleReason.GetAttribute("type");

                                string text = eleReason.GetAttribute("text");

                                if (!string.IsNullOrEmpty(text))
                                {
                                    switch (val)
                                    {
                                        case "export":
                                            aReason = new AuditReason(trusteeinfo.Sid, AuditEventType.ExportDocument, repo.Session);
                                            break;
                                        case "briefcase":
                                            aReason = new AuditReason(trusteeinfo.Sid, AuditEventType.ExportBriefcase, repo.Session);
                                            break;
                                        case "print":
                                            aReason = new AuditReason(trusteeinfo.Sid, AuditEventType.PrintDocument, repo.Session);
                                            break;
                                        case "deleteedoc":
                                            aReason = new AuditReason(trusteeinfo.Sid, AuditEventType.DeleteElectronicFile, repo.Session);
                                            break;
                                        case "deleteentry":
                                            aReason = new AuditReason(trusteeinfo.Sid, AuditEventType.DeleteEntry, repo.Session);
                                            break;
                                        case "deletepages":
                                            aReason = new AuditReason(trusteeinfo.Sid, AuditEventType.DeletePage, repo.Session);
                                            break;
                                        case "deletevolume":
                                            aReason = new AuditReason(trusteeinfo.Sid, AuditEventType.DeleteVolume, repo.Session);
                                            break;
                                        case "deleteversion":
                                            aReason = new AuditReason(trusteeinfo.Sid, AuditEventType.DeleteDocumentVersion, repo.Session);
                                            break;
                                    }

                                    if (aReason != null)
                                    {
                                        aReason.ReasonText = text;
                                        aReason.Save();
                                    }
                                }
                            }
                        }
                    }
                }
                // Saves the masks and inherit flag whenever an audit trail feature exists, even
                // when the privilege check skipped parsing.
                trusteeinfo.Save();
            }
        }

        /// <summary>
        /// Translates the audit class value to a friendly string
        /// </summary>
        private string GetAuditClassName(WebAuditClasses auditClass)
        {
            // Anything that is not exactly one of the listed members, such as a combination of
            // bits, gets the MANAGEMENT_UNKNOWN text.
            string name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_UNKNOWN");

            switch(auditClass)
            {
                case WebAuditClasses.Session:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_SESSION");
                    break;
                case WebAuditClasses.AuditConfiguration:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_AUDIT_CONFIGURATION");
                    break;
                case WebAuditClasses.Account:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_ACCOUNT");
                    break;
                case WebAuditClasses.Volume:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_VOLUME");
                    break;
                case WebAuditClasses.PrivilegedOperation:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_PRIVILEGED_OPERATION");
                    break;
                case WebAuditClasses.Entry:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_ENTRY");
                    break;
                case WebAuditClasses.Metadata:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_METADATA");
                    break;
                case WebAuditClasses.RecordsManagement:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_RECORDS_MANAGEMENT");
                    break;
                case WebAuditClasses.Search:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_SEARCH");
                    break;
                case WebAuditClasses.Annotation:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_ANNOTATION");
                    break;
                case WebAuditClasses.Page:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_PAGE");
                    break;
                case WebAuditClasses.View:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_VIEW");
                    break;
                case WebAuditClasses.Export:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_EXPORT");
                    break;
                case WebAuditClasses.FilePlan:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_FILE_PLAN");
                    break;
                case WebAuditClasses.Custom:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_CUSTOM");
                    break;
                case WebAuditClasses.EntryListing:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_ENTRY_LISTING");
                    break;
            }

            return name;
        }

        /// <summary>
        /// Gives the display text for each of the eight reason event types, falling back to
        /// MANAGEMENT_UNKNOWN for any other value.
        /// </summary>
        private string GetAuditTypeName(AuditEventType auditType)
        {
            string name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_UNKNOWN");

            switch(auditType)
            {
                case AuditEventType.DeleteElectronicFile:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DELETE_ELECTRONIC_FILE");
                    break;
                case AuditEventType.DeleteEntry:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DELETE_ENTRY");
                    break;
                case AuditEventType.DeletePage:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DELETE_PAGE");
                    break;
                case AuditEventType.DeleteVolume:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DELETE_VOLUME");
                    break;
                case AuditEventType.ExportDocument:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_EXPORT_DOCUMENT");
                    break;
                case AuditEventType.ExportBriefcase:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_EXPORT_BRIEFCASE");
                    break;
                case AuditEventType.PrintDocument:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_PRINT_DOCUMENT");
                    break;
                case AuditEventType.DeleteDocumentVersion:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DELETE_DOCUMENT_VERSION");
                    break;
            }

            return name;
        }

        /// <summary>
        /// Names the three merged cloud groups, falling back to MANAGEMENT_UNKNOWN for any other
        /// value.
        /// </summary>
        private string GetMergedAuditTypeName(MergedAuditEventType auditType)
        {
            string name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_UNKNOWN");

            switch (auditType)
            {
                case MergedAuditEventType.Delete:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_REASON_DELETE");
                    break;
                case MergedAuditEventType.Export:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_REASON_EXPORT");
                    break;
                case MergedAuditEventType.Print:
                    name = Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_REASON_PRINT");
                    break;
            }

            return name;
        }

        /// <summary>
        /// Links the attribute name used in the routine XML to the audit class whose bits that
        /// attribute encodes.
        /// </summary>
        private struct AUDITREASON
        {
            public string Name;
            public AuditClasses Type;
        }
    }
}
