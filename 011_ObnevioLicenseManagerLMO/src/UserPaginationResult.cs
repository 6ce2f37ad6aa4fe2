using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// One page of a user listing (see Database.GetUserPagination).
    /// </summary>
    public class UserPaginationResult
    {
        private LicenseManagerService.UserPaginationResult m_PaginationResult;

        private List<User> m_Users;

        public int PageSize
        {
            get { return m_PaginationResult.PageSize; }
        }

        public int PageNumber
        {
            get { return m_PaginationResult.PageNumber; }
        }

        public int TotalNumber
        {
            get { return m_PaginationResult.TotalNumber; }
        }

        public Guid QueryToken
        {
            get { return m_PaginationResult.QueryKey; }
        }

        public List<User> Users
        {
            get { return m_Users; }
        }

        internal UserPaginationResult(Database database, LicenseManagerService.UserPaginationResult paginationResult)
        {
            m_PaginationResult = paginationResult;
            m_Users = paginationResult.Users.Select(user => User.Create(database, user)).ToList();
        }
    }
}
