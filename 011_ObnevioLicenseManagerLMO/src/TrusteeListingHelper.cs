/*
 * Builds a trustee listing request on a service-side TrusteeListingHelper object. Paging, query
 * key and flag properties read and write that object directly. Query and sort conditions are kept
 * instead in local lists of wrapper objects. ListingObject copies those lists into the service
 * object as arrays each time it is read, so conditions added after a read reach the service object
 * only on the next read.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.ServiceModel;

namespace Obnevio.LicenseManager.LMO
{
    public class TrusteeListingHelper
    {
        private LicenseManagerService.TrusteeListingHelper m_Object;
        private List<QueryCondition> m_QueryConditions;
        private List<SortCondition> m_OrderByList;

        public int PageSize
        {
            get
            {
                return m_Object.PageSize;
            }
            set
            {
                m_Object.PageSize = value;
            }
        }

        public int PageNumber
        {
            get
            {
                return m_Object.PageNumber;
            }
            set
            {
                m_Object.PageNumber = value;
            }
        }

        /// <summary>
        /// QueryToken and QueryKey are two names for the same QueryKey value, so setting either
        /// changes both.
        /// </summary>
        public Guid QueryToken
        {
            get
            {
                return m_Object.QueryKey;
            }
            set
            {
                m_Object.QueryKey = value;
            }
        }

        public Guid QueryKey
        {
            get
            {
                return m_Object.QueryKey;
            }
            set
            {
                m_Object.QueryKey = value;
            }
        }

        public int ExclusiveFlags
        {
            get
            {
                return m_Object.ExclusiveFlags;
            }
            set
            {
                m_Object.ExclusiveFlags = value;
            }
        }

        public int InclusiveFlags
        {
            get
            {
                return m_Object.InclusiveFlags;
            }
            set
            {
                m_Object.InclusiveFlags = value;
            }
        }

        /// <summary>
        /// The setter replaces the whole list; assigning null makes the next ListingObject read
        /// throw ArgumentNullException from Select.
        /// </summary>
        public List<QueryCondition> QueryConditions
        {
            get
            {
                return m_QueryConditions;
            }
            set
            {
                m_QueryConditions = value;
            }
        }

        public List<SortCondition> OrderByList
        {
            get
            {
                return m_OrderByList;
            }
            set
            {
                m_OrderByList = value;
            }
        }

        /// <summary>
        /// Each read overwrites both arrays on the service object from the current lists, so empty
        /// lists give empty arrays, not null.
        /// </summary>
        internal LicenseManagerService.TrusteeListingHelper ListingObject
        {
            get
            {
                m_Object.OrderByList = m_OrderByList.Select((ob) => ob.SortObject).ToArray();
                m_Object.QueryConditions = m_QueryConditions.Select((qc) => qc.QueryObject).ToArray();
                return m_Object;
            }
        }
 
        /// <summary>
        /// Both lists start empty so that ListingObject works before any condition is added.
        /// </summary>
        public TrusteeListingHelper()
        {
            m_Object = new LicenseManagerService.TrusteeListingHelper();
            m_OrderByList = new List<SortCondition>();
            m_QueryConditions = new List<QueryCondition>();
        }
    }
}
