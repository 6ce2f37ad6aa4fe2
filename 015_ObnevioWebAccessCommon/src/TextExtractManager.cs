/*
 * Runs background text extraction jobs and tracks them by a string token through one shared
 * instance. StartTextExtract sends PDFs to the PDF importer and other files down the IFilter path.
 * That path registers an entry and its worker thread in two static maps and then starts the
 * thread. Callers poll GetCompletionStatus, which drops the entry once the job completes, fails or
 * is canceled, so a later poll reports UNKNOWN. CancelTextExtract and FailExtract mark the entry
 * and abort its thread, and every map access holds m_mapLock.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public class TextExtractManager
    {
        private void initIFilterTextExtractMan()
        {
            
        }
        #region static fields
        /// <summary>
        /// Built once by the static initializer, so every caller of Instance shares this object.
        /// </summary>
        private static readonly TextExtractManager instance = new TextExtractManager();
        #endregion

        /// <summary>
        /// Private so the object can only be reached through Instance.
        /// </summary>
        private TextExtractManager()
        {
            initIFilterTextExtractMan();
        }

        public static TextExtractManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Both maps are static and shared by every request, so every access to them is made
        /// while holding m_mapLock.
        /// </summary>
        private static Dictionary<string, ITextExtractEntry> m_extractMap = new Dictionary<string, ITextExtractEntry>();
        /// <summary>
        /// The worker thread for each token, kept so that cancel and fail can abort it.
        /// </summary>
        private static Dictionary<string, Thread> m_threadMap = new Dictionary<string, Thread>();
        private static readonly object m_mapLock = new object();

        #region public method
        /// <param name="token">
        /// the token of the task for looking up from the map;
        /// </param>
        public int GetProcessID(string token) 
        {
            // A token not in the map gives 0.
            int retVal = 0;
            lock (m_mapLock)
            if (m_extractMap.ContainsKey(token))
            {
                retVal = m_extractMap[token].ProcessID;
                return retVal;
            }
            return retVal;
        }
        public ExtractProgress GetCompletionStatus(string token)
        {
            ExtractProgress result = new ExtractProgress();
            lock (m_mapLock)
            if (m_extractMap.ContainsKey(token))
            {
                ITextExtractEntry session = m_extractMap[token];
                // These values are copied while the lock is held, so the snapshot is consistent
                // with the switch below.
                result.importState = session.CurrentExtractState;
                result.curDocIndex = session.CurrentImportIndex;
                result.totalDocNum = session.DocumentIds.Length;
                result.curItemCompletion = session.CompletionPercentage;

                switch (result.importState)
                {
                    // On completion the token leaves both maps, so only the first poll after
                    // completion sees COMPLETE.
                    case ExtractState.COMPLETE:
                        m_extractMap.Remove(token);
                        m_threadMap.Remove(token);
                        break;
                    case ExtractState.FAILED:
                    case ExtractState.CANCELED:
                        // The index is checked against the ID array; for example, with 3 IDs an
                        // index of 3 or -1 gives -1.
                        result.curDocId = (result.curDocIndex >= 0 && result.curDocIndex < session.DocumentIds.Length) ? session.DocumentIds[result.curDocIndex] : -1;
                        m_extractMap.Remove(token);
                        // The message is read from the local reference, which still holds the
                        // entry after it has been removed from the map.
                        result.errMessage = session.ErrorMessage;
                        break;
                    case ExtractState.IN_PROGRESS:
                        result.curDocId = (result.curDocIndex >= 0 && result.curDocIndex < session.DocumentIds.Length) ? session.DocumentIds[result.curDocIndex] : -1;
                        break;
                }
            }
            else 
            {
                // Either the token was never registered or an earlier poll already removed it.
                result.importState = ExtractState.UNKNOWN;
            }
            return result;
        }

		/// <summary>
		/// start data extract within session
		/// </summary>
		/// <returns>Token associated with the task</returns>
        public string StartTextExtractIFilter(
            string curRepoName,
            int[] docIds)
        {
            try
            {
                // Reads the current HTTP session, so this must run on a request thread and not on
                // a worker.
                ConnectionManager curConn = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
                LFDatabase database = curConn.GetRepositoryByName(curRepoName);

                // The text extraction service reads the job's token back as a Token.
                string token = Token.NewToken().ToString();

				ITextExtractEntry session = new TextExtractEntryIFilter(database, token);

                // The entry is registered before the thread starts, so a poll made at once still
                // finds it.
                lock (m_mapLock)
                    m_extractMap.Add(session.Token, session);

                Thread runner = new Thread(new ParameterizedThreadStart(session.startTextExtract));
                // The worker takes the request's culture, so its text is formatted as the caller
                // expects.
                runner.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                runner.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

                lock (m_mapLock)
                    m_threadMap.Add(session.Token, runner);

                runner.Name = token;

                // The IDs are boxed into an ArrayList because ParameterizedThreadStart takes a
                // single object.
                ArrayList args = new ArrayList(docIds.Length);
                foreach (int id in docIds)
                {
                    args.Add(id);
                }
                // As a background thread it won't keep the process alive, and its lower priority
                // leaves room for request threads.
                runner.IsBackground = true;
                runner.Priority = ThreadPriority.BelowNormal;
                runner.Start(args);

                return session.Token;
            }
            catch (Exception)
            {
                // Any failure yields an empty string in place of a token.
                return "";
            }
        }

        public string StartTextExtractOCR(
            string curRepoName,
            int[] docIds)
        {
            return "FEATURE_NOT_IMPLEMENTED";
        }

        /// <returns>
        /// a Dictionary with the following key values:
        /// method: "pdfimporter" or "ifilter"
        /// token: the token of the task, used for canceling the operation and checking for status
        /// </returns>
        public Dictionary<string, object> StartTextExtract(string repositoryName, int docID)
        {
            ConnectionManager curConn = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
            LFDatabase database = curConn.GetRepositoryByName(repositoryName);
            LFDocument doc = (LFDocument)database.GetEntryByID(docID);
            Dictionary<string, object> retObj = new Dictionary<string, object>();
            // The MIME type match is exact and case-sensitive; anything other than this string
            // goes to the IFilter path.
            if(doc.ElectFile.MimeType.Equals("application/pdf"))
            {
                retObj["method"] = "pdfimporter";
                retObj["token"] = PdfImporterManager.Instance.StartGenerateTextPdf(repositoryName, docID, null, HttpContext.Current.Session);
            }   
            else
            {
                // The IFilter path takes an array, so the single ID is wrapped.
                int[] docIds = { docID };
                retObj["method"] = "ifilter";
                retObj["token"] = StartTextExtractIFilter(repositoryName, docIds);
            }
            return retObj;
        }

        public void CancelTextExtract(string token)
        {
            lock (m_mapLock)
            {
                if (m_extractMap.ContainsKey(token))
                {
                    // The entry is told to cancel before its thread is aborted, both under the
                    // lock; a token missing from either map is skipped for that map.
                    m_extractMap[token].cancelTextExtract();
                }
                if (m_threadMap.ContainsKey(token))
                {
                    Thread task = m_threadMap[token];
                    task.Abort();
                }
            }
            return;
        }

        public void FailExtract(string token, string message)
        {
            lock (m_mapLock)
            {
                if (m_extractMap.ContainsKey(token))
                {
                    // Passes the message to the entry before aborting the thread, the same order
                    // that CancelTextExtract uses.
                    m_extractMap[token].failTextExtract(message);
                }
                if (m_threadMap.ContainsKey(token))
                {
                    Thread task = m_threadMap[token];
                    task.Abort();
                }
            }
            return;        
        }
        #endregion

        /// <summary>The job's progress, as the text extraction service asks for it.</summary>
        public ExtractProgress GetCompletionStatus(string token, WARepository repo)
        {
            // The repository argument is ignored; the status comes from the token alone.
            return GetCompletionStatus(token);
        }

        public void CancelTextExtract(Token token, WARepository repo)
        {
            // The Token is turned into its string form, which is the map key; the repository
            // argument is unused.
            CancelTextExtract(token.ToString());
        }
    }
}
