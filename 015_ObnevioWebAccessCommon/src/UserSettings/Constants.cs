
/*
 * Enumerations for user settings: kinds of user-defined column data, kinds of list columns, the
 * names of the stored settings, and the toolbar settings keys. Only the first of these gives its
 * members no explicit values; the other three number theirs by hand.
 */
namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// User-Defined Column Types
    /// </summary>
    public enum UserColType
    {
        TypeString = 0,
        TypeDate = 1,
        TypeDateTime = 2
    }

    /// <summary>
    /// Column Types
    /// </summary>
    public enum ColType
    {
        System = 0,
        UserDefined = 1,
        RecycleBin = 2,
        COLUMN_TYPE_ENTRYTYPE_INV = 3
    }

    /// <summary>
	/// Settings Names
	/// </summary>

    public enum ValidSettingsKeys
    {
        /// <summary>
        /// Only this member has an assigned value. Each later member is one more than the one
        /// before it, so ExportTextPagePrefix is 8 and ImportVolume is 32. Inserting or reordering
        /// members changes the number of every key that follows.
        /// </summary>
        ImmediateSearchType = 0,
        ExportImageIncludeAnnotations,
        ExportImageIncludeRedacts,
        ExportTextLineBreaks,
        ExportTextPageBreaks,
        ExportTextRedactText,
        ExportTextRedactChar,
        ExportTextSingleFile,
        ExportTextPagePrefix,
        ExportTextPageNumberLength,
        ExportBriefcaseAnnotations,
        ExportBriefcaseElectDocs,
        ExportBriefcaseImages,
        ExportBriefcaseText,
        ExportBriefcaseSubfolders,
        ExportBriefcaseRedactImages,
        ExportBriefcaseShortcuts,
        ExportBriefcaseFolderStructure,
        ExportBriefcaseRMData,
        ExportBriefcaseSignatures,
        ExportBriefcaseVersionHist,
        ExportPDFRedactionStyle,
        ExportPDFIncludeText,
        ExportPDFIncludeImages,
        ExportPDFIncludeAnnotations,
        DefaultEmailMessage,
        DefaultEmailFooter,
        OpenEdocAsDoc,
        OpenPDFAsDoc,
        ForceEDocOpenAsExport,
        OpenPagelessWithMetadataDlg,
        ImportTemplateName,
        ImportVolume,
        ImportConversionList,
        TextSearchHitColor,
        ImageSearchHitColor,
        TextSearchHitColorText,
        ImageSearchHitColorText,
        AutonameDefDocName,
        AutonameImports,
        AutonameBlanks,
        MImportShowTemplate,

        /// <summary>
        /// This is not a setting. As the last member it equals the number of keys above it, which
        /// is 42. It stays correct only while it remains last.
        /// </summary>
        count
    };

    /// <summary>
    /// Toolbar Settings Keys
    /// </summary>
    public enum ToolbarSettingsKeys
    {
        Toolbar_Browse = 0,
        Toolbar_Document = 1,
        Toolbar_Custom = 2
    };
}
