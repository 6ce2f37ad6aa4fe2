using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>The PDF import of the file import: the PDF's pages (and text, images) into the document, followed by its token.</summary>
    public partial class PdfImporterManager
    {
        /// <summary>A PDF import job; Start runs it on the caller's thread, Restart (with the password) again on its own.</summary>
        private sealed class PdfImport : IPdfImport
        {
            private readonly Token m_token;
            private readonly Job m_job;
            private readonly WARepository m_repo;

            public PdfImport(Token token, Job job, WARepository repo)
            {
                m_token = token;
                m_job = job;
                m_repo = repo;
            }

            public PdfImportProgress Progress { get { return GetProgress(m_repo, m_token); } }
            public Token ID { get { return m_token; } }
            public string Password { set { m_job.Password = value; } }
            public bool Finished { get { return m_job.State != PdfImportState.IN_PROGRESS; } }
            public event PdfImport_AlertMessageHandler Alert;

            public void Start()
            {
                Execute(m_job);
                if (!string.IsNullOrEmpty(m_job.Message) && Alert != null && m_job.State == PdfImportState.COMPLETE)
                {
                    Alert(m_job.Message);
                }
            }

            public void Cancel()
            {
                m_job.State = PdfImportState.CANCELED;
            }
        }

        /// <summary>
        /// A PDF import of the file into the document: the PDF kept as the electronic file, its pages
        /// imported, with images (genImages, of genImageType) and text (genText) as asked.
        /// </summary>
        internal static IPdfImport CreateImportPdf(string path, Token fileToken, DocumentInfo document, string password,
            bool genImages, GeneratePageTypeEnum genImageType, bool genText, PdfImport_AlertMessageHandler alertHandler,
            Token importToken, WARepository repo, LoginInfo loginInfo)
        {
            Dictionary<string, string> options = GetUserPdfImporterOptions(repo);
            options["ImportEdoc"] = "Yes";
            options["ImportPages"] = "Yes";
            options["ImportImages"] = genImages ? "Yes" : "No";
            options["ImportText"] = genText ? "Yes" : "No";
            options["MonochromeImages"] = genImageType == GeneratePageTypeEnum.BlackAndWhite ? "Yes" : "No";
            return CreateImportPdf(path, document, password, options, alertHandler, repo);
        }

        /// <summary>A PDF import of the file into the document with the user's PDF import options.</summary>
        internal static IPdfImport CreateImportPdf(string path, Token fileToken, DocumentInfo document, string password,
            PdfImport_AlertMessageHandler alertHandler, Token importToken, WARepository repo)
        {
            return CreateImportPdf(path, document, password, GetUserPdfImporterOptions(repo), alertHandler, repo);
        }

        private static IPdfImport CreateImportPdf(string path, DocumentInfo document, string password, Dictionary<string, string> options,
            PdfImport_AlertMessageHandler alertHandler, WARepository repo)
        {
            Token token = Token.NewToken();
            Job job = new Job { Password = password };
            job.Work = pdfPassword =>
            {
                if (!string.IsNullOrEmpty(pdfPassword))
                {
                    options["UserPassword"] = pdfPassword;
                }
                DocumentInfo target = document;
                bool cancel = false;
                int pages = 0;
                GeneratePagesHelper(null, "ImportPDFFile", ref target, path, options,
                    (context, operation, processed, total, a, b, c, d, e, f) => { job.Percent = total > 0 ? processed * 100 / total : 0; },
                    null, ref cancel, ref pages);
                target.Save();
            };
            s_jobs[token] = job;
            PdfImport import = new PdfImport(token, job, repo);
            if (alertHandler != null)
            {
                import.Alert += alertHandler;
            }
            return import;
        }
    }
}
