using System;
using System.Threading;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The import service's view of the import jobs: their progress, kept by the jobs in web
    /// storage under "ImportProgress/" and the job's token, and the calls that cancel or resume them.
    /// </summary>
    public static class ImportServiceManager
    {
        /// <summary>The job's progress; UNKNOWN (no progress yet) for a job that has not written any.</summary>
        public static ImportProgress GetCompletionStatus(Token token, WARepository repo)
        {
            ImportProgress progress = repo.WebStorage.GetStorage<ImportProgress>("ImportProgress/" + token, WebStorageTech.State, WebStorageType.Application).Read();
            return progress ?? new ImportProgress();
        }

        /// <summary>Stops the job at its next page, and undoes a PDF import that waits for a password.</summary>
        public static void CancelImport(Token token, WARepository repo)
        {
            WATaskManager.CancelTask(repo, token);
            FileImportService.CancelPdfImport(token, repo);
        }

        /// <summary>Runs the PDF import that waits for a password again with the password the user gave.</summary>
        public static void ResumePdfImport(Token token, WARepository repo, string password)
        {
            Thread thread = new Thread(() => FileImportService.ResumePdfImport(token, repo, password));
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
