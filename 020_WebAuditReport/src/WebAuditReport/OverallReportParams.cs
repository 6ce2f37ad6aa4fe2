/*
 * Keeps a report's query settings in session and turns them into SQL or a remotable form.
 * ReportState pairs one OverallReportParams with a saved flag and stores it in session under
 * param_ plus a guid. OverallReportParams holds paging, sort, chart and time zone choices, plus
 * the selected users and intervals. Its criteria and event options are rebuilt whenever a
 * non-empty repository is assigned. The SQL methods join the options' SELECT text with the
 * criteria's condition clause, and the object can round-trip through Base64 binary serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Odbc;
using AuditCommon;

namespace WebAuditReport
{
    public class ReportState
    {
        /// <summary>
        /// Each new state starts with fresh parameters whose repository is empty.
        /// </summary>
        public OverallReportParams Params = new OverallReportParams();
        public bool Saved=false;

        //call this when loading a query
        public static ReportState Get(string guid, System.Web.SessionState.HttpSessionState Session)
        {
            // Get creates and stores a state on first use for a guid, so it never returns null.
            // Reset replaces the state unconditionally.
            ReportState state = Session["param_" + guid] as ReportState;
            if (state == null)
            {
                Session["param_" + guid] = state = new ReportState();
            }
            return state;
        }
        //call this when starting a new query
        internal static void Reset(string guid, System.Web.SessionState.HttpSessionState Session)
        {
            Session["param_" + guid] = new ReportState();
        }
    }


    /// <summary>
    /// BinaryFormatter in GetSerializationString requires this type and every object reachable from
    /// its fields, such as users, intervals, criteria and options, to be serializable.
    /// </summary>
    [Serializable]
    public class OverallReportParams
    {
        
        private bool m_showHidden;

        private int m_pageSize;

        private String m_SelAuditRepository;

        private classes.DBDataDescriptor m_desc;

        /// <summary>
        /// For XAxis, such as event_time
        /// </summary>
        private String m_chartXAxisSelection;

        /// <summary>
        /// For Series in xml data such as which user has what property
        /// </summary>
        private String m_chartSeriesSelection;

        private int m_chartTimeUnitSelection;
        private int m_chartStyleSelection;

        /// <summary>
        /// readonly fixes only the list references; callers change their contents in place.
        /// </summary>
        public readonly System.Collections.Generic.List<User> selectedUsers;
        public readonly System.Collections.Generic.List<User> filteredUsers;
        public readonly System.Collections.Generic.List<Interval> selectedIntervals;

        public WholeCriteria criteria;
        public WholeEventSelection options;
        public ReportGridColumnState columnDisplayState;
        public List<DataField> postbackSelectedCols;


        public bool ShowHidden
        {
            get { return m_showHidden; }
            set { m_showHidden = value; }
        }

        public int PageSize
        {
            get { return m_pageSize; }
            set { m_pageSize = value; }
        }

        public String SelAuditRepository
        {
            get { return m_SelAuditRepository; } 
            // Assigning a different non-empty repository rebuilds the descriptor, criteria and
            // options, which discards earlier criteria. Assigning the same value does nothing.
            set 
            {
                bool changed=m_SelAuditRepository!=value;
                m_SelAuditRepository = value;
                if(changed)
                    OnReposChange(value);
            }
        }

        public classes.DBDataDescriptor DataDescriptor
        {
            get { return m_desc; }
        }

        //change the descriptor according to the repos, and re-initialize the collections as well
        private void OnReposChange(string newRepos)
        {
            if(string.IsNullOrEmpty(newRepos))
                return;
            // The descriptor is set before the criteria and options are built from this object.
            m_desc = classes.DBDataDescriptor.GetDescriptor(newRepos);
            criteria = new WholeCriteria(this);
            options = new WholeEventSelection(this);
            // The first event selection starts with its auto-selected columns chosen.
            options[0].SelectAllAutoSelectedColumns();
        }

        /// <summary>
        /// Its constructor picks an initial display mode from the server's time zone.
        /// </summary>
        public readonly TimezoneSettings TimezoneSettings = new TimezoneSettings();

        private String m_primarySortColumn = "";
        private String m_primarySortDir = "ASC"; //ASC or DESC (case-sensitive)
        private String m_secondarySortColumn = "";
        private String m_secondarySortDir = "ASC"; //ASC or DESC (case-sensitive)
        
        public String PrimarySortColumn
        {
            get { return m_primarySortColumn; }
            set { m_primarySortColumn = value; }
        }
        public String PrimarySortDir
        {
            get { return m_primarySortDir; }
            set { m_primarySortDir = value; }
        }
        public String SecondarySortColumn
        {
            get { return m_secondarySortColumn; }
            set { m_secondarySortColumn = value; }
        }
        public String SecondarySortDir
        {
            get { return m_secondarySortDir; }
            set { m_secondarySortDir = value; }
        }


        public String ChartXAxisSelection
        {
            get {
                return m_chartXAxisSelection;
            }
            set { m_chartXAxisSelection = value; }
        }

        public String ChartSeriesSelection
        {
            get{
                return m_chartSeriesSelection;
            }
            set { m_chartSeriesSelection = value; }
        }

        public int ChartTimeUnitSelection
        {
            get {
                return m_chartTimeUnitSelection;
            }
            set { m_chartTimeUnitSelection = value; }
        }

        public int ChartStyleSelection
        {
            get { 
                return m_chartStyleSelection; 
            }
            set { m_chartStyleSelection = value; }
        }

        /// <summary>
        /// True once an X-axis selection is stored; the other chart settings are not checked.
        /// </summary>
        public bool HasChartPreferences
        {
            get { 
                return !string.IsNullOrEmpty(m_chartXAxisSelection);
            }
        }

        
        public OverallReportParams() //needed by serialization
        {
            PageSize = 25;
            ShowHidden = false;
            // m_SelAuditRepository starts null, so assigning "" counts as a change, but
            // OnReposChange ignores empty names. DataDescriptor, criteria and options therefore
            // stay null until a real repository is assigned.
            SelAuditRepository = "";
            selectedUsers = new System.Collections.Generic.List<User>();
            filteredUsers = new System.Collections.Generic.List<User>();
            selectedIntervals = new System.Collections.Generic.List<Interval>();
            columnDisplayState = new ReportGridColumnState();
            LinkSelectedUsers();
        }

        private bool LinkSelectedUsers()
        {
            return true;
        }

        /// <summary>
        /// An empty SELECT is returned unchanged. Otherwise the condition built against all
        /// available columns is appended after " AND ", and queryStringParameters is handed to the
        /// criteria for filling.
        /// </summary>
        public String GetSqlCommand(Dictionary<string, Object> queryStringParameters)
        {
            string sqlSelect = this.options.GetSqlSelect();
            if (sqlSelect.Length == 0)
                return sqlSelect;

            List<DataField> avail = this.options.GetAllAvailableColumns();
            string sqlWhere = this.criteria.GetSqlConditionClause(avail, queryStringParameters);
            sqlSelect += sqlWhere.Length > 0 ? " AND " + sqlWhere : "";
            return sqlSelect;
        }

        /// <summary>
        /// Uses the same joining as GetSqlCommand, applied to the count form of the SELECT.
        /// </summary>
        public String GetSqlCommandCount(Dictionary<string, Object> queryStringParameters)
        {
            string sqlSelect = this.options.GetSqlSelectCount();
            if (sqlSelect.Length == 0)
                return sqlSelect;

            List<DataField> avail = this.options.GetAllAvailableColumns();
            string sqlWhere = this.criteria.GetSqlConditionClause(avail, queryStringParameters);
            sqlSelect += sqlWhere.Length > 0 ? " AND " + sqlWhere : "";
            return sqlSelect;
        }

        /// <summary>
        /// The ranked query is wrapped as derived table TableWithRanks, and only rows whose
        /// Cur_Rank_ falls inside the 1-based page are kept. For example, pageNum 3 with pageSize
        /// 25 gives BETWEEN 51 AND 75.
        /// </summary>
        public String GetSqlCommandCustomPaged(List<DataField> selectedCols, string primarySortCol, bool primaryIsDesc, string secondarySortCol, bool secondaryIsDesc, int pageNum, int pageSize, Dictionary<string, Object> queryStringParameters)
        {
            string sqlSelect = this.options.GetSqlSelectCustomPagedDerivedTable(selectedCols, primarySortCol, primaryIsDesc, secondarySortCol, secondaryIsDesc);
            if (sqlSelect.Length == 0)
                return sqlSelect;

            List<DataField> avail = this.options.GetAllAvailableColumns();
            string sqlWhere = this.criteria.GetSqlConditionClause(avail, queryStringParameters);
            sqlSelect += sqlWhere.Length > 0 ? " AND " + sqlWhere : "";
            String sqlDerivedTable = String.Format("( {0} ) {1}",sqlSelect, "TableWithRanks");
            String sqlPaged = String.Format("SELECT * FROM {0} WHERE {1} BETWEEN {2} AND {3}", sqlDerivedTable, "Cur_Rank_", (pageNum - 1) * pageSize + 1, pageNum * pageSize);
            return sqlPaged;
        }

        public string GetSelectedUsersString()
        {
            int count = this.selectedUsers.Count;
            if (count == 0)
                return "No users selected.";
            else
                return string.Format("({0} selected user{1}/group{1})", count, count == 1 ? "" : "s");
        }

        /// <summary>
        /// Binary-serializes the whole object and returns it Base64-encoded; DeserializeString
        /// reverses this.
        /// </summary>
        public string GetSerializationString()
        {
            MemoryStream _memoryStream = new MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter _bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            _bf.Serialize(_memoryStream, this);
            return Convert.ToBase64String(_memoryStream.ToArray());
        }

        public static OverallReportParams DeserializeString(string encoding)
        {
            byte[] a_bStruct = Convert.FromBase64String(encoding); 
            MemoryStream serializationStream = new MemoryStream(a_bStruct);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter _bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // Throws if the text is not Base64 or does not hold a serialized OverallReportParams.
            return (OverallReportParams)_bf.Deserialize(serializationStream);

        }

        /// <summary>
        /// Side effect: postbackSelectedCols is overwritten with the columns selected under
        /// columnDisplayState. A new, empty parameter dictionary goes to GetAllDefinedCondition and
        /// is then passed on with the conditions it returns.
        /// </summary>
        public AuditRemoting.RemotableOverallReportParams   getRemotableOverallReportParams()
        {
            List<AuditRemoting.RemotableDataField> selectedFields = new List<AuditRemoting.RemotableDataField>();
            this.postbackSelectedCols = this.options.GetAllSelectedColumns(columnDisplayState);
            foreach (DataField field in postbackSelectedCols)
            {
                selectedFields.Add(field.getRemotableDataField());
            }

            List<DataField> availableFields = this.options.GetAllAvailableColumns();
            Dictionary<string, Object> queryStringParameters = new Dictionary<string, Object>();
            List<string> definedConditions = this.criteria.GetAllDefinedCondition(availableFields, queryStringParameters);
            List<AuditRemoting.RemotableDataField> remotableAvailableFields = new List<AuditRemoting.RemotableDataField>();
            foreach(DataField field in availableFields)
            {
                remotableAvailableFields.Add(field.getRemotableDataField());
            }

            return new AuditRemoting.RemotableOverallReportParams(remotableAvailableFields, definedConditions, queryStringParameters,
                this.options.getRemotableWholeEventSelection(), this.criteria.getRemotableWholeCriteria(), selectedFields,
                this.PrimarySortColumn, this.PrimarySortDir, this.SecondarySortColumn, this.SecondarySortDir, m_SelAuditRepository);
        }
    }
}
