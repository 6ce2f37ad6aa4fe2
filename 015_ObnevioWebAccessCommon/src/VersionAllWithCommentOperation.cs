/*
 * Versions the same folders as its base class, but can pause before each unversioned document so
 * the caller can supply a comment and labels for it. MainRoutine and the caller pass m_monitorObj
 * back and forth. MainRoutine publishes NextDocumentId and waits, the caller answers through
 * SetCommentAndLabels, and HasMoreDocuments turns false when the walk ends. Once apply-to-all is
 * chosen, MainRoutine releases the monitor and uses the last comment and labels for every
 * remaining document without pausing.
 */
using System;
using LFSO91Lib;
using System.Threading;

namespace Obnevio.WebAccess.Common
{
    public class VersionAllWithCommentOperation : VersionAllChildrenOperation
    {
        private string m_comment;
        private string[] m_labels;
        private bool m_applyToAll;
        /// <summary>
        /// Its initializer runs before the base constructor, so the lock exists when the base
        /// constructor calls the overridden Start.
        /// </summary>
        private object m_monitorObj = new Object();

        public VersionAllWithCommentOperation(LFDatabase lfdb, int[] folderIds, bool applyToSubfolders)
            : base(lfdb, folderIds, applyToSubfolders)
        {
        }

        public int NextDocumentId { get; private set; }
        public string LastDocumentStatus { get; private set; }
        public bool HasMoreDocuments { get; private set; }

        public void SetCommentAndLabels(string comment, string[] labels, bool applyToAll)
        {
            // After apply-to-all has been chosen, MainRoutine no longer waits. Later calls return
            // at once without changing the comment or labels.
            if (!m_applyToAll)
            {
                Monitor.Enter(m_monitorObj);

                m_labels = labels;
                m_comment = comment;
                m_applyToAll = applyToAll;

                Monitor.Pulse(m_monitorObj);

                // Waiting hands the monitor back to MainRoutine. It pulses again at the next
                // unversioned document or at the end of the walk, so NextDocumentId and
                // HasMoreDocuments are current when this returns.
                Monitor.Wait(m_monitorObj);
                Monitor.Exit(m_monitorObj);
            }
        }

        public override void Start()
        {
            Monitor.Enter(m_monitorObj);

            this.HasMoreDocuments = true;

            try
            {
                base.Start();
            }
            finally
            {
                // Blocks the constructing caller until MainRoutine pulses at the first unversioned
                // document or at its end. The new object then already shows NextDocumentId, or
                // HasMoreDocuments as false.
                Monitor.Wait(m_monitorObj);
                Monitor.Exit(m_monitorObj);
            }
        }

        protected override void MainRoutine()
        {
            Monitor.Enter(m_monitorObj);

            try
            {
                base.MainRoutine();
            }
            finally
            {
                this.HasMoreDocuments = false;

                // With apply-to-all, VersionDocument has already released the monitor, so the
                // pulse and exit happen here only in the paused mode.
                if (!m_applyToAll)
                {
                    Monitor.Pulse(m_monitorObj);
                    Monitor.Exit(m_monitorObj);
                }
            }
        }

        protected override void VersionDocument(ILFDocument doc)
        {
            if (doc != null)
            {
                try
                {
                    LFVersionControlInfo vcInfo = doc.VersionControlInfo;

                    if (!vcInfo.IsVersionControlled)
                    {
                        if (!m_applyToAll)
                        {
                            this.NextDocumentId = doc.ID;

                            Monitor.Pulse(m_monitorObj);
                            Monitor.Wait(m_monitorObj);

                            this.NextDocumentId = 0;

                            // The answer just received chose apply-to-all, so this wakes the
                            // caller and gives up the monitor for the rest of the walk.
                            if (m_applyToAll)
                            {
                                Monitor.Pulse(m_monitorObj);
                                Monitor.Exit(m_monitorObj);
                            }
                        }

                        //update destination comment
                        this.LastDocumentStatus = string.Empty;
                        // A failed comment update is reported through LastDocumentStatus, but the
                        // document is still versioned.
                        if (!string.IsNullOrEmpty(m_comment))
                        {
                            try
                            {
                                doc.Comment = m_comment;
                                doc.Update();
                            }
                            catch (Exception ex)
                            {
                                this.LastDocumentStatus = ex.Message;
                            }
                        }

                        //version the document
                        vcInfo.PutUnderVersionControl();

                        if (m_labels != null && m_labels.Length > 0)
                        {
                            LFVersionHistory versionHistory = vcInfo.VersionHistory;
                            
                            VersionDetailsUpdater detailsUpdater = new VersionDetailsUpdater((LFVersionDoc)versionHistory[1]);

                            if (!detailsUpdater.Update(m_labels, string.IsNullOrEmpty(m_comment) ? null : m_comment, true))
                            {
                                // A label error takes precedence over a comment error in the
                                // reported status.
                                this.LastDocumentStatus = !string.IsNullOrEmpty(detailsUpdater.LabelErrMsg) ? detailsUpdater.LabelErrMsg : !string.IsNullOrEmpty(detailsUpdater.CommentErrMsg) ? detailsUpdater.CommentErrMsg : string.Empty;
                            }
                            else
                            {
                                this.LastDocumentStatus = string.Empty;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    this.LastDocumentStatus = ex.Message;
                    m_failedDocs.Add(doc.ID);
                }
                finally
                {
                    m_processedDocs.Add(doc.ID);
                }
            }
        }
    }
}
