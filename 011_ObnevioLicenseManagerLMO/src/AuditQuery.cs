using Obnevio.LicenseManager.CrossDomainObject;
using System;
using System.Collections.Generic;
using System.Linq;

using LMS = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// The AuditQuery class is for searching audit data against specified criteria.
    /// </summary>
    public class AuditQuery
    {
        /// <summary>
        /// One bit per optional filter; a bit is set when its property is assigned, and only
        /// flagged values are copied into the request.
        /// </summary>
        private enum QueryFlags
        {
            NoneFlags = 0x0000,
            PageSize = 0x0001,
            /// <summary>
            /// Name spelled as it stands; it is the flag set by PageNumber.
            /// </summary>
            PageNumer = 0x0002,
            StartDate = 0x0010,
            EndDate = 0x0020,
            OperatorSID = 0x0040,
            EventTypes = 0x0080,
            ObjectClass = 0x0100,
            ObjectType = 0x0200,
            AscendingTimeOrder = 0x0400,
            IsSystemPrincipal = 0x0800,
            QueryCondition = 0x1000,
            IsApplicationAccount = 0x2000,
            IncludeFailureEvent = 0x4000,
        }

        private Database m_Database;
        private LMS.AuditQueryHelper m_QueryHelper;

        /// <summary>
        /// Starts as NoneFlags, so an unconfigured query sends only the default page.
        /// </summary>
        private QueryFlags m_QueryFlags;
        private int m_PageSize;
        private int m_PageNumber;
        private DateTime m_StartTime;
        private DateTime m_EndTime;
        private bool m_AscendingTimeOrder;
        private string m_OperatorSID;
        private bool m_IsSystemPrincipal;
        private bool? m_IsApplicationAccount;
        private bool? m_IncludeFailureEvent;
        private AuditObject m_AuditObjectClass;
        private AuditObject m_AuditObjectType;
        private HashSet<EventType> m_EventTypes;
        private List<QueryCondition> m_QueryConditions;

        /// <summary>
        /// Used when PageSize or PageNumber was never assigned, giving the first 20 records.
        /// </summary>
        private int defaultPageSize = 20;
        private int defaultPageNumber = 1;

        /// <summary>
        /// Each page of report can display at most this number of records.
        /// </summary>
        public int PageSize
        {
            get { return m_PageSize; }
            set
            {
                m_PageSize = value;
                m_QueryFlags |= QueryFlags.PageSize;
            }
        }

        /// <summary>
        /// The number of the page to retrieve.
        /// </summary>
        public int PageNumber
        {
            get { return m_PageNumber; }
            set
            {
                m_PageNumber = value;
                m_QueryFlags |= QueryFlags.PageNumer;
            }
        }

        /// <summary>
        /// Events occur after this time will be included.
        /// </summary>
        public DateTime StartTime
        {
            get { return m_StartTime; }
            set
            {
                m_StartTime = value;
                m_QueryFlags |= QueryFlags.StartDate;
            }
        }

        /// <summary>
        /// Events occur before this time will be included.
        /// </summary>
        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                m_QueryFlags |= QueryFlags.EndDate;
            }
        }

        /// <summary>
        /// Return the result set in ascending or descending order of event time.
        /// 
        /// Use the AscendingTimeOrder property together with the StartTime and
        /// EndTime properties to narrow down the query to a certain period of time,
        /// then retrieve the result against the specified order of event time.
        /// If it is true, the result will be in the ascending order of event time.
        /// Otherwise it will be in descending order of event time.
        /// </summary>
        public bool AscendingTimeOrder
        {
            get { return m_AscendingTimeOrder; }
            set
            {
                m_AscendingTimeOrder = value;
                m_QueryFlags |= QueryFlags.AscendingTimeOrder;
            }
        }

        /// <summary>
        /// Only return events of specific principal given its SID string.
        /// </summary>
        public string OperatorSID
        {
            get { return m_OperatorSID; }
            set
            {
                m_OperatorSID = value;
                m_QueryFlags |= QueryFlags.OperatorSID;
            }
        }

        /// <summary>
        /// If true, only return events that are performed by a system principal.
        /// If false, only return events that are perormed by a user principal or a group principal.
        /// </summary>
        public bool IsSystemPrincipal
        {
            get { return m_IsSystemPrincipal; }
            set
            {
                m_IsSystemPrincipal = value;
                m_QueryFlags |= QueryFlags.IsSystemPrincipal;
            }
        }

        /// <summary>
        /// Only return events that are performed by an application account.
        /// </summary>
        public bool? IsApplicationAccount
        {
            get { return m_IsApplicationAccount; }
            set
            {
                m_IsApplicationAccount = value;
                m_QueryFlags |= QueryFlags.IsApplicationAccount;
            }
        }

        /// <summary>
        /// If true, return both successful and failed events.
        /// Otherwise, only return successful events.
        /// </summary>
        public bool? IncludeFailureEvent
        {
            get { return m_IncludeFailureEvent; }
            set
            {
                m_IncludeFailureEvent = value;
                m_QueryFlags |= QueryFlags.IncludeFailureEvent;
            }
        }

        /// <summary>
        /// Only return events of specific event types.
        /// </summary>
        public HashSet<EventType> EventTypes
        {
            // Returns the caller's own set, so changes to it after assignment still reach the next
            // query even though the flag was set only once.
            get { return m_EventTypes; }
            set
            {
                m_EventTypes = value;
                m_QueryFlags |= QueryFlags.EventTypes;
            }
        }

        /// <summary>
        /// Only return events that are applied on specified object class 
        /// (User, Group, Service, Volume, Settings, VersionUpgrade).
        /// </summary>
        public AuditObject AuditObjectClass
        {
            get { return m_AuditObjectClass; }
            set
            {
                m_AuditObjectClass = value;
                m_QueryFlags |= QueryFlags.ObjectClass;
            }
        }

        /// <summary>
        /// Only return events that are applied on specified object type 
        /// (UserPrincipal, GroupPrincipal, WindowsGroupPrincipal, ComputerPrincipal, 
        /// ApplicationServicePrincipal, Volume, LicenseManagerSettings, LicenseBlock, VersionUpgrade).
        /// </summary>
        public AuditObject AuditObjectType
        {
            get { return m_AuditObjectType; }
            set
            {
                m_AuditObjectType = value;
                m_QueryFlags |= QueryFlags.ObjectType;
            }
        }

        /// <summary>
        /// Use search conditions to refine the query.
        /// </summary>
        public List<QueryCondition> QueryConditions
        {
            get { return m_QueryConditions; }
            set
            {
                m_QueryConditions = value;
                m_QueryFlags |= QueryFlags.QueryCondition;
            }
        }

        internal AuditQuery(Database database)
        {
            m_Database = database;
            m_QueryHelper = new LMS.AuditQueryHelper();
        }

        /// <summary>
        /// Create a new instance of AuditQuery
        /// </summary>
        /// <param name="database">A Database object that represents the License Manager to be connected to.</param>
        /// <returns>An new instance of AuditQuery class.</returns>
        public static AuditQuery CreateAuditQuery(Database database)
        {
            return new AuditQuery(database);
        }

        /// <summary>
        /// Copies only the filters whose flag is set into the shared helper. Flags are never
        /// cleared, and a later call does not reset fields, so values sent once stay set on the
        /// helper.
        /// </summary>
        private void SetQueryHelper()
        {
            // Defaults are written first so the flagged paging values below override them.
            m_QueryHelper.PageNumber = defaultPageNumber;
            m_QueryHelper.PageSize = defaultPageSize;
            if ((m_QueryFlags & QueryFlags.StartDate) != 0)
            {
                m_QueryHelper.StartTime = m_StartTime;
            }
            if ((m_QueryFlags & QueryFlags.EndDate) != 0)
            {
                m_QueryHelper.EndTime = m_EndTime;
            }
            if ((m_QueryFlags & QueryFlags.AscendingTimeOrder) != 0)
            {
                m_QueryHelper.AscendingTimeOrder = m_AscendingTimeOrder;
            }
            if ((m_QueryFlags & QueryFlags.OperatorSID) != 0)
            {
                m_QueryHelper.OperatorSID = m_OperatorSID;
            }
            if ((m_QueryFlags & QueryFlags.IsSystemPrincipal) != 0)
            {
                m_QueryHelper.IsSystemPrincipal = m_IsSystemPrincipal;
            }
            if ((m_QueryFlags & QueryFlags.IsApplicationAccount) != 0)
            {
                m_QueryHelper.IsApplicationAccount = m_IsApplicationAccount;
            }
            if ((m_QueryFlags & QueryFlags.IncludeFailureEvent) != 0)
            {
                m_QueryHelper.IncludeFailureEvent = m_IncludeFailureEvent;
            }
            // Assigning null to EventTypes still sets the flag, and Select would then throw here.
            if ((m_QueryFlags & QueryFlags.EventTypes) != 0)
            {
                m_QueryHelper.EventTypes = m_EventTypes.Select(et => (LMS.EventType)et).ToArray();
            }
            if ((m_QueryFlags & QueryFlags.ObjectClass) != 0)
            {
                m_QueryHelper.ObjectClass = (LMS.AuditObject)m_AuditObjectClass;
            }
            if ((m_QueryFlags & QueryFlags.ObjectType) != 0)
            {
                m_QueryHelper.ObjectType = (LMS.AuditObject)m_AuditObjectType;
            }
            if ((m_QueryFlags & QueryFlags.PageNumer) != 0)
            {
                m_QueryHelper.PageNumber = m_PageNumber;
            }
            if ((m_QueryFlags & QueryFlags.PageSize) != 0)
            {
                m_QueryHelper.PageSize = m_PageSize;
            }
            if ((m_QueryFlags & QueryFlags.QueryCondition) != 0)
            {
                // Every condition needs a non-null SearchValList, or ToArray throws. MatchType is
                // not copied here, unlike QueryCondition.QueryObject.
                m_QueryHelper.QueryConditions = m_QueryConditions.Select(qc =>
                {
                    return new LMS.QueryCondition()
                    {
                        FieldName = qc.FieldName,
                        ReverseOperator = qc.ReverseOperator,
                        SearchValue = qc.SearchValue,
                        SearchValList = qc.SearchValList.ToArray(),
                        QueryOperator = (LMS.SqlQueryOperator)qc.QueryOperator
                    };
                }).ToArray();
            }
        }

        /// <summary>
        /// Retrieve audit data against the specified filter criteria.
        /// </summary>
        /// <returns>An AuditReporter object that contains audit data and query information (total count, total page etc.).</returns>
        public AuditReporter GetReport()
        {
            // Any failure, including helper setup, is turned into a License Manager exception.
            try
            {
                // Must run before the request so the helper carries the current property values.
                SetQueryHelper();

                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/audit/getauditreport", null, true);
                using (var response = WebUtils.SendRequest("POST", uriBuilder.Uri, m_QueryHelper, null))
                {
                    // The response stream is read inside the using block, before the response is
                    // disposed.
                    return new AuditReporter(WebUtils.DeserializeFromStream<LMS.AuditReporter>(response.GetResponseStream()));
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }
    }
}
