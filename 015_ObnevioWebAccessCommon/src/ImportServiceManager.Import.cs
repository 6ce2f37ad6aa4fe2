using System;
using System.Collections.Generic;
using System.Threading;
using Obnevio.RepositoryAccess;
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

        /// <summary>Stops the job at its next page, and undoes a PDF or briefcase import that waits for a password.</summary>
        public static void CancelImport(Token token, WARepository repo)
        {
            WATaskManager.CancelTask(repo, token);
            FileImportService.CancelPdfImport(token, repo);
            WABriefcaseImporter.CancelBriefcaseImport(repo, token);
        }

        /// <summary>Runs the PDF import that waits for a password again with the password the user gave.</summary>
        public static void ResumePdfImport(Token token, WARepository repo, string password)
        {
            Run(() => FileImportService.ResumePdfImport(token, repo, password));
        }

        /// <summary>
        /// Starts importing the uploaded briefcase into the folder (by path) on the volume (by id,
        /// none for the folder's), with the passwords the session keeps; returns the job's token.
        /// </summary>
        public static Token StartImportBriefcase(WebAccessSession session, string repoName, Token fileToken, string entryFolder, int volumeId, bool autoRename, FolderConflictStrategy folderConflict)
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(session, repoName);
            FolderInfo folder = Folder.GetFolderInfo(entryFolder, repo.Session);
            VolumeInfo volume = volumeId > 0 ? Volume.GetInfo(volumeId, repo.Session) : null;
            Token token = Token.NewToken();
            BriefcaseImportService service = new BriefcaseImportService(token, repo);
            string fileName = UploadManager.GetFileName(fileToken);
            List<string> passwords = session.GetCachedPasswords(repo);
            Run(() => service.StartImport(fileName, fileToken, folder, volume, folderConflict, passwords));
            return token;
        }

        /// <summary>The template matches the briefcase import waits on; null when it waits on none.</summary>
        public static BriefcaseTemplateConfigureInfoList TemplateMatchRequested(Token token, WARepository repo)
        {
            return GetCompletionStatus(token, repo).TemplateMatchList;
        }

        /// <summary>Runs the briefcase import that waits for a password again with the passwords.</summary>
        public static void ResumeBriefcaseImportWithPassword(WARepository repo, Token token, List<string> passwords)
        {
            ImportProgress progress = GetCompletionStatus(token, repo);
            Run(() => BriefcaseImportService.ResumeImportWithPassword(token, repo, progress, passwords));
        }

        /// <summary>Runs the briefcase import that waits on template matches again with the user's choices.</summary>
        public static bool ResumeBriefcaseImport(WARepository repo, Token token, BriefcaseTemplateConfigureInfoList configureList)
        {
            ImportProgress progress = GetCompletionStatus(token, repo);
            Run(() => BriefcaseImportService.ResumeImport(token, repo, progress, configureList));
            return true;
        }

        private static void Run(ThreadStart work)
        {
            Thread thread = new Thread(work);
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
