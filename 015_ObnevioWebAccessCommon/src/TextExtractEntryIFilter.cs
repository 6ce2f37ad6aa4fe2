/*
 * Runs text extraction over a list of document IDs in the repository given at construction and
 * exposes progress for polling. startTextExtract takes an ArrayList of int IDs and copies them
 * into DocumentIds. For each document it deletes the existing pages and has the text extractor
 * rebuild text pages, checking version-controlled documents out and back in around the change. The
 * state, current index and error message are fields shared with the progress properties.
 * failTextExtract and cancelTextExtract set state from outside, and the catch blocks keep that
 * state when a thread abort follows.
 */
namespace Obnevio.WebAccess.Common
{
    using System;
    using System.Text;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Web;

    using LFSO91Lib;
    using DocumentProcessor91;

    public class TextExtractEntryIFilter : ITextExtractEntry
    {
        #region fields
        /// <summary>
        /// Reset as each document starts, so CompletionPercentage climbs from 0 again for every
        /// document.
        /// </summary>
        private DateTime m_currentItemTimeStart;
        private int m_processID;
        private LFDatabase m_repository;
        private int[] m_docIDs = new int[0];
        private string m_token;
        private ExtractState m_currentImportState = ExtractState.UNKNOWN;
        /// <summary>
        /// Stays -1 until the first document starts, and is set to the ID count when the run
        /// completes.
        /// </summary>
        private int m_currentImportIndex = -1;
        private int m_completion = -1;
        private string m_errorMessage = string.Empty;
        #endregion

        #region properties
        public ExtractState CurrentExtractState
        {
            get
            {
                // Once the index reaches the ID count this reports COMPLETE and overwrites any
                // other state. Before a run the count is 0 and the index is -1, so UNKNOWN is
                // returned.
                if (CurrentImportIndex >= DocumentIds.Length)
                {
                    m_currentImportState = ExtractState.COMPLETE;
                }
                return m_currentImportState;
            }
        }

        public int CurrentImportIndex
        {
            get
            {
                return m_currentImportIndex;
            }
        }

        public int CompletionPercentage
        {
            get
            {
                if (CurrentImportIndex == -1)
                {
                    return 0;
                }
                //use logarithmic scale to progress through as we do not know how long the import will take
                TimeSpan span = DateTime.Now.Subtract(m_currentItemTimeStart);
                double totalSeconds = span.TotalSeconds;
                // Progress covers the current document only. Example: 10 s gives floor(1 × 24.047)
                // = 24, and 100 s gives 48. Under 1 s the log is negative and the clamp returns 0;
                // the cap of 99 is reached after about 13,100 s.
                m_completion = (int)Math.Floor(System.Math.Log10(totalSeconds) * 24.047);
                m_completion = Math.Max(0, m_completion);
                m_completion = Math.Min(99, m_completion);
                return m_completion;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return m_errorMessage;
            }
            set
            {
                m_errorMessage = value;
            }
        }

        public int ProcessID
        {
            get
            {
                return m_processID;
            }
        }
        #endregion

        #region ImportEntry implementers

        /// <summary>
        /// Returns the repository handed to the constructor.
        /// </summary>
        public object InternalObject
        {
            get
            {
                return m_repository;
            }
        }
        #endregion

        #region Constructors

        public TextExtractEntryIFilter(LFDatabase db, string token)
        {
            m_repository = db;
            m_token = token;
        }
        #endregion

        public int[] DocumentIds
        {
            get
            {
                return m_docIDs;
            }
        }
        public string Token
        {
            get
            {
                return m_token;
            }
        }

        /// <summary>
        /// Extracts the text of each document whose ID is in the given list.
        /// </summary>
        public void startTextExtract(object data)
        {
            string documentExtension = string.Empty;
            try
            {
                ITextExtractor textExtractor = new TextExtractorClass();
                LFDatabase db = m_repository;
                LFDocument doc = null;
                LFDocumentPages pages = null;

                // data must be an ArrayList of boxed ints. A null makes Count throw and a non-int
                // item fails the cast; either one fails the run through the general catch.
                ArrayList docIDs = data as ArrayList;
                m_docIDs = new int[docIDs.Count];

                for (int i = 0; i < docIDs.Count; i++)
                {
                    m_docIDs[i] = (int)docIDs[i];
                }

                m_currentImportState = ExtractState.IN_PROGRESS;
                for (int i = 0; i < m_docIDs.Length; i++)
                {
                    m_currentImportIndex = i;
                    m_currentItemTimeStart = System.DateTime.Now;
                    doc = (LFDocument)db.GetEntryByID(m_docIDs[i]);

                    bool checkedOut = false;
                    LFVersionControlInfo versionControlInfo = doc.VersionControlInfo;
                    string comment = doc.Comment;
                    try
                    {
                        // Only a version-controlled document that is not already checked out is
                        // checked out here, with its comment cleared. checkedOut records this so
                        // that the finally block checks it back in.
                        if (!(versionControlInfo == null) && versionControlInfo.IsVersionControlled && !versionControlInfo.IsCheckedOut)
                        {
                            versionControlInfo.CheckOut();
                            doc.Comment = "";
                            doc.Update();
                            checkedOut = true;
                        }

                        // A record with freeze data stops the whole run: after the finally block
                        // runs, the exception reaches the outer catch and fails the extract, and
                        // later IDs are not processed.
                        if (doc.IsRecord && doc.RecordProperties.FreezeData.Count > 0)
                        {
                            throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("ERR_CANNOT_EXTRACT_TEXT_FROZEN_REC"));
                        }

                        pages = doc.Pages;

                        // All existing pages are deleted before the extractor imports new text
                        // pages, starting at page 1 in replace mode.
                        pages.MarkAllPages();
                        pages.DeleteMarkedPages();

                        textExtractor.TextLinesPerPage = 60;
                        if (!(doc == null) && !(doc.ElectFile == null))
                        {
                            // The extension is kept only for the message shown when the COM error
                            // below is caught.
                            documentExtension = doc.ElectFile.Extension;
                        }

                        textExtractor.ExtractText((object)doc, 1, Import_Page_Action.Import_Page_Replace);
                    }
                    finally
                    {
                        // Each step is wrapped on its own, so a failure in one still lets the
                        // check-in and the comment reset run; the check-in carries a comment
                        // marking the text as generated.
                        if (checkedOut)
                        {
                            try
                            {
                                doc.Comment = WebAccess.Resources.StringTable.GetString("VERSION_COMMENT_GENERATED_TEXT");
                            }
                            catch (System.Exception) { }
                            try
                            {
                                doc.Update();
                            }
                            catch (System.Exception) { }
                            try
                            {
                                versionControlInfo.CheckIn(0);
                            }
                            catch (System.Exception) { }
                            try
                            {
                                doc.Comment = "";
                            }
                            catch (System.Exception) { }
                        }
                    }
                    // Each document that gets this far is saved and released before the next ID is
                    // loaded.
                    doc.Update();
                    doc.Dispose();
                }
                // Setting the index to the count also makes CurrentExtractState report COMPLETE.
                m_currentImportIndex = m_docIDs.Length;
                m_currentImportState = ExtractState.COMPLETE;
            }
            catch (COMException e)
            {
                failTextExtract(e.Message);
                // For this error code the COM message is replaced by a localized one that names
                // the document's extension when one was found, and it is logged as Critical.
                if (e.ErrorCode == -2147219404)
                {
                    string resultMessageExt = Obnevio.WebAccess.Resources.StringTable.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_EXT");
                    string resultMessageNoExt = Obnevio.WebAccess.Resources.StringTable.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_NO_EXT");
                    string resultMessage = string.IsNullOrEmpty(documentExtension) ? resultMessageNoExt : string.Format(resultMessageExt, documentExtension);
                    ErrorMessage = resultMessage;
                    Logger.LogMessage(Logger.LogLevel.Critical, resultMessage);
                }
            }
            catch (System.Exception e)
            {
                // A cancel or fail sets the state (and message) and then aborts this thread; the
                // abort keeps what they set.
                if (e is System.Threading.ThreadAbortException && (m_currentImportState == ExtractState.CANCELED || m_currentImportState == ExtractState.FAILED))
                {
                    return;
                }
                Logger.LogException(e);
                failTextExtract(e.Message);
            }
        }

        public void failTextExtract(string message)
        {
            // Only sets the state and message; it does not stop a loop that keeps running, and
            // that loop would later set COMPLETE.
            m_currentImportState = ExtractState.FAILED;
            ErrorMessage = message;
        }

        public void cancelTextExtract()
        {
            // Like failTextExtract, this only sets the state, and a loop that keeps running
            // overwrites it with COMPLETE at the end.
            m_currentImportState = ExtractState.CANCELED;
        }
    }
}
