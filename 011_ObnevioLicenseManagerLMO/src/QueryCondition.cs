/*
 * Holds one search condition in its own fields: field name, single value or value list, operator,
 * a reverse flag and a match type. QueryObject copies those fields into one service-side condition
 * object that this instance keeps and returns on every read.
 */
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    public class QueryCondition
    {
        /// <summary>
        /// Created once in the constructor and refilled on each QueryObject read, so a caller
        /// holding an earlier result sees later changes too.
        /// </summary>
        private LicenseManagerService.QueryCondition m_Object;
        private string m_FieldName;
        private object m_SearchValue;
        private List<object> m_SearchValList;
        private bool m_ReverseOperator;
        private SqlQueryOperator m_QueryOperator;
        private int m_MatchType;

        public string FieldName
        {
            get { return m_FieldName; }
            set { m_FieldName = value; }
        }

        public object SearchValue
        {
            get { return m_SearchValue; }
            set { m_SearchValue = value; }
        }

        public List<object> SearchValList
        {
            get { return m_SearchValList; }
            set { m_SearchValList = value; }
        }

        public bool ReverseOperator
        {
            get { return m_ReverseOperator; }
            set { m_ReverseOperator = value; }
        }

        public SqlQueryOperator QueryOperator
        {
            get { return m_QueryOperator; }
            set { m_QueryOperator = value; }
        }

        public int MatchType
        {
            get { return m_MatchType; }
            set { m_MatchType = value; }
        }

        internal LicenseManagerService.QueryCondition QueryObject
        {
            get
            {
                m_Object.FieldName = m_FieldName;
                m_Object.ReverseOperator = m_ReverseOperator;
                m_Object.SearchValue = m_SearchValue;
                // The ?. keeps a null SearchValList from throwing; the service object then gets
                // null rather than an empty array.
                m_Object.SearchValList = m_SearchValList?.ToArray();
                m_Object.QueryOperator = (LicenseManagerService.SqlQueryOperator)m_QueryOperator;
                m_Object.MatchType = m_MatchType;

                return m_Object;
            }
        }

        /// <summary>
        /// Create an empty QueryCondition instance
        /// </summary>
        public QueryCondition()
        {
            // Defaults are an empty value list, an empty-string search value and a non-reversed
            // Equal operator, while MatchType stays 0.
            m_SearchValList = new List<object>();
            m_SearchValue = string.Empty;
            m_ReverseOperator = false;
            m_QueryOperator = SqlQueryOperator.Equal;
            m_Object = new LicenseManagerService.QueryCondition();
        }
    }
}
