using Obnevio.LicenseManager.CrossDomainObject;
using System;
using System.Collections.Generic;


namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents a quantifiable SKU's resource limit or usage.
    /// </summary>
    public class ResourceMap : Dictionary<Guid, int>
    {
        // Constructors
        /// <summary>
        /// Create a new instance of LicenseManager.LMO.ResourceMap.
        /// </summary>
        public ResourceMap() { }

        /// <summary>
        /// Copies the entries; a null map throws here.
        /// </summary>
        internal ResourceMap(Dictionary<Guid, int> map)
        {
            foreach (var entry in map)
            {
                this[entry.Key] = entry.Value;
            }
        }

        // Get resource numbers
        private int? GetResourceOrNull(Guid key)
        {
            // Null means the resource is absent, which differs from a stored value of 0.
            return !ContainsKey(key) ? (int?)null : this[key];
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing agenda manager profiles.
        /// </summary>
        /// <remarks>
        /// The resource representing agenda manager profile is no longer used. For future compatibility, this property should not be used.
        /// </remarks>
        public int? AgendaManagerProfiles
        {
            get { return GetResourceOrNull(WellKnownResourceType.AgendaManagerProfiles); }
        }
        /// <summary>
        /// Gets the limit or usage of the resource representing databases.
        /// </summary>
        public int? Databases
        {
            get { return GetResourceOrNull(WellKnownResourceType.Databases); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the CPU's of the Obnevio products that need to register with License Manager.
        /// </summary>
        /// <remarks>
        /// The resource representing the CPU of the Obnevio product is no longer used. For future compatibility, this property should not be used.
        /// </remarks>
        public int? FullConcurrentUsers
        {
            get { return GetResourceOrNull(WellKnownResourceType.FullConcurrentUsers); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing a retrieval-only CPU on a connection.
        /// </summary>
        public int? RetrievalConcurrentUsers
        {
            get { return GetResourceOrNull(WellKnownResourceType.RetrievalConcurrentUsers); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the limit of the number of unique CPU's that Public Portal recognizes.
        /// </summary>
        public int? PublicPortalCpus
        {
            get { return GetResourceOrNull(WellKnownResourceType.PublicPortalCpus); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the limit of the number of dual CPU's that Public Portal recognizes.
        /// </summary>
        public int? PublicPortalDualCpus
        {
            get { return GetResourceOrNull(WellKnownResourceType.PublicPortalDualCpus); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the limit of the number of multiple CPU's that Public Portal recognizes.
        /// </summary>
        public int? PublicPortalMultiCpus
        {
            get { return GetResourceOrNull(WellKnownResourceType.PublicPortalMultiCpus); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the limit of the number of users that Public Portal recognizes.
        /// </summary>
        /// <remarks>
        /// The resource representing the user count of the Public Portal is no longer used. For future compatibility, this property should not be used.
        /// </remarks>
        public int? PublicPortalUsers
        {
            get { return GetResourceOrNull(WellKnownResourceType.PublicPortalUsers); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing security profiles.
        /// </summary>
        /// <remarks>
        /// The resource representing security profiles is no longer used. For future compatibility, this property should not be used.
        /// </remarks>
        public int? SecurityProfiles
        {
            get { return GetResourceOrNull(WellKnownResourceType.SecurityProfiles); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the forms portal.
        /// </summary>
        public int? FormsPortal
        {
            get { return GetResourceOrNull(WellKnownResourceType.FormsPortal); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the authenticated submitters.
        /// </summary>
        public int? AuthenticatedSubmitters
        {
            // The four properties from here on look up license type IDs rather than resource type
            // IDs.
            get { return GetResourceOrNull(WellKnownLicenseType.AuthenticatedSubmitter); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the full named users.
        /// </summary>
        public int? FullNamedUsers
        {
            get { return GetResourceOrNull(WellKnownLicenseType.Full); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the restricted named users.
        /// </summary>
        public int? RestrictedNamedUsers
        {
            get { return GetResourceOrNull(WellKnownLicenseType.Restricted); }
        }

        /// <summary>
        /// Gets the limit or usage of the resource representing the retrieval-only users.
        /// </summary>
        public int? RetrievalNamedUsers
        {
            get { return GetResourceOrNull(WellKnownLicenseType.Retrieval); }
        }
    }
}
