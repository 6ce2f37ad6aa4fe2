using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.Util;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Metadata;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// VersioningWrapper wraps around version control data from the server.
    /// These informations are also commonly called the version history.
    /// </summary>
    public class VersioningWrapper : MetadataSectionWrapper
    {
        /// <summary>
        /// the version history data of the entry we need to display, this includes
        /// information about all the version of that entry
        /// </summary>
        private List<string[]> _versioningData;

        /// <summary>
        /// Server used for fixup on icon paths.
        /// </summary>
        private HttpServerUtility m_server;

        /// <summary>
        /// Session, maybe used for fixup on icon paths.
        /// </summary>
        private HttpSessionState m_session;

        /// <summary>
        /// Constructor that controls how much information will be loaded.
        /// </summary>
        /// <param name="lastRead"></param>
        /// <param name="session"></param>
        public VersioningWrapper(DateTime lastRead, HttpSessionState session)
            : this(lastRead, null, session)
        {
        }

        /// <summary>
        /// Constructor that controls how much information will be loaded.
        /// </summary>
        /// <param name="lastRead"></param>
        public VersioningWrapper(DateTime lastRead, HttpServerUtility server, HttpSessionState session)
            : base(lastRead)
        {
            this._versioningData = null;
            this.m_server = server;
            this.m_session = session;
        }

        /// <summary>
        /// Given an entry, load its information and add to the list if 
        /// checks are met.
        /// </summary>
        /// <param name="entry">The entry to load.</param>
        public override void Process(object entry)
        {
            // The document is updated before reading so that the version history reflects any
            // pending changes.
            LFSO91Lib.LFDocument doc = entry as LFSO91Lib.LFDocument;
            if (doc != null)
                doc.Update();
            // The history is summarized only on a full load, that is, when the last-read time is
            // MinValue. Incremental reads skip it, so the count stays 0 and AddResult adds
            // nothing.
            if ((doc != null) && (m_lastRead == DateTime.MinValue))
            {
                this.SummarizeVersionControlData(doc, doc.PLockData);
                base.Process(entry);
            }
        }

        public override void AddResult(PartialMetadataInfo info)
        {
            // History is reported only when exactly one document was processed.
            if (this.m_entryCount == 1)
            {
                info.Set(MetadataSectionFlags.VersionControl, this.VersioningData);
            }
        }


        /// <summary>
        /// This function adds the version history of the entry to the _versioningData list
        /// </summary>
        /// <param name="doc">the document that we are viewing current version under</param>
        public void SummarizeVersionControlData(LFSO91Lib.LFDocument doc, LFSO91Lib.ILFPLockData pLockData)
        {
            // The list is reset on each call. A document with no history gives an empty list,
            // which is different from null.
            _versioningData = new List<string[]>();

            System.Collections.Generic.List<string> headers = new System.Collections.Generic.List<string>();
            VersionInformation[] versionHistories = VersioningManager.GetVersionHistories(doc);

            if (versionHistories != null && versionHistories.Length > 0)
            {
                for (int i = 0; i < versionHistories.Length; i++)
                {
                    VersionInformation info = versionHistories[i];

                    // Each history entry becomes one string row, in the order returned by
                    // VersioningManager.
                    System.Collections.Generic.List<string> listData = info.ToStringList(this.m_server, this.m_session);
                    _versioningData.Add(listData.ToArray());
                }
            }
        }


        /// <summary>
        /// The resulting version control data.
        /// </summary>
        public string[][] VersioningData
        {
            get
            {
                if (_versioningData == null)
                {
                    return null;
                }
                return _versioningData.ToArray();
            }
        }
    }
}
