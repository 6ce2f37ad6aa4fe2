using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class QueryCondition
    {
        public string FieldName { get; set; }
        public int MatchType { get; set; }
        public SqlQueryOperator QueryOperator { get; set; }
        public bool ReverseOperator { get; set; }
        public object[] SearchValList { get; set; }
        public object SearchValue { get; set; }
    }
}
