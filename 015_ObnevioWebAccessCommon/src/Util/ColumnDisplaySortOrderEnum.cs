using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Enumeration of the ways the Web Access List Panel can be sorted.
    /// </summary>
    public enum ColumnDisplaySortOrderEnum
    {
        /// <summary>
        /// Not Specified means we should use the default setting.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// Sort in ascending order.
        /// </summary>
        A = 1,

        /// <summary>
        /// Sort in descending order.
        /// </summary>
        D = 2,
    }
}
