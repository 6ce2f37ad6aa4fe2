using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The import service's view of the import jobs: their progress, kept by the jobs in web
    /// storage under "ImportProgress/" and the job's token, and the calls that cancel or resume them.
    /// </summary>
    public static partial class ImportServiceManager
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

        /// <summary>
        /// The metadata an uploaded mail gets by the user's mail import settings: the template
        /// "[SETTINGS]MsgImp_Template" and, for each of its fields, the mail's value that
        /// "[SETTINGS]MsgImp_Field_&lt;field&gt;" names (1 sender, 2 sender address, 3 To, 4 CC, 5 BCC,
        /// 6 received by, 7 subject, 8 sent, 9 received, 10 priority); recipients go one a value into
        /// a multi-value field, texts are cut to the field's length. Null without a template or for
        /// a file that is no mail.
        /// </summary>
        public static MetadataChanges GetEmailMetadataChangeObj(WARepository repo, string filePath, string ext, FolderInfo parentFolder)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            string templateName = settings["[SETTINGS]MsgImp_Template"];
            if (string.IsNullOrEmpty(templateName))
            {
                return null;
            }
            IEmail mail;
            try
            {
                mail = Email.OpenEmail(filePath, ext, settings);
            }
            catch (NotAnEmailException)
            {
                return null;
            }
            using (mail)
            {
                return EmailMetadataChanges(repo, settings, templateName, mail);
            }
        }

        /// <summary>The mail's metadata by the settings' mail import template and fields (see GetEmailMetadataChangeObj).</summary>
        private static MetadataChanges EmailMetadataChanges(WARepository repo, WAUserSettings settings, string templateName, IEmail mail)
        {
            Obnevio.RepositoryAccess.TemplateInfo template = Template.GetInfo(templateName, repo.Session);
            List<FieldChangeInfo> changes = new List<FieldChangeInfo>();
            foreach (FieldInfo field in template.Fields)
            {
                int kind;
                int.TryParse(settings["[SETTINGS]MsgImp_Field_" + field.Name], out kind);
                if (kind == 0)
                {
                    continue;
                }
                string value = MailValue(mail, kind);
                if ((kind == 3 || kind == 4 || kind == 5) && field.IsMultiValue)
                {
                    string[] recipients = (value ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < recipients.Length; i++)
                    {
                        changes.Add(new FieldChangeInfo { fieldId = field.Id, value = Cut(field, recipients[i].Trim()), fieldIndex = i });
                    }
                    continue;
                }
                changes.Add(new FieldChangeInfo { fieldId = field.Id, value = Cut(field, value), fieldIndex = 0 });
            }
            return new MetadataChanges { newTemplateId = template.Id, fieldChanges = changes.ToArray(), tagChanges = new TagChangeInfo[0], linkChanges = new LinkChangeInfo[0] };
        }

        private static string MailValue(IEmail mail, int kind)
        {
            switch (kind)
            {
                case 1: return mail.From;
                case 2: return mail.FromEmail;
                case 3: return string.Join(",", mail.Recipients.Where(r => r.Type == RecipientType.To).Select(r => r.DisplayName));
                case 4: return mail.RecipientsCC;
                case 5: return mail.RecipientsBCC;
                case 6: return mail.ReceivedByEmail;
                case 7: return mail.Subject;
                case 8: return mail.TimeSent.ToString(System.Globalization.CultureInfo.InvariantCulture);
                case 9: return mail.TimeReceived.ToString(System.Globalization.CultureInfo.InvariantCulture);
                case 10:
                    int priority;
                    int.TryParse((mail.XPriority ?? "").Split(' ')[0], out priority);
                    return StringTable.GetString(priority == 1 ? "HIGH" : priority == 5 ? "LOW" : "NORMAL");
                default: return null;
            }
        }

        private static string Cut(FieldInfo field, string value)
        {
            return value != null && field.FieldType == FieldType.String && field.Length > 0 && value.Length > field.Length ? value.Substring(0, field.Length) : value;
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
