using System;

namespace Contracts.WebAccess
{
    /// <summary>
    /// One sort column of a listing request: the column name and its direction.
    /// </summary>
    [Serializable]
    public class SortColumn
    {
        public string colName;
        public bool sortAscending;
    }
}
