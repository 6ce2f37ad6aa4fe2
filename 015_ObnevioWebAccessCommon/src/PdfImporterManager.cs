using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Web.SessionState;
using DocumentProcessor91;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The web app's PDF jobs, each followed by its id: making the page text of a PDF document
    /// from its electronic file (one text page a PDF page, replacing the document's pages).
    /// </summary>
    public partial class PdfImporterManager
    {
        private sealed class Job
        {
            public volatile PdfImportState State = PdfImportState.IN_PROGRESS;
            public volatile int Percent;
            public volatile string Message = "";
        }

        private static readonly PdfImporterManager s_instance = new PdfImporterManager();
        private static readonly ConcurrentDictionary<int, Job> s_jobs = new ConcurrentDictionary<int, Job>();
        private static int s_lastId;

        public static PdfImporterManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Starts making the document's page text from its PDF; returns the job's id for GetProgress.
        /// The password is that of an encrypted PDF (null for none).
        /// </summary>
        public string StartGenerateTextPdf(string repositoryName, int docID, string password, HttpSessionState session)
        {
            LFDatabase database = ConnectionManager.GetConnectionManager(session).GetRepositoryByName(repositoryName);
            LFDocument document = (LFDocument)database.GetEntryByID(docID);
            int id = Interlocked.Increment(ref s_lastId);
            Job job = new Job();
            s_jobs[id] = job;
            Thread thread = new Thread(() =>
            {
                try
                {
                    ITextExtractor extractor = new TextExtractorClass();
                    extractor.ExtractText(document, 1, Import_Page_Action.Import_Page_Replace);
                    job.Percent = 100;
                    job.State = PdfImportState.COMPLETE;
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                    job.Message = ex.Message;
                    job.State = PdfImportState.FAILED;
                }
            });
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.IsBackground = true;
            thread.Start();
            return id.ToString();
        }

        /// <summary>The job's state; UNKNOWN for an id of no job.</summary>
        public PdfImportProgress GetProgress(int id)
        {
            Job job;
            if (!s_jobs.TryGetValue(id, out job))
            {
                return new PdfImportProgress(PdfImportState.UNKNOWN, 0, "", "");
            }
            return new PdfImportProgress(job.State, job.Percent, job.Message, "");
        }
    }
}
