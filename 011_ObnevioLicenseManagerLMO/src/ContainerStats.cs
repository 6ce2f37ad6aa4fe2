/*
 * Turns the service's container stats into read-only maps of license limits and usage, keyed first
 * by license block and then by resource. The constructor wraps the parent and explicit maps as
 * received and derives two more: effective limits, where explicit limits override inherited ones,
 * and effective usage, where every inherited limit with no recorded usage gets a zero entry. All
 * derivation happens once, at construction, and the properties only return the stored maps.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Container stats
    /// </summary>
    public class ContainerStats
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="database"></param>
        /// <param name="stats"></param>
        internal ContainerStats(Database database, LicenseManagerService.ContainerStats stats)
        {
            m_Database = database;
            m_ContainerID = stats.ContainerID;
            m_ParentLimits = new LicenseBlockMap(stats.ParentLimits);
            m_ExplicitLimits = new LicenseBlockMap(stats.ExplicitLimits);
            m_ParentUsage = new LicenseBlockMap(stats.ParentUsage);
            m_ExplicitUsage = new LicenseBlockMap(stats.ExplicitUsage);

            // Explicit values overwrite parent ones for each block and resource, and a block
            // missing from the parent gets a new resource map. For example, parent {A:{r1:5}} with
            // explicit {A:{r1:3}, B:{r2:2}} gives {A:{r1:3}, B:{r2:2}}.
            m_EffectiveLimits = new LicenseBlockMap(stats.ParentLimits);
            foreach (KeyValuePair<Guid, ResourceMap> p in m_ExplicitLimits)
            {
                foreach (KeyValuePair<Guid, int> pp in p.Value)
                {
                    if (!m_EffectiveLimits.ContainsKey(p.Key))
                        m_EffectiveLimits[p.Key] = new ResourceMap();
                    m_EffectiveLimits[p.Key][pp.Key] = pp.Value;
                }
            } 

            // Existing explicit usage is kept, and a block and resource that has a parent limit
            // but no usage gets 0. For example, explicit usage {A:{r1:1}} with parent limits
            // {A:{r1:5, r2:4}} gives {A:{r1:1, r2:0}}.
            m_EffectiveUsage = new LicenseBlockMap(stats.ExplicitUsage);
            foreach (KeyValuePair<Guid, ResourceMap> p in m_ParentLimits)
            {
                foreach (KeyValuePair<Guid, int> pp in p.Value)
                {
                    if (!m_EffectiveUsage.ContainsKey(p.Key))
                        m_EffectiveUsage[p.Key] = new ResourceMap();
                    if (!m_EffectiveUsage[p.Key].ContainsKey(pp.Key))
                        m_EffectiveUsage[p.Key][pp.Key] = 0;
                }
            }
        }

        private Database m_Database;
        private int m_ContainerID;
        private LicenseBlockMap m_ParentLimits;
        /// <summary>
        /// Built by the constructor rather than taken directly from the service stats.
        /// </summary>
        private LicenseBlockMap m_EffectiveLimits;
        private LicenseBlockMap m_ExplicitLimits;
        private LicenseBlockMap m_ParentUsage;
        private LicenseBlockMap m_EffectiveUsage;
        private LicenseBlockMap m_ExplicitUsage;

        /// <summary>
        /// The ID of the container
        /// </summary>
        public int ContainerID
        {
            get { return m_ContainerID; }
        }

        /// <summary>
        /// The inherited limits
        /// </summary>
        public LicenseBlockMap ParentLimits
        {
            get { return m_ParentLimits; }
        }

        /// <summary>
        /// The effective limits
        /// </summary>
        public LicenseBlockMap EffectiveLimits
        {
            get { return m_EffectiveLimits; }
        }

        /// <summary>
        /// The explicit limits
        /// </summary>
        public LicenseBlockMap ExplicitLimits
        {
            get { return m_ExplicitLimits; }
        }

        /// <summary>
        /// The inherited usage
        /// </summary>
        public LicenseBlockMap ParentUsage
        {
            get { return m_ParentUsage; }
        }

        /// <summary>
        /// The effective usage
        /// </summary>
        public LicenseBlockMap EffectiveUsage
        {
            // Its keys include every block and resource in the explicit usage and in the parent
            // limits.
            get { return m_EffectiveUsage; }
        }

        /// <summary>
        /// The explicit usage
        /// </summary>
        public LicenseBlockMap ExplicitUsage
        {
            get { return m_ExplicitUsage; }
        }
    }
}
