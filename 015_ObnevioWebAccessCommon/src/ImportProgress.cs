using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Progress of a file or briefcase import job, kept in web storage under "ImportProgress/" and
    /// the job's token, written by the job and read by the import service's status polls.
    /// </summary>
    [Serializable]
    public class ImportProgress
    {
        public Import_State importState = Import_State.UNKNOWN;
        public int PercentComplete;
        public int fileImportEntryId;
        public int importedEntryId;
        public string errMessage;
        public string alertMessage;
        public bool extractedText;
        public bool needPassword;
        public bool metadataError;
        public MsgAttachEntry[] msgAttachments;
        public int WarningCount;
        public bool HasWarningLog;
        /// <summary>Token of the PDF sub-job (PdfImporterManager), when the file is a PDF.</summary>
        public string PdfImportToken;
        /// <summary>Token of the job's warning log.</summary>
        public string LogToken;
        /// <summary>Template matches a briefcase import waits on.</summary>
        public BriefcaseTemplateConfigureInfoList TemplateMatchList;
    }
}
