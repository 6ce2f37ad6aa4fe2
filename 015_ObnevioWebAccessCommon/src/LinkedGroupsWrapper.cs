/*
 * Gathers the version group of a document for the metadata view. Process passes each document and
 * its lock data to SummarizeLinkedGroups. That method records whether another user holds the lock
 * and builds one EntryLinkedGroupInfo per version through GetEntryVersionInfo; an entry that is
 * not version-controlled gives a single row. AddResult then packs the lock flag, the last recorded
 * error and, for a single entry, the version rows into a dictionary under the LinkGroup section.
 * The row list is replaced on every summary, while the map from version number to document keeps
 * growing across calls.
 */
using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.Metadata;
using LFSO91Lib;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One row of the version list, with the creation time and the folder path already turned into
    /// display strings.
    /// </summary>
    public class EntryLinkedGroupInfo
    {
        public int entryID;
        public string name;
        public string iconUrl;
        public int versionNumber;
        public string creationTime;
        public string creatorName;
        public string path;
    }

    public partial class LinkedGroupsWrapper : MetadataSectionWrapper
    {

        /// <summary>
        /// Null until SummarizeLinkedGroups runs, so Versions returns null before then.
        /// </summary>
        private List<EntryLinkedGroupInfo> _versions;
        /// <summary>
        /// Maps a version number to the first document seen with that number; later documents with
        /// the same number are skipped, and the map is not cleared between summaries.
        /// </summary>
        private Dictionary<int, LFSO91Lib.LFDocument> _versionGroupDocs;
        /// <summary>
        /// Holds the message of the latest version that failed to open; each failure overwrites the
        /// one before.
        /// </summary>
        private string _errorMessage;
        private bool _isCheckedOutOther;
        HttpServerUtility _server;
        HttpSessionState _session;

        public LinkedGroupsWrapper()
            : this(null, null)
        {
        }

        public LinkedGroupsWrapper(HttpServerUtility server, HttpSessionState session)
            : this(server, session, DateTime.MinValue)
        {
        }

        public LinkedGroupsWrapper(HttpServerUtility server, HttpSessionState session, DateTime lastRead)
            : base(lastRead)
        {
            _versions = null;
            _versionGroupDocs = new Dictionary<int,LFSO91Lib.LFDocument>();
            _isCheckedOutOther = false;
            _server = server;
            _session = session;
        }

        public override void Process(object entry)
        {
            LFSO91Lib.LFDocument doc = entry as LFSO91Lib.LFDocument;
            if (doc != null)
            {
                this.SummarizeLinkedGroups(doc, doc.PLockData);
                base.Process(entry);
            }
        }

        public override void AddResult(PartialMetadataInfo info)
        {
            if (this.m_entryCount > 0)
            {
                Dictionary<string, object> linkGroup = new Dictionary<string, object>();
                linkGroup.Add("isCheckedOutByAnother", IsCheckedOutByAnother);
                linkGroup.Add("versionsErrMsg", ErrorMessage);
                // m_entryCount comes from the base class. With one entry the dictionary gets all
                // three keys; with two or more the versions key is left out.
                if (this.m_entryCount < 2)
                {
                    linkGroup.Add("versions", Versions);
                }
                info.Set(MetadataSectionFlags.LinkGroup, linkGroup);
            }
        }


        #region Linked Groups

        /// <summary>
        /// outputs a simple iteration over the entry and its peer versions in the version group
        /// </summary>
        public void SummarizeLinkedGroups(LFSO91Lib.LFDocument curDocument, LFSO91Lib.ILFPLockData pLockData)
        {
            // True only when the entry is locked and the lock is not the current user's; an
            // unlocked entry gives false.
            _isCheckedOutOther = pLockData.IsLocked && !pLockData.IsOwnedByMe;

            _versions = new List<EntryLinkedGroupInfo>();

            LFSO91Lib.LFVersionData curVersionData = curDocument.VersionData;

            int curVersion = curVersionData.Version;
            if (curVersion == 0) // it's a standalone entry (not version-controlled)
            {
                EntryLinkedGroupInfo info = GetEntryVersionInfo(curDocument, curVersionData, _server, _session);
                _versions.Add(info);
            }
            else
            {
                LFSO91Lib.LFVersionGroup vg = curVersionData.VersionGroup;
                // Version group items are indexed from 1 to Count inclusive.
                for (int i = 1; i <= vg.Count; i++)
                {
                    LFSO91Lib.LFDocument doc = null;
                    // A version that cannot be opened is skipped and its standardized message is
                    // kept in _errorMessage, so the remaining versions still get rows.
                    try
                    {
                        doc = (LFSO91Lib.LFDocument)vg[i];
                    }
                    catch (Exception ex)
                    {
                        Exception standardEx = ErrorHandler.Standardize(ex);
                        _errorMessage = standardEx.Message;
                    }

                    if (doc != null)
                    {
                        LFSO91Lib.LFVersionData versiondata = doc.VersionData;
                        EntryLinkedGroupInfo info = GetEntryVersionInfo(doc, versiondata, _server, _session);
                        _versions.Add(info);
                        int versionNum = versiondata.Version;
                        if (!_versionGroupDocs.ContainsKey(versionNum))
                            _versionGroupDocs.Add(versionNum, doc);
                    }
                }
            }
        }

        public static EntryLinkedGroupInfo GetEntryVersionInfo(LFSO91Lib.LFDocument curDocument, LFSO91Lib.LFVersionData versiondata)
        {
            return GetEntryVersionInfo(curDocument, versiondata, null, null);
        }

        public static EntryLinkedGroupInfo GetEntryVersionInfo(LFSO91Lib.LFDocument curDocument, LFSO91Lib.LFVersionData versiondata, HttpServerUtility server, HttpSessionState session)
        {
            EntryLinkedGroupInfo info = new EntryLinkedGroupInfo();
            info.creationTime = curDocument.CreateDate.ToString();
            info.creatorName = curDocument.CreatorName;
            info.entryID = curDocument.ID;
            // The server and session may both be null, which is what the two-argument overload
            // passes.
            info.iconUrl = EntryHelper.GetIconPathFromEntry(curDocument.ID, curDocument.Database, server, session, false, false, false);
            info.name = curDocument.Name;
            String fullpath = curDocument.FullPath;
            // Keeps the path up to and including the last backslash, so A\B\Doc gives A\B\. A path
            // with no backslash gives an empty string, because LastIndexOf returns -1 and the
            // length becomes 0.
            info.path = fullpath.Substring(0, fullpath.LastIndexOf("\\") + 1);
            info.versionNumber = versiondata.Version;
            return info;
        }

        private LFSO91Lib.LFDocument GetVersionByNumber(int versionNumber)
        {
            return _versionGroupDocs[versionNumber];
        }

        public string ErrorMessage { get { return _errorMessage; } }

        /// <summary>
        /// Returns a new array each time, so callers cannot change the stored list.
        /// </summary>
        public EntryLinkedGroupInfo[] Versions 
        { 
            get 
            {
                if (_versions == null)
                {
                    return null;
                }
                return _versions.ToArray(); 
            } 
        }

        public bool IsCheckedOutByAnother { get { return _isCheckedOutOther; } }


        #endregion //Linked Groups

    }
}
