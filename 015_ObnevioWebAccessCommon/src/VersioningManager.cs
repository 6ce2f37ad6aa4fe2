/*
 * Computes and caches comparisons between document versions, lists a document's version history,
 * and applies the auto-versioning setting to folders. Diff reports and text page diffs share one
 * dictionary, which is locked on itself and holds entries under string keys. A cached entry is
 * reused for five minutes. GetVersionDiffReport starts a ten-minute timer when it stores a report;
 * the timer purges expired entries and disposes itself once the map is empty. VersionDiffStats
 * gathers whole-document and per-page counts from LFSO91Lib diff objects and turns them into
 * VersioningChangeFlags. VersionPageDiff holds a copied Diff array so it can be cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Configuration;
using System.Threading;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Snapshot of the differences between two versions of one entry, with totals from the library
    /// plus per-page detail.
    /// </summary>
    public class VersionDiffStats
    {
        public int previousVersionNumber;
        public int currentVersionNumber;
        public int pagesAdded;
        public int pagesDeleted;
        public int pagesWithImageChanged;
        public int pagesWithTextChanged;
        public bool edocChanged;
        public bool altEdocChanged;
        public int fieldsAdded;
        public int fieldsDeleted;
        public int fieldsChanged;
        public bool templateChanged;
        /// <summary>
        /// The per-page lists and dictionaries are keyed by 1-based page index in the current
        /// version. Dictionary values are annotation counts for that page.
        /// </summary>
        public List<int> pagesWithTextChangedList;
        public List<int> pagesWithImageChangedList;
        public Dictionary<int, int> pagesWithAnnAdded;
        public Dictionary<int, int> pagesWithAnnChanged;
        public Dictionary<int, int> pagesWithAnnDeleted;
        public int id;
        public DateTime DateTime;

        /// <summary>
        /// The page collections are created first, so they are never null even when no page is
        /// examined.
        /// </summary>
        public VersionDiffStats(LFSO91Lib.ILFDocumentVersionDiffStats versionDiffStats, LFSO91Lib.ILFDocumentVersion previousVersion, LFSO91Lib.ILFDocumentVersion currentVersion)
        {
            this.pagesWithTextChangedList = new List<int>();
            this.pagesWithImageChangedList = new List<int>();
            this.pagesWithAnnAdded = new Dictionary<int, int>();
            this.pagesWithAnnChanged = new Dictionary<int, int>();
            this.pagesWithAnnDeleted = new Dictionary<int, int>();

            this.previousVersionNumber = previousVersion.VersionNumber;
            this.currentVersionNumber = currentVersion.VersionNumber;

            this.id = currentVersion.EntryID;
            this.pagesAdded = versionDiffStats.PagesAdded;
            this.pagesDeleted = versionDiffStats.PagesDeleted;
            this.pagesWithImageChanged = versionDiffStats.PagesWithImageChanged;
            this.pagesWithTextChanged = versionDiffStats.PagesWithTextChanged;
            this.edocChanged = versionDiffStats.EdocChanged;
            this.altEdocChanged = versionDiffStats.AltEdocChanged;
            this.fieldsAdded = versionDiffStats.FieldsAdded;
            this.fieldsDeleted = versionDiffStats.FieldsDeleted;
            this.fieldsChanged = versionDiffStats.FieldsChanged;
            this.templateChanged = versionDiffStats.TemplateChanged;

            // calculate diff stats for each page
            LFSO91Lib.ILFDocumentPages pages = currentVersion.Pages;
            // A null page collection counts as zero pages, which skips the per-page pass.
            int pagesCount = pages == null ? 0 : pages.Count;
            if (pagesCount > 0)
            {
                LFSO91Lib.ILFVersionControlInfo versionControlInfo = currentVersion.VersionHistory.VersionControlInfo;
                // Pages are 1-based, so the loop runs 1..pagesCount inclusive. For example, 3
                // pages means indexes 1, 2 and 3.
                for (int i = 1; i <= pagesCount; i++)
                {
                    // Only pages the document-level stats mark as changed get a per-page query.
                    if (versionDiffStats.get_IsPageChanged(i))
                    {
                        LFSO91Lib.ILFPageVersionDiffStats pageDiff = versionControlInfo.get_PageVersionDifferences(i, previousVersionNumber, currentVersionNumber);
                        // When no per-page stats come back, that page is left out of every list
                        // and dictionary.
                        if (pageDiff != null)
                        {
                            int annAdded = pageDiff.AnnotationsAdded;
                            int annChanged = pageDiff.AnnotationsChanged;
                            int annDeleted = pageDiff.AnnotationsDeleted;

                            if (pageDiff.TextChanged) 
                            {
                                this.pagesWithTextChangedList.Add(i);
                            }
                            if (pageDiff.ImageChanged) 
                            {
                                this.pagesWithImageChangedList.Add(i);
                            }
                            // Only positive counts are stored, so each dictionary's Count equals
                            // the number of pages with that kind of annotation change.
                            if (annAdded > 0) 
                            {
                                this.pagesWithAnnAdded[i] = annAdded;
                            }
                            if (annChanged > 0) 
                            {
                                this.pagesWithAnnChanged[i] = annChanged;
                            }
                            if (annDeleted > 0)
                            {
                                this.pagesWithAnnDeleted[i] = annDeleted;
                            }
                        }
                    }
                }
            }

            // Records the local time at which the snapshot was built.
            this.DateTime = DateTime.Now;
        }

        /// <summary>
        /// Annotations are detected from the per-page dictionaries, and the other flags from the
        /// totals. altEdocChanged is not consulted. A text change sets both TEXT and PAGES:
        /// pagesWithTextChanged 2 with no other changes gives TEXT|PAGES.
        /// </summary>
        public VersioningChangeFlags GetChangeFlags()
        {
            VersioningChangeFlags flags = VersioningChangeFlags.NONE;

            if (this.edocChanged)
                flags |= VersioningChangeFlags.EDOC;

            if (this.pagesWithTextChanged > 0)
                flags |= VersioningChangeFlags.TEXT;

            if (this.pagesWithAnnAdded.Count > 0 || this.pagesWithAnnChanged.Count > 0 || this.pagesWithAnnDeleted.Count > 0)
                flags |= VersioningChangeFlags.ANNOTATIONS;

            if (fieldsAdded > 0 || fieldsChanged > 0 || fieldsDeleted > 0 || templateChanged)
                flags |= VersioningChangeFlags.METADATA;

            if (this.pagesAdded > 0 || this.pagesDeleted > 0 || this.pagesWithImageChanged > 0 || this.pagesWithTextChanged > 0)
                flags |= VersioningChangeFlags.PAGES;

            return flags;
        }
    }

    /// <summary>
    /// Cacheable wrapper for the text diff of one page between two versions.
    /// </summary>
    public class VersionPageDiff : VersionCachedItem
    {
        public Diff[] diffs;

        public VersionPageDiff() { }

        public VersionPageDiff(Diff[] diffs)
        {
            // A null input leaves diffs null. Otherwise the array itself is copied, so later
            // changes to the caller's array do not reach the cached one, although the Diff
            // elements are shared.
            if (diffs != null)
            {
                this.diffs = new Diff[diffs.Length];
                diffs.CopyTo(this.diffs, 0);
            }
        }
    }

    public class VersioningManager
    {
        /// <summary>
        /// The purge runs every 10 minutes but an entry expires after 5, so an expired entry can
        /// stay in the map for up to about 15 minutes. Lookups still reject it once it is 5 minutes
        /// old.
        /// </summary>
        private const int TIMER_INTERVAL = 600000; // 10min
        private const int EXPIRE_INTERVAL = 300000; // 5min
        /// <summary>
        /// Created when the class is first used; the private constructor makes Instance the only
        /// way in.
        /// </summary>
        private static VersioningManager m_instance = new VersioningManager();

        /// <summary>
        /// Holds both reports ("Report_" keys) and page diffs ("page_" keys), and is also the lock
        /// object for the cache and the timer.
        /// </summary>
        private Dictionary<string, VersionCachedItem> m_deleteMap;
        /// <summary>
        /// Null whenever no purge timer is running; it is created and cleared only while
        /// m_deleteMap is locked.
        /// </summary>
        private System.Threading.Timer m_timer;

        public static VersioningManager Instance { get { return m_instance; } }

        private VersioningManager()
        {
            this.m_deleteMap = new Dictionary<string, VersionCachedItem>();
        }

        /// <summary>
        /// previousVersionIndex and currentVersionIndex are positions in the version history, not
        /// version numbers. Both the cache key and the history indexer use them.
        /// </summary>
        public VersionDiffReport GetVersionDiffReport(LFSO91Lib.ILFDocument doc, int previousVersionIndex, int currentVersionIndex)
        {
            if (doc == null)
                return null;

            VersionDiffReport versionDiffReport = null;

            lock (this.m_deleteMap)
            {
                string key = GetVersionDiffReportKey(doc.ID, previousVersionIndex, currentVersionIndex);

                if ((this.m_deleteMap.ContainsKey(key)) && (this.m_deleteMap[key] != null))
                {
                    // A stale entry is not returned; it is overwritten below once a new report is
                    // built.
                    if ((DateTime.Now - this.m_deleteMap[key].DateTime).TotalMilliseconds < EXPIRE_INTERVAL)
                    {
                        versionDiffReport = (VersionDiffReport)this.m_deleteMap[key];
                        return versionDiffReport;
                    }
                }
            }

            // The report is built outside the lock, so two concurrent callers may both build it
            // and the later store wins.
            LFSO91Lib.ILFVersionControlInfo versionControlInfo = doc.VersionControlInfo;
            LFSO91Lib.ILFVersionHistory versionHistory = versionControlInfo.VersionHistory;
            LFSO91Lib.ILFDocumentVersion currentVersion = versionHistory[currentVersionIndex];
            LFSO91Lib.ILFDocumentVersion previousVersion = versionHistory[previousVersionIndex];

            // The history positions are turned into version numbers here because the library's
            // comparison takes version numbers.
            LFSO91Lib.ILFDocumentVersionDiffStats diffStats = versionControlInfo.get_DocumentVersionDifferences(previousVersion.VersionNumber, currentVersion.VersionNumber);
            versionDiffReport = new VersionDiffReport(diffStats, previousVersion, currentVersion);
            lock (this.m_deleteMap)
            {
                this.m_deleteMap[GetVersionDiffReportKey(doc.ID, previousVersionIndex, currentVersionIndex)] = versionDiffReport;

                // The timer starts only when a report is stored and no timer exists; GetPageDiff
                // does not start it.
                if (m_timer == null)
                    m_timer = new Timer(new TimerCallback(this.TimerCallBack), null, TIMER_INTERVAL, TIMER_INTERVAL);
            }

            return versionDiffReport;
        }

        /// <summary>
        /// Returns null when the document, its version control info or its history is missing, or
        /// when the document is not under version control.
        /// </summary>
        public static VersionInformation[] GetVersionHistories(LFSO91Lib.LFDocument doc)
        {
            if (doc == null)
                return null;

            LFSO91Lib.ILFVersionControlInfo versionControlInfo = doc.VersionControlInfo;
            if (versionControlInfo == null)
                return null;
            if (!versionControlInfo.IsVersionControlled)
                return null;

            LFSO91Lib.ILFVersionHistory versionHistory = versionControlInfo.VersionHistory;
            if (versionHistory == null)
                return null;
            int versionCount = versionHistory.Count;

            // CollectPages: true if there are at most 50 versions
            bool CollectPages = true;
            // With more than 50 versions, page statistics are skipped and each version reports 1
            // image page and 1 text page.
            if (versionCount > 50)
            {
                CollectPages = false;
            }

            List<VersionInformation> returnList = new List<VersionInformation>();

            for (int i = 0; i < versionCount; i++)
            {
                // History positions are 1-based, hence i + 1.
                LFSO91Lib.ILFDocumentVersion currVersion = versionHistory[i + 1];
                if (currVersion.IsDeleted)
                    continue;

                VersionInformation verInfo = new VersionInformation(currVersion, CollectPages);
                Array signedSubjects = currVersion.SignatureSignerSubjects();
                // Signatures are filled only when the library returns a string array. Null or
                // empty subjects are dropped, so SignatureCount counts only non-empty names.
                if (signedSubjects != null && signedSubjects is string[])
                {
                    List<string> signatures = new List<string>();
                    foreach (string str in (signedSubjects as string[]))
                    {
                        if (!String.IsNullOrEmpty(str))
                            signatures.Add(str);
                    }

                    // Joined with " , " (spaces on both sides), unlike the ", " used for labels.
                    verInfo.Signatures = String.Join(" , ", signatures.ToArray());
                    verInfo.SignatureCount = signatures.Count();
                }

                // Inserting at the front reverses the order, so the result runs from the highest
                // history position down to the lowest.
                returnList.Insert(0, verInfo);
            }

            return returnList.ToArray();
        }

        /// <summary>
        /// Returns a dictionary keyed by versionNumber, whose values are lists of digital signatures attached to the corresponding version
        /// </summary>
        private static Dictionary<int, List<LFSO91Lib.LFDocumentSignature>> GetSignaturesByVersionMap(LFSO91Lib.LFDocument doc)
        {
            LFSO91Lib.LFDocumentSignatureCollection signatures = doc.GetSignatures(LFSO91Lib.Document_Signature_Property.DOCUMENT_SIGNATURE_PROP_ALL);
            Dictionary<int, List<LFSO91Lib.LFDocumentSignature>> infoByVersion = new Dictionary<int, List<LFSO91Lib.LFDocumentSignature>>();
            foreach (LFSO91Lib.LFDocumentSignature signature in signatures)
            {
                int version = signature.DocumentVersion;
                // Signatures whose version number is zero or below are left out of the map.
                if (version > 0)
                {
                    // The list is created when the first signature for a version is found.
                    if (!infoByVersion.ContainsKey(version))
                        infoByVersion[version] = new List<LFSO91Lib.LFDocumentSignature>();
                    infoByVersion[version].Add(signature);
                }
            }
            return infoByVersion;
        }

        /// <summary>
        /// Unlike GetVersionDiffReport, this takes version numbers, not history positions. Only
        /// TEXT records give a result; any other diff type, a missing record, a non-positive
        /// version number or a non-positive page index returns null.
        /// </summary>
        public VersionPageDiff GetPageDiff(LFSO91Lib.ILFDocument doc, VersionDiffReportRecord record, int previousVersionNumber, int currentVersionNumber)
        {
            if (record == null)
                return null;

            if (previousVersionNumber <= 0 || currentVersionNumber <= 0)
                return null;

            if (record.diffType == Version_Diff_Type.TEXT)
            {
                LFSO91Lib.ILFPage currPage = null;
                LFSO91Lib.ILFPage prevPage = null;

                if (record.pageIndex <= 0)
                    return null;

                lock (this.m_deleteMap)
                {
                    string key = GetVersionPageDiffKey(doc.ID, record.pageIndex, previousVersionNumber, currentVersionNumber);

                    if ((this.m_deleteMap.ContainsKey(key)) && (this.m_deleteMap[key] != null))
                    {
                        // A cached page diff is returned only while it is younger than
                        // EXPIRE_INTERVAL.
                        if ((DateTime.Now - this.m_deleteMap[key].DateTime).TotalMilliseconds < EXPIRE_INTERVAL)
                        {
                            return (VersionPageDiff)this.m_deleteMap[key];
                        }
                    }
                }

                LFSO91Lib.ILFVersionControlInfo versionControlInfo = doc.VersionControlInfo;
                String docName = doc.Name;

                LFSO91Lib.ILFVersionHistory versionHistory = versionControlInfo.VersionHistory;
                if (versionHistory != null)
                {
                    LFSO91Lib.ILFDocumentVersion currVersion = versionHistory.get_VersionByNumber(currentVersionNumber);
                    if (currVersion != null)
                    {
                        // The current page is found by its position in the current version.
                        currPage = currVersion.Pages[record.pageIndex];
                    }

                    LFSO91Lib.ILFDocumentVersion prevVersion = versionHistory.get_VersionByNumber(previousVersionNumber);
                    if (prevVersion != null && currPage != null)
                    {
                        // The previous page is matched by PageID, not position, so a page that
                        // moved between versions still pairs with itself. A page absent from the
                        // previous version yields null.
                        prevPage = prevVersion.Pages.get_ItemByPageID(currPage.PageID);
                    }
                }

                if (currPage != null && prevPage != null)
                {
                    String currText = currPage.Text.Text;
                    String prevText = prevPage.Text.Text;
                    lock (this.m_deleteMap)
                    {
                        // The diff runs from the previous text to the current text. The result is
                        // stored and returned in the same lock, so the cast on the next line reads
                        // back the VersionPageDiff just stored.
                        this.m_deleteMap[GetVersionPageDiffKey(doc.ID, record.pageIndex, previousVersionNumber, currentVersionNumber)] =
                            new VersionPageDiff(SimpleDiff.GetDiffObjects(prevText, currText));
                        return (VersionPageDiff)this.m_deleteMap[GetVersionPageDiffKey(doc.ID, record.pageIndex, previousVersionNumber, currentVersionNumber)];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Skips deleted versions and keeps duplicates, so a label found on three versions appears
        /// three times.
        /// </summary>
        public static List<string> GetAllLabels(LFSO91Lib.LFVersionHistory versionHistory)
        {
            List<string> allLabels = new List<string>();

            foreach (LFSO91Lib.LFDocumentVersion docVersion in versionHistory)
            {
                if (!docVersion.IsDeleted)
                {
                    foreach (string label in docVersion.Labels)
                    {
                        allLabels.Add(label);
                    }
                }
            }

            return allLabels;
        }

        /// <summary>
        /// Returns the IDs of folders whose update failed; an empty array means every update
        /// succeeded.
        /// </summary>
        public static int[] ApplyAutoVersionSetting(LFSO91Lib.ILFFolder folder, bool autoVersion, bool applyToSubFolders)
        {
            if (applyToSubFolders)
            {
                List<int> failedIds = new List<int>();
                AutoVersionAndSubfolders(folder, autoVersion, failedIds);
                return failedIds.ToArray();
            }

            try
            {
                folder.AutoVersionChildren = autoVersion;
                folder.Update();
            }
            catch
            {
                // Without recursion, any exception is reported as a failure of this one folder.
                return new int[] { folder.ID };
            }
            return new int[] { };
        }

        /// <summary>
        /// Failures are recorded and the walk continues. If the update or GetChildren throws, this
        /// folder's ID is added and its subtree is not visited.
        /// </summary>
        private static void AutoVersionAndSubfolders(LFSO91Lib.ILFFolder folder, bool autoVersion, List<int> failed)
        {
            LFSO91Lib.ILFCollection children = null;
            try
            {
                folder.AutoVersionChildren = autoVersion;
                folder.Update();

                children = folder.GetChildren();
            }
            catch
            {
                failed.Add(folder.ID);
            }

            if (children != null)
            {
                // Non-folder children are only disposed. Folders are handled recursively, so the
                // whole subtree is visited depth-first.
                foreach (LFSO91Lib.ILFEntry child in children)
                {
                    try
                    {
                        if (child is LFSO91Lib.ILFFolder)
                        {
                        LFSO91Lib.ILFFolder childFolder = child as LFSO91Lib.ILFFolder;
                            try
                            {
                        AutoVersionAndSubfolders(childFolder, autoVersion, failed);
                            }
                            finally
                            {
                                // Dispose errors are swallowed so that a bad child does not stop
                                // the loop or hide the failure list.
                                try { childFolder.Dispose(); } catch { }
                            }
                        }
                    }
                    finally
                    {
                        try { child.Dispose(); } catch { }
                    }
                }

                try { children.Dispose(); } catch { }
            }
        }

        /// <summary>
        /// Builds the summary from the version's own ChangeStats. Here EDOC also covers the
        /// alternate electronic file, and a text change sets only TEXT, not PAGES. For example,
        /// PagesAdded 1 and FieldsChanged 2 give PAGES|METADATA, shown as the localized "Pages,
        /// Metadata". Any exception yields an empty string.
        /// </summary>
        public static string GetVersionChangesString(LFSO91Lib.ILFDocumentVersion version)
        {
            try
            {
                LFSO91Lib.ILFDocumentVersionDiffStats diffStats = version.ChangeStats;

                VersioningChangeFlags changeFlags = VersioningChangeFlags.NONE;

                changeFlags |= (diffStats.AnnotationsAdded > 0 || diffStats.AnnotationsChanged > 0 || diffStats.AnnotationsDeleted > 0) ? VersioningChangeFlags.ANNOTATIONS : 0;
                changeFlags |= (diffStats.AltEdocChanged || diffStats.EdocChanged) ? VersioningChangeFlags.EDOC : 0;
                changeFlags |= (diffStats.FieldsAdded > 0 || diffStats.FieldsChanged > 0 || diffStats.FieldsDeleted > 0 || diffStats.TemplateChanged) ? VersioningChangeFlags.METADATA : 0;
                changeFlags |= (diffStats.PagesAdded > 0 || diffStats.PagesDeleted > 0 || diffStats.PagesWithImageChanged > 0) ? VersioningChangeFlags.PAGES : 0;
                changeFlags |= (diffStats.PagesWithTextChanged > 0) ? VersioningChangeFlags.TEXT : 0;

                return VersionInformation.GetChangeFlagsString(changeFlags);
            }
            catch { }
            return String.Empty;
        }

        #region private methods

        private String GetVersionDiffReportKey(int docid, int previousVersionIndex, int currentVersionIndex)
        {
            // For example, document 12 with positions 3 and 5 gives "Report_12_3_5". The prefix
            // keeps reports from clashing with page diffs in the shared map.
            return string.Format("Report_{0}_{1}_{2}", docid, previousVersionIndex, currentVersionIndex);
        }

        private String GetVersionPageDiffKey(int docid, int pageid, int previousVersion, int currentVersion)
        {
            // For example, document 12, page 2, versions 3 and 5 gives "page_12_2_3_5".
            return string.Format("page_{0}_{1}_{2}_{3}",
                docid,
                pageid,
                previousVersion, currentVersion);
        }

        /// <summary>
        /// Runs on a thread-pool thread and takes the same lock as the lookups.
        /// </summary>
        private void TimerCallBack(Object o)
        {
            lock (this.m_deleteMap)
            {
                List<String> list = new List<string>();

                DateTime now = DateTime.Now;
                // Expired keys are collected first and removed afterwards, because removing from a
                // Dictionary while enumerating it throws InvalidOperationException.
                foreach (KeyValuePair<String, VersionCachedItem> kvp in this.m_deleteMap)
                {
                    TimeSpan span = now - kvp.Value.DateTime;
                    if (span.TotalMilliseconds >= EXPIRE_INTERVAL)
                    {
                        list.Add(kvp.Key);
                    }
                }

                for (int i = 0; i < list.Count; i++)
                {
                    this.m_deleteMap.Remove(list[i]);
                }

                // Once the map is empty the timer is disposed and cleared, so the next stored
                // report starts a new one.
                if (this.m_deleteMap.Count < 1)
                {
                    if (m_timer != null)
                    {
                        m_timer.Dispose();
                        m_timer = null;
                    }
                }
            }
        }

        #endregion
    }
}
