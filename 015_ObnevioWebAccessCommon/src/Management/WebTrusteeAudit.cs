using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Audit Reasons
    /// Also used to transfer securable audit trail operation type
    /// </summary>
    [Serializable()]
    public class WebAuditReason
    {
        // Whether user has manage audit privilege, can set reasons for the user
        public bool HasPrivilege_Audit;

        // list of current available reasons
        public WebAuditEvent[] Reasons;

        // linked account, the account to get rights for
        public String LinkedAccount;
    }

    /// <summary>
    /// Audit Event Mask
    /// </summary>
    [Serializable()]
    public class WebAuditEventMask : IComparable<WebAuditEventMask>
    {
        /// <summary>
        /// Masks are sorted by AuditName only; a null name throws.
        /// </summary>
        public String AuditName;
        public int Value;
        /// <summary>
        /// Audit successes of this event when set.
        /// </summary>
        public bool SuccessMask;
        /// <summary>
        /// Audit failures of this event when set.
        /// </summary>
        public bool FailureMask;

        public int CompareTo(WebAuditEventMask other)
        {
            WebAuditEventMask webEvent = other;
            return this.AuditName.CompareTo(webEvent.AuditName);
        }
    }

    /// <summary>
    /// Audit Reason
    /// Also used to transfer securable audit trail operation type
    /// </summary>
    [Serializable()]
    public class WebAuditEvent
    {
        public String Name;
        public int ID;
        /// <summary>
        /// Trustees this reason applies to, and whether the link is inherited.
        /// </summary>
        public EffectiveInfo[] EffectiveReasons;
    }

    /// <summary>
    /// Audit Info
    /// </summary>
    [Serializable()]
    public class AuditInfo
    {
        /// <summary>
        /// Audit settings for the trustee with this ID.
        /// </summary>
        public String ID;
        public bool AuditMaskAssigned;
        public WebAuditClasses SuccessAuditMask;
        public WebAuditClasses FailureAuditMask;
        public WebAuditEventMask[] AuditEventMasks;
        public WebAuditEvent[] AuditEvents;
        /// <summary>
        /// Records management and advanced audit flags tell the page which sections to show.
        /// </summary>
        public bool HasFeature_RecordsMansgement;
        public bool HasFeature_AdvancedAuditTrail;
        public bool HasPrivilege_Audit;
    }
}
