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
    /// The web app's PDF jobs, each followed by its token: making the page text of a PDF document
    /// from its electronic file (one text page a PDF page, replacing the document's pages).
    /// </summary>
    public partial class PdfImporterManager
    {
        private sealed class Job
        {
            public LFDocument Document;
            public volatile PdfImportState State = PdfImportState.IN_PROGRESS;
            public volatile int Percent;
            public volatile string Message = "";
            /// <summary>The work of a PDF import job (CreateImportPdf), run instead of the text job; given the password.</summary>
            public Action<string> Work;
            public string Password;
        }

        private static readonly PdfImporterManager s_instance = new PdfImporterManager();
        private static readonly ConcurrentDictionary<Token, Job> s_jobs = new ConcurrentDictionary<Token, Job>();

        public static PdfImporterManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Starts making the document's page text from its PDF; returns the job's token for
        /// GetProgress. The password is that of an encrypted PDF (null for none).
        /// </summary>
        public string StartGenerateTextPdf(string repositoryName, int docID, string password, HttpSessionState session)
        {
            LFDatabase database = ConnectionManager.GetConnectionManager(session).GetRepositoryByName(repositoryName);
            Token token = Token.NewToken();
            Job job = new Job { Document = (LFDocument)database.GetEntryByID(docID) };
            s_jobs[token] = job;
            Run(job);
            return token.ToString();
        }

        /// <summary>The job's state; UNKNOWN for a token of no job.</summary>
        public static PdfImportProgress GetProgress(WARepository repo, Token token)
        {
            Job job;
            if (token == null || !s_jobs.TryGetValue(token, out job))
            {
                return new PdfImportProgress(PdfImportState.UNKNOWN, 0, "", "");
            }
            return new PdfImportProgress(job.State, job.Percent, job.Message, "");
        }

        /// <summary>Runs the job again (after the user gave the PDF's password); the token stays the job's.</summary>
        public static Token Restart(Token token, WARepository repo, string password)
        {
            Job job;
            if (token == null || !s_jobs.TryGetValue(token, out job))
            {
                throw new ArgumentException("No PDF job has the token " + token);
            }
            job.Percent = 0;
            job.Message = "";
            job.State = PdfImportState.IN_PROGRESS;
            job.Password = password;
            Run(job);
            return token;
        }

        private static void Execute(Job job)
        {
            try
            {
                if (job.Work != null)
                {
                    job.Work(job.Password);
                }
                else
                {
                    ITextExtractor extractor = new TextExtractorClass();
                    extractor.ExtractText(job.Document, 1, Import_Page_Action.Import_Page_Replace);
                }
                job.Percent = 100;
                job.State = PdfImportState.COMPLETE;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                job.Message = ex.Message;
                job.State = FileImportService.IsBadPasswordMessage(ex.Message) ? PdfImportState.NEED_PASSWORD : PdfImportState.FAILED;
            }
        }

        private static void Run(Job job)
        {
            Thread thread = new Thread(() =>
            {
                try
                {
                    Execute(job);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            });
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
