using System;
using System.Data;
using System.Data.SQLite;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The service that coordinates the import from briefcase both from S3 and from local file systems.
    /// </summary>
    public class BriefcaseImportService : IImportService
    {
        /// <summary>
        /// The upload task token associated with the briefcase import service
        /// </summary>
        private Token m_token;
        /// <summary>
        /// Gets the upload task token associated with the briefcase import service
        /// </summary>
        public Common.Util.Token Token
        {
            get { return m_token; }
        }
        private WARepository m_repo;

        protected IStateServer m_webStorage;
        /// <summary>
        /// The webstorage cell where the status of the import is being logged
        /// </summary>
        protected IStorageCell<ImportProgress> m_taskInfoCell;
        private ImportProgress m_progress;

        /// <summary>
        /// Save the progress to the web storage.
        /// </summary>
        private void SaveProgress()
        {
            this.m_taskInfoCell.Write(m_progress);
        }

        /// <summary>
        /// Determine whether or not the upload task is canceled.
        /// </summary>
        protected bool IsCanceled()
        {
            try
            {
                // A failure to read the cancel flag is logged and treated as not canceled, so the
                // import keeps running rather than stopping on a lookup error.
                return WATaskManager.IsTaskCanceled(this.m_repo, this.m_token);
            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
            }
            return false;
        }

        public BriefcaseImportService(Token token, WARepository repo)
          :base()
        {
            this.m_token = token;
            this.m_repo = repo;
            this.m_progress = new ImportProgress();
            this.m_webStorage = repo.WebStorage;
            // The cell key is "ImportProgress/" followed by the task token; FailImport and
            // ResumeImportWithPasswordHelper rebuild the same key, so all three must change
            // together or the client stops seeing progress.
            this.m_taskInfoCell = m_webStorage.GetStorage<ImportProgress>("ImportProgress/" + this.m_token, WebStorageTech.Local, WebStorageType.Session);
        }

        /// <summary>
        /// Start the import from briefcase.  This process is run asynchronously on a thread.
        /// </summary>
        /// <param name="fileName">The filename of the briefcase file</param>
        /// <param name="fileToken">The token used to identify the briefcase file.</param>
        /// <param name="fol">The destination folder</param>
        /// <param name="vol">The destination volume</param>
        /// <param name="folderConflict">The rules on folder conflict</param>
        /// <param name="cachedPasswords"> passwords used in last session </param>
        public void StartImport(string fileName, Token fileToken, FolderInfo fol, VolumeInfo vol, FolderConflictStrategy folderConflict, List<string> cachedPasswords)
        {
            // The worker task is disposed when the helper returns, including after a failure,
            // since the helper catches everything itself.
            using (WAWorkerTask task = new WAWorkerTask("BriefcaseImportService.StartImport", m_repo.ASPSessionID, m_token, 30))
            {
                this.StartImportHelper(task, fileName, fileToken, fol, vol, folderConflict, cachedPasswords);
            }
        }

        /// <summary>
        /// Start the import from briefcase.  This process is run asynchronously on a thread.
        /// </summary>
        /// <param name="task">The async task as an argument that allows this function to mark the task as completed.</param>
        /// <param name="fileName">The filename of the briefcase file</param>
        /// <param name="fileToken">The token used to identify the briefcase file.</param>
        /// <param name="fol">The destination folder</param>
        /// <param name="vol">The destination volume</param>
        /// <param name="folderConflict">The rules on folder conflict</param>
        /// <param name="cachedPasswords"> passwords used in last session </param>
        public void StartImportHelper(WAWorkerTask task, string fileName, Token fileToken, FolderInfo fol, VolumeInfo vol, FolderConflictStrategy folderConflict, List<string> cachedPasswords)
        {
            try
            {
                // Cloud mode reads the bundle from S3 and first extends the upload's timer so it
                // is not discarded mid-import; other modes need a local read-only path instead.
                if (OperationMode.Mode == Mode.Cloud)
                {
                    // A false result means the uploaded file is gone, and the import is failed
                    // with a readable message rather than left to error later in the importer.
                    if (!UploadManager.ExtendFileTimer(fileToken))
                    {
                        throw new Exception(StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                    }
                    // The importer receives m_progress and fills it in as it goes; the returned
                    // template list is what userMatchRequested hands back for field mapping.
                    m_progress.TemplateMatchList = WABriefcaseImporter.ImportFromS3(task, fileName, fileToken, fol, vol, m_token, folderConflict, m_repo, m_progress, cachedPasswords); 
                }
                else
                {
                    string filePath = UploadManager.GetReadOnlyFilePath(fileToken);
                    if (string.IsNullOrEmpty(filePath))
                    {
                        throw new Exception(StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                    }
                    m_progress.TemplateMatchList = WABriefcaseImporter.Import(task, fileName, fileToken, filePath, fol, vol, m_token, folderConflict, m_repo, m_progress, cachedPasswords);
                }
                // Written only on success; on failure FailImport writes the same progress object
                // marked FAILED instead.
                this.SaveProgress();
            }
            catch (Exception e)
            {
                // Logging and writing the failure can themselves throw, and this runs on a worker
                // thread, so any second error is only logged and never propagated.
                try
                {
                    Logger.LogImportantException(e);
                    BriefcaseImportService.FailImport(this.m_repo, this.m_token, this.m_progress, e.Message);
                }
                catch (Exception e1)
                {
                    Logger.LogInformationalException(e1);
                }
            }
        }

        /// <summary>
        /// Resume an import after the user has mapped template fields
        /// </summary>
        /// <param name="token">The upload task token</param>
        /// <param name="repo">The repository that the upload belongs to</param>
        /// <param name="progress"> The progress last time when a browser is closed
        ///   It contains the information about current entries being imported and the metadata mapping configuration. </param>
        /// <param name="configureList"> The user defined mapping configuration </param>
        public static void ResumeImport(Token token, WARepository repo, ImportProgress progress, BriefcaseTemplateConfigureInfoList configureList)
        {
            using (WAWorkerTask task = new WAWorkerTask("BriefcaseImportService.ResumeImport", repo.ASPSessionID, token, 30))
            {
                BriefcaseImportService.ResumeImportHelper(task, token, repo, progress, configureList);
            }
        }

        /// <summary>
        /// Resume an import after the user has mapped template fields
        /// </summary>
        /// <param name="task">The async task as an argument that allows this function to mark the task as completed.</param>
        /// <param name="token">The upload task token</param>
        /// <param name="repo">The repository that the upload belongs to</param>
        /// <param name="progress"> The progress last time when a browser is closed
        ///   It contains the information about current entries being imported and the metadata mapping configuration. </param>
        /// <param name="configureList"> The user defined mapping configuration </param>
        protected static void ResumeImportHelper(WAWorkerTask task, Token token, WARepository repo, ImportProgress progress, BriefcaseTemplateConfigureInfoList configureList)
        {
            try
            {
                try
                {
                    // A resume is tied to a specific upload token, so the saved progress and
                    // mapping must belong to that token.
                    WABriefcaseImporter.ResumeBriefcaseImport(task, token, repo, progress, configureList);
                }
                catch (Exception e)
                {
                    try
                    {
                        Logger.LogImportantException(e);
                        e = ErrorHandler.Standardize(e);
                        // The importer-side import is canceled before the failure is recorded, so
                        // the client is not shown FAILED while work is still running.
                        WABriefcaseImporter.CancelBriefcaseImport(repo, token);
                        // The standardized error text is prefixed with the ERROR_PROMPT string,
                        // e.g. "<prompt> " plus the message.
                        BriefcaseImportService.FailImport(repo, token, progress, StringTable.GetString("ERROR_PROMPT") + " " + e.Message);
                    }
                    catch (Exception e1)
                    {
                        Logger.LogImportantException(e1);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
            }
        }

        /// <summary>
        /// Resume an import using the passwords supplied so far.
        /// </summary>
        /// <param name="token">The upload task token</param>
        /// <param name="repo">The repository that the upload belongs to</param>
        /// <param name="progress"> The progress last time when a browser is closed
        ///   It contains the information about current entries being imported and the metadata mapping configuration. </param>
        /// <param name="cachedPasswords">The passwords used in previous attempts of this import process</param>
        public static void ResumeImportWithPassword(Token token, WARepository repo, ImportProgress progress, List<string> cachedPasswords)
        {
            using (WAWorkerTask task = new WAWorkerTask("BriefcaseImportService.ResumeImportWithPassword", repo.ASPSessionID, token, 30))
            {
                BriefcaseImportService.ResumeImportWithPasswordHelper(task, token, repo, progress, cachedPasswords);
            }
        }

        /// <summary>
        /// Resume an import using the passwords supplied so far.
        /// </summary>
        /// <param name="task">The async task as an argument that allows this function to mark the task as completed.</param>
        /// <param name="token">The upload task token</param>
        /// <param name="repo">The repository that the upload belongs to</param>
        /// <param name="progress"> The progress last time when a browser is closed
        ///   It contains the information about current entries being imported and the metadata mapping configuration. </param>
        /// <param name="cachedPasswords">The passwords used in previous attempts of this import process</param>
        protected static void ResumeImportWithPasswordHelper(WAWorkerTask task, Token token, WARepository repo, ImportProgress progress, List<string> cachedPasswords)
        {
            try
            {
                // A static method has no m_taskInfoCell, so the cell is looked up again with the
                // same key format the constructor uses.
                IStorageCell<ImportProgress> taskInfoCell = repo.WebStorage.GetStorage<ImportProgress>("ImportProgress/" + token, WebStorageTech.Local, WebStorageType.Session);
                try
                {
                    // Another password prompt or mapping request may follow, so the returned
                    // template list is stored on the progress before it is saved.
                    progress.TemplateMatchList = WABriefcaseImporter.ResumeBriefcaseImport(task, token, repo, progress, cachedPasswords);
                    taskInfoCell.Write(progress);
                }
                catch (Exception e)
                {
                    try
                    {
                        Logger.LogImportantException(e);
                        e = ErrorHandler.Standardize(e);
                        // Unlike the mapping resume, the task-manager task is canceled here as
                        // well as the importer's work.
                        WATaskManager.CancelTask(repo, token);
                        WABriefcaseImporter.CancelBriefcaseImport(repo, token);
                        BriefcaseImportService.FailImport(repo, token, progress, StringTable.GetString("ERROR_PROMPT") + " " + e.Message);
                    }
                    catch (Exception e1)
                    {
                        Logger.LogImportantException(e1);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);
            }
        }

        /// <summary>
        /// Write the status of the import to WebStorage to notify the client side the import has failed.
        /// </summary>
        /// <param name="repo">The repository that the upload belongs to.</param>
        /// <param name="token">The token associated with the upload task.</param>
        /// <param name="progress">The progress that is marked as failed and written to the WebStorage</param>
        /// <param name="message">The error message stored with the progress</param>
        public static void FailImport(WARepository repo, Token token, ImportProgress progress, string message)
        {
            IStorageCell<ImportProgress> taskInfoCell = repo.WebStorage.GetStorage<ImportProgress>("ImportProgress/" + token, WebStorageTech.Local, WebStorageType.Session);
            // The state and message are set on the caller's object and then written back, so
            // anyone still holding that progress instance sees the failure too.
            progress.importState = Import_State.FAILED;
            progress.errMessage = message;
            taskInfoCell.Write(progress);
        }

        /// <summary>
        /// Returns the list of existing templates and corresponding fields for the client to match
        /// </summary>
        /// <returns>Templates and corresponding fields by which can be configured by the user</returns>
        public BriefcaseTemplateConfigureInfoList userMatchRequested()
        {
            // Null until an import has run and returned a template list.
            return this.m_progress.TemplateMatchList;
        }
    }
}
