namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The kinds of export job that ExportServiceManager starts. Pages pass the numeric value in
    /// the "t" parameter (the dialogs of the desktop client pass "briefcase" for 0), so the values
    /// keep the order of the older enumeration: 3 is the download of the electronic file.
    /// </summary>
    public enum ExportType
    {
        /// <summary>A briefcase of the entries.</summary>
        Briefcase = 0,
        /// <summary>The electronic file of one document, as it is stored.</summary>
        Download = 3,
        /// <summary>One document as a PDF, made from its pages or its electronic file.</summary>
        Pdf = 4,
        /// <summary>The documents attached to an e-mail message file.</summary>
        Outlook = 5,
        /// <summary>The electronic files of the documents in one zip file.</summary>
        ElectronicZip = 6,
        /// <summary>The page images of the documents in one zip file.</summary>
        ImageZip = 7,
        /// <summary>The page text of the documents in one zip file.</summary>
        TextZip = 8,
        /// <summary>The contents of folders (or a search result) in one zip file.</summary>
        FolderContents = 9,
        /// <summary>The file plan of record series.</summary>
        RmManageFilePlan = 10,
        /// <summary>The report on the digital signatures of documents.</summary>
        DigitalSignatursValidationReport = 11,
        /// <summary>A PDF preferring the document's PDF electronic file.</summary>
        PdfData = 12,
        /// <summary>A PDF preferring the document's Word electronic file.</summary>
        WordData = 13,
        /// <summary>The electronic file of a document or of one of its versions.</summary>
        VersionExport = 14,
    }
}
