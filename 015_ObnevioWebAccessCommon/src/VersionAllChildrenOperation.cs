/*
 * Puts the documents of a set of folders under version control, either directly inside each folder
 * or through all of its subfolders. MainRoutine first loads each folder and adds its document
 * count to the progress total, then walks the children and versions any document not already
 * versioned. VersionDocument fills shared lists as it goes, and each read of Result snapshots them
 * into counts and a percentage.
 */
using System.Collections.Generic;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public class VersionAllChildrenOperation : AsynchronousBaseClass
    {
        protected int[] m_folderIds;
        protected LFDatabase m_lfdb;

        protected bool m_doSubfolders;

        /// <summary>
        /// Filled in by MainRoutine before any document is versioned. It is the denominator of
        /// PercentComplete.
        /// </summary>
        protected int m_numDocsToProcess;
        /// <summary>
        /// Holds every non-null document handled, including failures and documents already
        /// versioned, so ProcessedCount minus FailedDocCount gives the documents handled without
        /// error.
        /// </summary>
        protected List<int> m_processedDocs;
        protected List<int> m_failedFolders;
        protected List<int> m_failedDocs;        

        public VersionAllChildrenOperation(LFDatabase lfdb, int[] folderIds, bool applyToSubfolders) : base(null)
        {
            m_lfdb = lfdb;
            m_folderIds = folderIds;
            m_doSubfolders = applyToSubfolders;

            m_processedDocs = new List<int>();
            m_failedFolders = new List<int>();
            m_failedDocs = new List<int>();

            // Start is called only after the lists above exist, since MainRoutine and Result read
            // them. A subclass override of Start runs from here, before the subclass constructor
            // body.
            Start();
        }

        public override AsynchronousBaseClassResult Result
        {
            get
            {
                return new VersionAllChildrenResult(this);
            }
        }

        protected override void MainRoutine()
        {
            var folders = new List<LFFolder>();

            try
            {
                foreach (int id in m_folderIds)
                {
                    try
                    {
                        LFFolder f = (LFFolder)m_lfdb.GetEntryByID(id);
                        // The count comes from the folder's Stats, indexed by the same subfolder
                        // flag that chooses the walk below.
                        m_numDocsToProcess += f.Stats[m_doSubfolders].NumberOfDocuments;
                        folders.Add(f);
                    }
                    catch
                    {
                        // An id that cannot be fetched, or that is not a folder so the cast
                        // throws, is recorded and skipped. The remaining folders still run.
                        m_failedFolders.Add(id);
                    }
                }

                if (m_doSubfolders)
                {
                    foreach (LFFolder f in folders)
                    {
                        VersionChildrenRecursive(f);
                    }
                }
                else
                {
                    foreach (LFFolder f in folders)
                    {
                        VersionChildren(f);
                    }
                }
            }
            finally
            {
                // This runs even if a walk throws, so every folder loaded in the first loop is
                // disposed. Disposal errors are ignored so one failure cannot stop the rest.
                foreach (var f in folders)
                {
                    try
                    {
                        f.Dispose();
                    }
                    catch { }
                }
            }
        }

        protected void VersionChildren(ILFFolder folder)
        {
            ILFCollection children = null;
            if ( (children = folder.GetChildren()) != null )
            {
                foreach (ILFEntry e in children)
                {
                    try
                    {
                        // A child that is not a document, such as a subfolder, becomes null and
                        // VersionDocument ignores it, so this one-level pass leaves subfolders
                        // untouched.
                        VersionDocument(e as ILFDocument);
                    }
                    finally
                    {
                        try
                        {
                            e.Dispose();
                        }
                        catch { }
                    }
                }

                try
                {
                    children.Dispose();
                }
                catch { }
            }
        }

        protected void VersionChildrenRecursive(ILFFolder folder)
        {
            ILFCollection children = null;
            if ((children = folder.GetChildren()) != null)
            {
                foreach (ILFEntry e in children)
                {
                    try
                    {
                        ILFFolder childFolder = null;
                        // The walk is depth first: a subfolder's whole subtree is finished before
                        // the next sibling entry.
                        if ((childFolder = e as ILFFolder) != null)
                        {
                            try
                            {
                                VersionChildrenRecursive(childFolder);
                            }
                            finally
                            {
                                try
                                {
                                    childFolder.Dispose();
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            VersionDocument(e as ILFDocument);
                        }
                    }
                    finally
                    {
                        try
                        {
                            e.Dispose();
                        }
                        catch { }
                    }
                }

                try
                {
                    children.Dispose();
                }
                catch { }
            }
        }

        protected virtual void VersionDocument(ILFDocument doc)
        {
            if (doc != null)
            {
                try
                {
                    LFVersionControlInfo vcInfo = doc.VersionControlInfo;

                    if (!vcInfo.IsVersionControlled)
                    {
                        vcInfo.PutUnderVersionControl();
                    }
                }
                catch
                {
                    // Errors are recorded per document and not rethrown, so one failure does not
                    // stop the walk.
                    m_failedDocs.Add(doc.ID);
                }
                finally
                {
                    // This is in the finally block, so failures and documents already versioned
                    // count toward progress just as successes do.
                    m_processedDocs.Add(doc.ID);
                }
            }
        }

        private class VersionAllChildrenResult : AsynchronousBaseClassResult
        {
            internal VersionAllChildrenResult(VersionAllChildrenOperation op)
                : base(op)
            {
                var r = new VersionAllChildrenInnerResult(op);
                this.Result = r;

                // Example: 30 of 120 documents processed gives 30 / 120 × 100 = 25. The cast
                // truncates, so 119 of 120 shows 99.
                this.PercentComplete = (int)((float)r.ProcessedCount / (float)r.ToProcessCount * 100f) ;
            }

            private class VersionAllChildrenInnerResult
            {
                internal VersionAllChildrenInnerResult(VersionAllChildrenOperation op)
                {
                    this.ToProcessCount = op.m_numDocsToProcess;
                    this.ProcessedCount = op.m_processedDocs.Count;
                    this.FailedFolderCount = op.m_failedFolders.Count;
                    this.FailedDocCount = op.m_failedDocs.Count;
                }

                public int ToProcessCount { get; private set; }
                public int ProcessedCount { get; private set; }
                public int FailedFolderCount { get; private set; }
                public int FailedDocCount { get; private set; }
            }
        }
    }
}
