using System;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The version history of one document as read under one edit state (ETag).
    /// </summary>
    public class DocumentVersionHistoryCache
    {
        private readonly VersionHistory m_history;

        public DocumentVersionHistoryCache(VersionHistory history, string etag)
        {
            m_history = history;
            Etag = etag;
            DateLoaded = DateTime.Now;
        }

        public string Etag { get; private set; }
        public DateTime DateLoaded { get; private set; }

        /// <summary>The kept version with that number; throws ObjectNotFoundException when there is none.</summary>
        public DocumentVersion GetVersion(int versionNum)
        {
            DocumentVersion version = m_history.GetVersion(versionNum);
            if (version == null)
            {
                throw new ObjectNotFoundException("Version " + versionNum + " not found.");
            }
            return version;
        }

        /// <summary>The page and size counts of a kept version, or null when there is no such version.</summary>
        public DocumentStatistics GetStatistics(int versionNum)
        {
            DocumentVersion version = m_history.GetVersion(versionNum);
            return version == null ? null : version.GetStatistics();
        }
    }
}
