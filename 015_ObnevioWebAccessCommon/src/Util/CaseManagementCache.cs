using System;
using System.Collections.Concurrent;
using Obnevio.BPM;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Handles all in-memory caching for case management.
    /// </summary>
    public class CaseManagementCache
    {
        private ConcurrentDictionary<Guid, WACaseType> m_caseTypesById = new ConcurrentDictionary<Guid, WACaseType>();
        /// <summary>
        /// Keyed by name with the default ordinal comparer; a later type with the same name
        /// overwrites the earlier entry.
        /// </summary>
        private ConcurrentDictionary<string, WACaseType> m_caseTypesByName = new ConcurrentDictionary<string, WACaseType>();

        private void CacheCaseTypeInfo(Guid caseTypeId, string caseTypeName, BPMServerRegistration registration)
        {
            WACaseType caseType = null;
            if (caseTypeId != Guid.Empty)
            {
                if (m_caseTypesById.ContainsKey(caseTypeId))
                { return; }
                // Blocks on .Result to fetch synchronously on a cache miss. Two threads missing on
                // the same id can both fetch; the later write simply replaces the earlier one.
                caseType = CaseManagementHelper.GetWACaseTypeInfo(Obnevio.BPM.CaseManagement.CaseTypes.Get(caseTypeId, registration).Result, registration);
            }

            if (caseType != null)
            {
                // The id key is parsed back from the fetched type, so a server id that is not a
                // valid Guid throws here.
                m_caseTypesById[Guid.Parse(caseType.Id)] = caseType;
                m_caseTypesByName[caseType.Name] = caseType;
            }
        }

        /// <summary>
        /// Gets the case type object for the given id
        /// </summary>
        /// <param name="caseTypeId">The case type id</param>
        /// <returns>Returns the WACaseType associated with the type id. Returns null if not able to be fetched.</returns>
        public WACaseType GetWACaseTypeInfo(Guid caseTypeId, BPMServerRegistration registration)
        {
            // An empty Guid skips the fetch and nothing is cached, so the lookup below returns
            // null.
            this.CacheCaseTypeInfo(caseTypeId, null, registration);
            WACaseType result = null;
            m_caseTypesById.TryGetValue(caseTypeId, out result);
            return result;
        }
    }
}
