using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One section of the metadata summary (fields, tags, links, versions, signatures, …): each
    /// entry is handed to Process, and AddResult puts what was gathered into the summary.
    /// </summary>
    public abstract class MetadataSectionWrapper
    {
        /// <summary>Entries not changed after this time are left out (MinValue reads every entry).</summary>
        protected DateTime m_lastRead;

        /// <summary>How many entries the section took in.</summary>
        protected int m_entryCount;

        /// <summary>True until the first entry has been taken in.</summary>
        protected bool m_isFirstLoop = true;

        protected MetadataSectionWrapper(DateTime lastRead)
        {
            m_lastRead = lastRead;
        }

        /// <summary>Counts the entry a section has read; sections call it after reading one.</summary>
        public virtual void Process(object entry)
        {
            m_entryCount++;
            m_isFirstLoop = false;
        }

        public abstract void AddResult(PartialMetadataInfo info);
    }
}
