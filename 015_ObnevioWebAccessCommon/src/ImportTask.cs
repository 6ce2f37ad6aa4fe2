/*
 * Captures one import request and hands it to the import service. The constructor copies the
 * caller's ImportParameters into private fields. It then uses the current web session to resolve
 * the uploaded file's path from its token, and to work out the document type from the user's
 * conversion list. Start submits the task either as a new entry or as a new version of an existing
 * entry, depending on the new version entry ID. The getters expose the stored values to the import
 * service.
 */
using System;
using System.Collections.Generic;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using System.Web;

namespace Obnevio.WebAccess.Common
{

    public class ImportTask
    {
        /// <summary>
        /// Exposes the session holder created for this task, which GetImplicitParameters also uses
        /// to reach the web session.
        /// </summary>
        public SessionCountObj SessionCountObject
        {
            get
            {
                return this.m_sessionCountObj;
            }
        }


        /// <summary>
        /// Destination name of the entry
        /// </summary>
        public String EntryName
        {
            get
            {
                return this.m_name;
            }
        }

        public int VolumeId
        {
            get
            {
                return this.m_volumeID;
            }
        }

        public String Repository
        {
            get
            {
                return this.m_repository;
            }
        }

        public String ParentPath
        {
            get
            {
                return this.m_folder;
            }
        }

        

        /// <summary>
        /// This is the upload handle from ImportParameters.Handle, used to find the uploaded file
        /// through UploadManager.
        /// </summary>
        public String FileToken
        {
            get
            {
                return this.m_fileToken;
            }
        }

        public String ExtensionType
        {
            get
            {
                return this.m_extensionType;
            }
        }

        /// <summary>
        /// The path is resolved from the file token when the task is built, not when this property
        /// is read.
        /// </summary>
        public String UploadedFilePath
        {
            get
            {
                return this.m_filePath;
            }
        }

        public MetadataChanges MetadataChanges
        {
            get
            {
                return this.m_mc;
            }
        }

        public bool AutoRename
        {
            get
            {
                return this.m_autoRename;
            }
        }

        public bool GenerateText
        {
            get
            {
                return this.m_generateText;
            }
        }

        public Dictionary<string, object> MsgOptions
        {
            get
            {
                return this.m_msgOptions;
            }
        }

        public Dictionary<string, object> PdfOptions
        {
            get
            {
                return this.m_pdfOptions;
            }
        }

        /// <summary>
        /// The value comes from ImportParameters.CheckInSourceID.
        /// </summary>
        public int CheckInDocID
        {
            get
            {
                return this.m_checkinSrcID;
            }
        }

         /// <summary>
        /// The new version classification level
        /// </summary>
        public int ClassificationLevel
        {
            get
            {
                return this.m_classificationLevel;
            }
        }      
        /// <summary>
        /// The new Document Version Entry ID
        /// </summary>
        public int NewVersionEntryID
        {
            get
            {
                return this.m_newVersionEntryId;
            }
        }
        /// <summary>
        /// The New Version comment
        /// </summary>
        public string VersionComment
        {
            get
            {
                return this.m_versionComment;
            }
        }

        /// <summary>
        /// The new version labels
        /// </summary>
        public string[] VersionLabels
        {
            // The array is returned as stored, so callers share it with the task.
            get
            {
                return this.m_versionLabels;
            }
        }

        /* Internal fields */
        private string m_repository;
        private string m_fileToken;
        private string m_name;
        private string m_folder;
        private int m_volumeID;
        private bool m_autoRename;
        private MetadataChanges m_mc;
        private bool m_generateText;
        private bool m_generatePages;
        private int m_checkinSrcID;
        //Msg specific stuff
        private Dictionary<string, object> m_msgOptions;
        //Pdf specific stuff
        private Dictionary<string, object> m_pdfOptions;

        //New Version stuff
        private int m_newVersionEntryId;
        private string m_versionComment;
        private string[] m_versionLabels;
        private int m_classificationLevel;

        string m_extensionType;

        string m_filePath;
        /// <summary>
        /// This initializer runs before the constructor body and reads HttpContext.Current, so a
        /// task can only be built on a thread where HttpContext.Current is set, such as one serving
        /// a web request.
        /// </summary>
        private SessionCountObj m_sessionCountObj = new SessionCountObj(HttpContext.Current.Session);
        public ImportTask(ImportParameters parameters)
        {
            // The explicit parameters must be stored first, because GetImplicitParameters reads
            // the repository name and file token they set.
            this.SetExplicitParameters(parameters);
            this.GetImplicitParameters();
        }

        private void SetExplicitParameters(ImportParameters parameters)
        {
            this.m_repository = parameters.RepositoryName;
            this.m_fileToken = parameters.Handle;
            this.m_name = parameters.DestName;
            this.m_folder = parameters.DestFolder;
            this.m_volumeID = parameters.VolumeID;
            this.m_autoRename = parameters.AutoRename;
            this.m_generatePages = parameters.GeneratePages;
            this.m_generateText = parameters.GenerateText;
            this.m_checkinSrcID = parameters.CheckInSourceID;
            this.m_mc = parameters.Metadata;
            // The option dictionaries are stored by reference, so later changes the caller makes
            // to them are seen by the task.
            this.m_msgOptions = parameters.MsgOptions;
            this.m_pdfOptions = parameters.PdfOptions;

            //new version
            this.m_newVersionEntryId = parameters.NewVersionEntryId;
            this.m_versionComment = parameters.VersionComment;
            this.m_versionLabels = parameters.VersionLabel;
            this.m_classificationLevel = parameters.ClassificationLevel;
        }

        /// <summary>
        /// Needs the session held by m_sessionCountObj. Its connection manager finds the repository
        /// by name and loads that user's settings. The settings' ImportConversionList entry,
        /// together with the file path, decides the extension type.
        /// </summary>
        private void GetImplicitParameters()
        {
            // Setup WebAccessSession
            WebAccessSession webAccessSession = WebAccessSession.GetSessionObject
                                          (m_sessionCountObj.GetSession());
            LFDatabase repository =
                webAccessSession.ConnectionManager.GetRepositoryByName(this.m_repository);


            // Set the standard required fields
            this.m_filePath = UploadManager.Instance.getFilePath(this.m_fileToken);
            UserSettings.UserSettings userSettings = webAccessSession.ConnectionManager.GetUserSettings(repository);
            String fileextenstionConversionList = userSettings["[OPTIONS]ImportConversionList"];
            this.m_extensionType = FileImportType.getDocumentType(this.m_filePath, fileextenstionConversionList);
        }


        #region public interface

        /// <summary>
        /// Returns whatever string the import service manager gives back for the submitted task.
        /// </summary>
        public string Start()
        {
            
            // Any NewVersionEntryId of zero or less means a plain entry import. For example, 0
            // (the default for an unset int property) picks StartImportEntry, while 42 picks
            // StartImportVersion.
            if (m_newVersionEntryId <= 0)
                return this.StartImportDefault();
            else
                return this.StartImportVersion();
        }

        private string StartImportVersion()
        {
            // The task passes itself so the service can read all the getters above.
            return ImportServiceManager.Instance.StartImportVersion(this);
        }

        private string StartImportDefault()
        {
            return ImportServiceManager.Instance.StartImportEntry(this);
        }



        #endregion
    }

}
