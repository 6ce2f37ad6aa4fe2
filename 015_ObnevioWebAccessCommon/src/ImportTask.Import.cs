using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One file import the import page asks for: the uploaded file (by its token) goes into a new
    /// document of the destination folder, or into a new version of an existing document.
    /// Start runs it as a FileImportService job and returns the job's token, which
    /// ImportServiceManager.GetCompletionStatus follows.
    /// </summary>
    public class ImportTask
    {
        private readonly WARepository m_repo;
        private readonly ImportParameters m_parameters;

        public Token FileToken { get; private set; }
        /// <summary>"Image", "Text", "Electronic" or "Briefcase", by the user's conversion list.</summary>
        public string ExtensionType { get; private set; }
        public MetadataChanges MetadataChanges { get; private set; }
        public bool GenerateText { get; private set; }
        /// <summary>Whether the pages are indexed at once; the import page asks for no indexing of its own.</summary>
        public bool IndexPages { get; private set; }
        public Dictionary<string, object> MsgOptions { get; private set; }
        public Dictionary<string, object> PdfOptions { get; private set; }
        public int CheckInDocID { get; private set; }
        public int ClassificationLevel { get; private set; }
        public Dictionary<string, object> GeoLocationOptions { get; private set; }
        public string MultiPageGroupID { get; private set; }
        public string OCRLanguage { get; private set; }

        public ImportTask(WARepository repo, ImportParameters parameters)
        {
            m_repo = repo;
            m_parameters = parameters;
            FileToken = Token.Parse(parameters.Handle);
            WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
            ExtensionType = FileImportType.GetDocumentType(FileToken, userSettings.ImportConversionList);
            MetadataChanges = parameters.Metadata;
            GenerateText = parameters.GenerateText;
            MsgOptions = parameters.MsgOptions;
            PdfOptions = parameters.PdfOptions;
            CheckInDocID = parameters.CheckInSourceID;
            ClassificationLevel = parameters.ClassificationLevel;
            MultiPageGroupID = UploadManager.GetMultiPageGroupIDFromToken(FileToken);
        }

        /// <summary>
        /// Starts the import on a worker thread; returns the job's token. A NewVersionEntryId above
        /// zero imports into a new version of that document (checked out for it), else a new
        /// document named DestName goes into the folder DestFolder on the volume VolumeID.
        /// </summary>
        public Token Start(WebAccessSession session)
        {
            Token token = Token.NewToken();
            DocumentImporter importer = new DocumentImporter();
            FolderInfo folder = null;
            string entryName = m_parameters.DestName;
            if (m_parameters.NewVersionEntryId > 0)
            {
                DocumentInfo document = Document.GetDocumentInfo(m_parameters.NewVersionEntryId, m_repo.Session);
                if (!document.IsUnderVersionControl)
                {
                    document.PutUnderVersionControl();
                }
                if (!document.IsCheckedOut)
                {
                    document.CheckOut();
                }
                importer.Document = document;
                entryName = document.Name;
            }
            else
            {
                folder = Folder.GetFolderInfo(m_parameters.DestFolder, m_repo.Session);
                if (string.IsNullOrWhiteSpace(entryName))
                {
                    entryName = StringTable.GetString("NEW_DOCUMENT");
                }
            }

            FileImportService service = new FileImportService(m_repo, importer, folder, entryName, token, this, m_repo.ASPSessionID);
            if (m_parameters.NewVersionEntryId > 0)
            {
                service.IsNewVersion = true;
                service.VersionComment = m_parameters.VersionComment;
                service.VersionLabels = m_parameters.VersionLabel;
            }
            if (m_parameters.VolumeID > 0)
            {
                service.VolumeName = Volume.GetInfo(m_parameters.VolumeID, m_repo.Session).Name;
            }

            // The job applies the user's metadata in the request's session (its field tokens read it).
            HttpContext request = HttpContext.Current;
            Thread thread = new Thread(() =>
            {
                HttpContext.Current = request;
                service.StartImport(session);
            });
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.IsBackground = true;
            thread.Name = token.ToString();
            thread.Start();
            return token;
        }
    }
}
