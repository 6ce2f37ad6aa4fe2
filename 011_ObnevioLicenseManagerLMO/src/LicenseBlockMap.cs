using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents a license block map containg the capacity or/and usage of specified resources for some license blocks.
    /// </summary>
    public class LicenseBlockMap : Dictionary<Guid, ResourceMap>
    {
        // Constructors
        /// <summary>
        /// Create a new instance of LicenseManager.LMO.LicenseBlockMap.
        /// </summary>
        public LicenseBlockMap() { }

        /// <summary>
        /// Keys are license block IDs. Guid.Empty is reserved for global resources shared by all
        /// blocks. A null map leaves this map empty.
        /// </summary>
        internal LicenseBlockMap(Dictionary<Guid, Dictionary<Guid, int>> map)
        {
            if (map == null)
            {
                return;
            }

            foreach (var entry in map)
            {
                this[entry.Key] = new ResourceMap(entry.Value);
            }
        }

        /// <summary>
        /// ResourceMap derives from Dictionary&lt;Guid, int&gt;, so values are passed by reference,
        /// not copied.
        /// </summary>
        internal Dictionary<Guid, Dictionary<Guid, int>> ToLMMap()
        {
            Dictionary<Guid, Dictionary<Guid, int>> map = new Dictionary<Guid, Dictionary<Guid, int>>();
            foreach (var entry in this)
            {
                map[entry.Key] = entry.Value;
            }
            return map;
        }

        // Public methods
        /// <summary>
        /// Retrieves the ResourceMap that represents global resource information.
        /// Global resources are shared by all LicenseBlocks.
        /// </summary>
        /// <returns>The ResourceMap that represents global resource information.</returns>
        public ResourceMap GetGlobalResources()
        {
            // Returns null rather than an empty map when no global entry exists.
            if (this.ContainsKey(Guid.Empty))
            {
                return this[Guid.Empty];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets global resources.
        /// </summary>
        /// <param name="resourceMap">Specifies the global resources.</param>
        public void SetGlobalResources(ResourceMap resourceMap)
        {
            // Replaces any existing global entry instead of merging with it.
            this[Guid.Empty] = resourceMap;
        }

        /// <summary>
        /// Retrieves the instance limit of the specified quantifiable SKU for a license block.
        /// </summary>
        /// <param name="licenseBlockUuid">Specify the unique identifier of the license block.</param>
        /// <param name="resourceUuid">Specify the unique identifier of a quantifiable aspect of the SKU.
        /// LicenseManager.CrossDomainObject.WellKnownResourceType contains constants for the unique identifiers of some popular resources in Obnevio products described both as static properties and as XML.
        /// LicenseManager.CrossDomainObject.WellKnownLicenseType contains constants for the unique identifiers of the license resources of some popular Obnevio products described both as static properties and as XML.
        /// </param>
        /// <returns>
        /// Returns the instance limit of the specified quantifiable SKU if it's found in the dictionary. Otherwise, returns null.
        /// </returns>
        public int? GetInstanceLimit(Guid licenseBlockUuid, Guid resourceUuid)
        {
            // Returns null when either the block or the resource is missing, never 0, so absent
            // and zero stay distinct.
            if (ContainsKey(licenseBlockUuid) && this[licenseBlockUuid].ContainsKey(resourceUuid))
            {
                return this[licenseBlockUuid][resourceUuid];
            }
            else return null;
        }

        /// <summary>
        /// Retrieves the ResourceMap of a license block.
        /// </summary>
        /// <param name="licenseBlockUuid">Specify the unique identifier of the license block.</param>
        /// <returns>The ResourceMap that represents the specified license block.</returns>
        public ResourceMap GetLicenseBlockResources(Guid licenseBlockUuid)
        {
            if (ContainsKey(licenseBlockUuid))
            {
                return this[licenseBlockUuid];
            }
            else return null;
        }

        /// <summary>
        /// Returns the resources of all license blocks, excluding the global resources.
        /// </summary>
        /// <returns>A list of license block identifiers paired with their ResourceMap.</returns>
        public List<KeyValuePair<Guid, ResourceMap>> GetInstanceLimits()
        {
            List<KeyValuePair<Guid, ResourceMap>> ret = new List<KeyValuePair<Guid, ResourceMap>>();
            // Skips the Guid.Empty global entry. A block whose ResourceMap value is null is still
            // listed, with a null value.
            foreach(var entry in Keys)
            {
                if (!entry.Equals(Guid.Empty))
                    ret.Add(new KeyValuePair<Guid, ResourceMap>(entry, GetLicenseBlockResources(entry)));
            }

            return ret;
        }
    }
}
