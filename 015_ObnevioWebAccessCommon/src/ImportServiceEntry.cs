using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using Obnevio.Workflow.BusinessProcess;
using System.ServiceModel;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The struct have the progress of the last file import.
    /// </summary> 
    public struct ImportProgress
    {
        /// <summary>
        /// Snapshot of the last file import, built from the matching import entry.
        /// </summary>
        public Import_State importState;
        public int completion;
        public int fileImportEntryId;
        public string errMessage;
        public string alertMessage;
        public int importedEntryId;
        /// <summary>
        /// Whether text was extracted from the imported document.
        /// </summary>
        public bool extractedText;
        /// <summary>
        /// Set when the file needs a password before the import can go on.
        /// </summary>
        public bool needPassword;
        public bool metadataError;
        /// <summary>
        /// Attachments of a message file, one entry per attachment.
        /// </summary>
        public MsgAttachEntry[] msgAttachments;
        public int WarningCount;
        public bool HasWarningLog;
    }
    /// <summary>
    /// Represents a file import operation.
    /// </summary>
    internal interface IImportServiceEntry
    {
        /// <summary>
        /// Gets the current state of the import operation (e.g. in progress, complete, failed, or canceled).
        /// </summary>
        Import_State CurrentImportState { get;}

        /// <summary>
        /// Gets the entry ID of the document being imported (from the last file imported). If the import import completes, this will be the entry ID of the imported document.
        ///</summary>
        int importedEntryId { get;}

        /// <summary>
        /// Gets the percentage complete in the import operation.
        ///</summary>
        int PercentComplete { get;}

        /// <summary>
        /// Gets a value indicating whether the text was extracted from the imported document.
        /// </summary>
        bool ExtractedText { get;}

        /// <summary>
        /// Gets the COM connection to the repository. 
        /// </summary>
        object InternalObject { get;}

        /// <summary>
        /// gets the token for the import service process (which is a guid string).
        /// </summary>
        string Token { get;}

        /// <summary>
        /// gets the business process for this entry
        /// </summary>
        int ProcessID { get; }

        /// <summary>
        /// Template matches found for a briefcase import.
        /// </summary>
        BriefcaseTemplateConfigureInfoList TemplateMatchList { get; }
        string ErrorMessage { get; }
        string AlertMessage { get; }
        bool NeedPassword { get; }
        bool MetadataError { get; }
        MsgAttachEntry[] MsgAttachmentTokens { get; }
        
        /// <summary>
        /// Warnings raised during the import, and whether a warning log is available.
        /// </summary>
        bool HasWarningLog { get; }
        int WarningCount { get; }

        /// <summary>
        /// Begins the import with a caller-supplied object; its type is up to the implementation.
        /// </summary>
        void startImport(object data);
        void cancelImport();
        /// <summary>
        /// Marks the import as failed and records the given message.
        /// </summary>
        void failImport(string message);
    }

}
