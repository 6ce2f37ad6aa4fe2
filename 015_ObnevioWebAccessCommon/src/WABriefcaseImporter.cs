using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The briefcase import of the web app: an uploaded briefcase's entries into a folder, through
    /// the SDK's briefcase importer. A briefcase whose password none of the session's passwords
    /// opens waits under the job's token until it is resumed with more passwords or cancelled.
    /// </summary>
    public static class WABriefcaseImporter
    {
        private sealed class Pending
        {
            public Token FileToken;
            public string FilePath;
            public FolderInfo Folder;
            public VolumeInfo Volume;
            public FolderConflictStrategy FolderConflict;
        }

        private static readonly ConcurrentDictionary<Token, Pending> s_pending = new ConcurrentDictionary<Token, Pending>();

        public static BriefcaseTemplateConfigureInfoList Import(WAWorkerTask task, string fileName, Token fileToken, string filePath, FolderInfo fol, VolumeInfo vol,
            Token token, FolderConflictStrategy folderConflict, WARepository repo, ImportProgress progress, List<string> cachedPasswords)
        {
            s_pending[token] = new Pending { FileToken = fileToken, FilePath = filePath, Folder = fol, Volume = vol, FolderConflict = folderConflict };
            return Run(task, token, repo, progress, cachedPasswords);
        }

        /// <summary>The cloud upload of the briefcase, as the uploads' store keeps it.</summary>
        public static BriefcaseTemplateConfigureInfoList ImportFromS3(WAWorkerTask task, string fileName, Token fileToken, FolderInfo fol, VolumeInfo vol,
            Token token, FolderConflictStrategy folderConflict, WARepository repo, ImportProgress progress, List<string> cachedPasswords)
        {
            return Import(task, fileName, fileToken, UploadManager.GetReadOnlyFilePath(fileToken), fol, vol, token, folderConflict, repo, progress, cachedPasswords);
        }

        /// <summary>Resumes the waiting import with the passwords.</summary>
        public static BriefcaseTemplateConfigureInfoList ResumeBriefcaseImport(WAWorkerTask task, Token token, WARepository repo, ImportProgress progress, List<string> cachedPasswords)
        {
            return Run(task, token, repo, progress, cachedPasswords);
        }

        /// <summary>Resumes the waiting import with the user's template choices (templates are matched by name, so none are asked for).</summary>
        public static BriefcaseTemplateConfigureInfoList ResumeBriefcaseImport(WAWorkerTask task, Token token, WARepository repo, ImportProgress progress, BriefcaseTemplateConfigureInfoList configureList)
        {
            return Run(task, token, repo, progress, null);
        }

        public static void CancelBriefcaseImport(WARepository repo, Token token)
        {
            Pending pending;
            s_pending.TryRemove(token, out pending);
        }

        private static BriefcaseTemplateConfigureInfoList Run(WAWorkerTask task, Token token, WARepository repo, ImportProgress progress, List<string> passwords)
        {
            Pending pending;
            if (!s_pending.TryGetValue(token, out pending))
            {
                throw new Exception(StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
            }
            progress.importState = Import_State.IN_PROGRESS;
            progress.needPassword = false;
            progress.PercentComplete = 0;
            List<int> made;
            using (BriefcaseImporter importer = new BriefcaseImporter(repo.Session))
            {
                importer.VolumeName = pending.Volume != null ? pending.Volume.Name : null;
                importer.FolderConflictStrategy = pending.FolderConflict;
                foreach (string password in passwords ?? new List<string>())
                {
                    importer.AddPassword(password);
                }
                try
                {
                    made = importer.Import(pending.FilePath, pending.Folder);
                }
                catch (ObnevioRepositoryException ex)
                {
                    if (!FileImportService.IsBadPasswordMessage(ex.Message))
                    {
                        throw;
                    }
                    progress.needPassword = true;
                    progress.errMessage = ex.Message;
                    progress.importState = Import_State.FAILED;
                    return null;
                }
            }
            if (task != null)
            {
                task.PingTask();
            }
            s_pending.TryRemove(token, out pending);
            UploadManager.RemoveFile(pending.FileToken);
            progress.importedEntryId = made.Count > 0 ? made[0] : 0;
            progress.PercentComplete = 100;
            progress.importState = Import_State.COMPLETE;
            return null;
        }
    }
}
