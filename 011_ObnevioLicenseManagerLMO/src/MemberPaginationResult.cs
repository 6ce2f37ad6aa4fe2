using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents a pagination of directory Accounts.
    /// </summary>
    public class MemberPaginationResult
    {
        /// <summary>
        /// Paging values read straight from the service object; only the members are converted up
        /// front.
        /// </summary>
        private LicenseManagerService.MemberPaginationResult m_PaginationResult;

        private List<MemberAttributes> m_Members;

        /// <summary>
        /// Gets the pagination page size.
        /// </summary>
        public int PageSize
        {
            get { return m_PaginationResult.PageSize; }
        }

        /// <summary>
        /// Gets the current pagination page number.
        /// </summary>
        public int PageNumber
        {
            get { return m_PaginationResult.PageNumber; }
        }

        /// <summary>
        /// Gets the total number of accounts in the pagination result.
        /// </summary>
        public int TotalNumber
        {
            get { return m_PaginationResult.TotalNumber; }
        }

        /// <summary>
        /// Gets the query key for use with a future query.
        /// </summary>
        public Guid QueryToken
        {
            get { return m_PaginationResult.QueryKey; }
        }

        /// <summary>
        /// Gets the list of Accounts that are paginated.
        /// </summary>
        public List<MemberAttributes> Members
        {
            get { return m_Members; }
        }

        /// <summary>
        /// For internal use only. Initializes a new instance of the <see cref="MemberPaginationResult" /> class.
        /// </summary>
        /// <param name="paginationResult"> The service type object. </param>
        internal MemberPaginationResult(LicenseManagerService.MemberPaginationResult paginationResult)
        {
            m_PaginationResult = paginationResult;
            // The members are converted once, at construction. A null Members list from the
            // service throws here, and an empty list gives an empty list.
            m_Members = paginationResult.Members.Select(mmb => { return new MemberAttributes(mmb); }).ToList();

        }
    }
}
