/*
 * Carries the paging and filter values for a user listing on one service-side
 * UserListingParameters object, created with the instance and never replaced. Every public
 * property reads and writes that object directly, with no local copy and no checking. So the
 * object returned by Object reflects every assignment made before it is read, and later
 * assignments keep changing the same object after it has been handed out.
 */
using System;

namespace Obnevio.LicenseManager.LMO
{
    public class UserListingParameters
    {
        /// <summary>
        /// Created in the field initializer so that every property can be used immediately after
        /// construction.
        /// </summary>
        private LicenseManagerService.UserListingParameters m_Object = new LicenseManagerService.UserListingParameters();

        /// <summary>
        /// Returns the live object, not a snapshot, so any later property assignment also changes
        /// what was returned here.
        /// </summary>
        internal LicenseManagerService.UserListingParameters Object
        {
            get
            {
                return m_Object;
            }
        }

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
        /// The nullable properties pass null through unchanged, so they may hold null as well as a
        /// number.
        /// </summary>
        public int? ID
        {
            get
            {
                return m_Object.ID;
            }
            set
            {
                m_Object.ID = value;
            }
        }

        public int? ContainerID
        {
            get
            {
                return m_Object.ContainerID;
            }
            set
            {
                m_Object.ContainerID = value;
            }
        }

        public int? NamespaceID
        {
            get
            {
                return m_Object.NamespaceID;
            }
            set
            {
                m_Object.NamespaceID = value;
            }
        }

        public string SID
        {
            get
            {
                return m_Object.SID;
            }
            set
            {
                m_Object.SID = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Object.Name;
            }
            set
            {
                m_Object.Name = value;
            }
        }

        public string Namespace
        {
            get
            {
                return m_Object.Namespace;
            }
            set
            {
                m_Object.Namespace = value;
            }
        }

        /// <summary>
        /// The array given here is assigned directly to the service object and is not checked.
        /// </summary>
        public Guid[] Licenses
        {
            get
            {
                return m_Object.Licenses;
            }
            set
            {
                m_Object.Licenses = value;
            }
        }

        public int? ProviderID
        {
            get
            {
                return m_Object.ProviderID;
            }
            set
            {
                m_Object.ProviderID = value;
            }
        }

        /// <summary>
        /// PositiveFlag and NegativeFlag store into the service fields PosFlag and NegFlag, whose
        /// names differ from these properties.
        /// </summary>
        public int PositiveFlag
        {
            get
            {
                return m_Object.PosFlag;
            }
            set
            {
                m_Object.PosFlag = value;
            }
        }

        public int NegativeFlag
        {
            get
            {
                return m_Object.NegFlag;
            }
            set
            {
                m_Object.NegFlag = value;
            }
        }

        /// <summary>
        /// Quirks and NameMatchType are plain ints passed through with no range check here.
        /// </summary>
        public int Quirks
        {
            get
            {
                return m_Object.Quirks;
            }
            set
            {
                m_Object.Quirks = value;
            }
        }

        public int NameMatchType
        {
            get
            {
                return m_Object.NameMatchType;
            }
            set
            {
                m_Object.NameMatchType = value;
            }
        }
    }
}
