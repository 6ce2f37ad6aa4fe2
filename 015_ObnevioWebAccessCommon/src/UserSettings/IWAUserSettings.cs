/*
 * Declares a settings contract with no behavior of its own. It offers a string-keyed indexer, a
 * long run of typed properties (bool, int, int?, string, XmlDocument, collections and enums) and
 * methods that read and write named attributes as plain strings or as XML. The attribute methods
 * come in user, everyone and group variants, and the group ones identify the group by a sid
 * string. Two enums sit beside the interface: ObjectOwnerType numbers three owner kinds from 1,
 * and LockdownProp names lockable areas that the interface uses both as a set element and as a
 * lookup key. What is stored or persisted is up to the implementing class.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.Xml;

using Obnevio.WebAccess.Common.Export;


namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// Values start explicitly at 1, so the zero held by default(ObjectOwnerType) or an unassigned
    /// field matches none of the named members. Casting an int to this enum also succeeds for
    /// numbers outside 1 to 3, and such values likewise match no member.
    /// </summary>
    public enum ObjectOwnerType : int
    {
        CURRENT_USER = 1,
        EVERYONE = 2,
        /// <summary>
        /// Because every value is given explicitly, reordering or inserting members does not change
        /// the numbers of the existing ones.
        /// </summary>
        GROUP = 3,
    }

    /// <summary>
    /// Consumers depend only on these members, so any member added here must also be implemented by
    /// every class that implements the interface.
    /// </summary>
    public interface IWAUserSettings
    {
        /// <summary>
        /// The indexer reads and writes string values by string key. It is declared separately from
        /// GetUserAttribute and SetUserAttribute, and nothing here ties them to each other.
        /// </summary>
        string this[string s] { get; set; }
        bool AllowEmptyTemplateSearch { get; set; }
        bool AllowListingFilter { get; set; }
        bool AllowViewToggleWhenTextNoImages { get; set; }
        /// <summary>
        /// A member declared with only a getter cannot be assigned through this interface, even if
        /// the implementing class exposes a setter. Code holding an IWAUserSettings reference would
        /// have to cast to the concrete type to write it.
        /// </summary>
        bool AnnotationTokenParsed { get; }
        bool ApplyOptionalWatermark { get; set; }
        bool AutoExtractTextFromOffice { get; set; }
        string AutonameCounter { get; set; }
        bool AutoRefresh { get; set; }
        bool AutoSignDocuments { get; }
        bool BriefcaseImportCreateNewFolders { get; set; }
        bool BufferRecentDocuments { get; }
        bool BufferRecentFolders { get; }
        bool CacheFieldValues { get; }
        string Calendar { get; set; }
        bool CheckEmailAttachmentSize { get; set; }
        bool ColumnsDifferentForEachFolder { get; set; }
        bool CombineAttachmentsIntoZip { get; set; }
        int ConcurrentUploadLimit { get; }
        /// <summary>
        /// Most Confirm members are read-only here; in this run only ConfirmInsertBeforePage and
        /// ConfirmScanMode also declare a setter.
        /// </summary>
        bool ConfirmAnnDelete { get; }
        bool ConfirmAskToCreateFolderOnImport { get; }
        bool ConfirmBadAttachChecksum { get; }
        bool ConfirmBadEdocExportChecksum { get; }
        bool ConfirmBadEmailChecksum { get; }
        bool ConfirmBadFolderExportChecksum { get; }
        bool ConfirmBadImageDisplayChecksum { get; }
        bool ConfirmBadImageExportChecksum { get; }
        bool ConfirmClearDialog { get; }
        bool ConfirmDeleteAccount { get; }
        bool ConfirmDeleteAttribute { get; }
        bool ConfirmDeleteCertificate { get; }
        bool ConfirmDeleteClassificationLevel { get; }
        bool ConfirmDeleteEdoc { get; }
        bool ConfirmDeleteEmptyDoc { get; }
        bool ConfirmDeleteField { get; }
        bool ConfirmDeleteGeoTag { get; }
        bool ConfirmDeleteLink { get; }
        bool ConfirmDeleteProfile { get; }
        bool ConfirmDeleteRecordProperties { get; }
        bool ConfirmDeleteRedactionReason { get; }
        bool ConfirmDeleteSavedSearch { get; }
        bool ConfirmDeleteSignature { get; }
        bool ConfirmDeleteTag { get; }
        bool ConfirmDiscardFieldInfo { get; }
        bool ConfirmDiscardListInfo { get; }
        bool ConfirmDiscardSecurityInfo { get; }
        bool ConfirmDisconnectSession { get; }
        bool ConfirmEndTask { get; }
        bool ConfirmExitLF { get; }
        bool ConfirmExportFolderContents { get; }
        bool ConfirmInsertBeforePage { get; set; }
        bool ConfirmMoveCopy { get; }
        bool ConfirmMultiImageExportPage { get; }
        bool ConfirmNoLocationsForRange { get; }
        bool ConfirmPageDelete { get; }
        bool ConfirmPageGeneration { get; }
        bool ConfirmRecycleEntries { get; }
        bool ConfirmRelationshipDelete { get; }
        bool ConfirmReleaseLock { get; }
        bool ConfirmRevokeShare { get; }
        bool ConfirmRevokeShareQuickAccess { get; }
        bool ConfirmSaveAdminInfo { get; }
        bool ConfirmSaveAuditInfo { get; }
        bool ConfirmSaveDoc { get; }
        bool ConfirmSaveGeneralInfo { get; }
        bool ConfirmSaveIntegrationInfo { get; }
        bool ConfirmSaveMetadataInfo { get; }
        bool ConfirmSaveUserInfo { get; }
        bool ConfirmScanMode { get; set; }
        bool ConfirmSecureTag { get; }
        bool ConfirmSignOutMultipleRepositories { get; }
        bool ConfirmUndoCheckout { get; }
        bool ConfirmVersionDelete { get; }
        bool ConfirmVersionDeleteThis { get; }
        bool ConfirmWarnVersionNoSave { get; }
        bool ConfirmWidthChangeInfo { get; }
        int ContextHitsPaneHeight { get; }
        bool ConvertPdfAnnotationsOnImport { get; set; }
        bool CopyAccessRightsAlongWithEntry { get; set; }
        /// <summary>
        /// A getter-only XmlDocument property still hands out a mutable reference type, so callers
        /// can change the returned document's nodes. Whether such edits reach stored settings
        /// depends on the implementation, not on this declaration.
        /// </summary>
        XmlDocument CustomQuickSearchXml { get; }
        XmlDocument CustomTabs { get; set; }
        AnnotationRestriction DefaultAnnotationState { get; set; }
        string DefaultBlankDocName { get; set; }
        string DefaultDistanceUnits { get; set; }
        string DefaultDocFromPagesName { get; set; }
        string DefaultEmailFooter { get; }
        string DefaultEmailMessage { get; }
        string DefaultEmailName { get; set; }
        string DefaultImportName { get; set; }
        string DefaultImportProfile { get; set; }
        string DefaultImportTemplate { get; set; }
        int DefaultImportVolume { get; set; }
        string DefaultScanMode { get; set; }
        XmlDocument DefaultTabs { get; }
        bool DefaultToCopy { get; set; }
        bool DeleteCounterSignedSignature { get; }
        string DocuSignEmail { get; set; }
        string DocuSignEmailHash { get; set; }
        string DocuSignUserName { get; set; }
        string DocViewerCustomTabs { get; set; }
        int DocViewerDefaultZoom { get; }
        bool DocViewerExpandMetadataPane { get; set; }
        int DocViewerKeepZoomWhenScrolling { get; }
        string DocViewerMetadataSelected { get; }
        int DocViewerPageDisplayColumnCount { get; set; }
        bool DocViewerShowAnnotationsView { get; set; }
        bool DocViewerShowBusinessProcessView { get; set; }
        bool DocViewerShowFieldsView { get; set; }
        bool DocViewerShowHitPreviews { get; set; }
        bool DocViewerShowImagePane { get; set; }
        bool DocViewerShowLinksView { get; set; }
        bool DocViewerShowMetadataPane { get; set; }
        bool DocViewerShowMetadataPaneTabletView { get; set; }
        bool DocViewerShowPropertiesView { get; set; }
        bool DocViewerShowRecordPropertiesView { get; set; }
        bool DocViewerShowSignaturesView { get; set; }
        bool DocViewerShowSocialBPMView { get; set; }
        bool DocViewerShowTagsView { get; set; }
        bool DocViewerShowTextPane { get; set; }
        bool DocViewerShowTranscriptPane { get; set; }
        bool DocViewerShowThumbnailPane { get; set; }
        bool DocViewerShowVersionHistory { get; set; }
        bool DocViewerShowVersionsView { get; set; }
        int DocViewerThumbnailColumnCount { get; set; }
        int DragDropConcurrentUploadLimit { get; }
        bool DragZoom { get; }
        /// <summary>
        /// The property type is an enum nested inside the WAUserSettings class, so this interface
        /// cannot compile without that class.
        /// </summary>
        WAUserSettings.EdocViewEnum EdocViewBehavior { get; set; }
        bool EmailAttachFiles { get; set; }
        string EmailAttachLinkMode { get; set; }
        /// <summary>
        /// The property and its type share the name EmailFileFormat. C# allows this and decides
        /// from context whether the name means the type or the member; the same rule lets
        /// TrusteeType further down work.
        /// </summary>
        EmailFileFormat EmailFileFormat { get; set; }
        bool EmailUsingOutlook { get; set; }
        bool EnableFolderThumbnails { get; }
        bool EncryptLocalStorage { get; }
        bool EnforceNSASuiteB { get; set; }
        /// <summary>
        /// The property has no setter, but HashSet is mutable, so callers can still add or remove
        /// LockdownProp values in the returned set. A set also holds each value at most once, so
        /// adding a value already present leaves the set unchanged and Add returns false.
        /// </summary>
        HashSet<LockdownProp> EveryoneLockedProps { get; }
        bool Expired { get; }
        bool ExportAllPagesOfTextAsSingleFile { get; }
        bool ExportBriefcaseAnnotations { get; set; }
        bool ExportBriefcaseEdocs { get; set; }
        bool ExportBriefcaseImageAndText { get; set; }
        bool ExportBriefcaseImages { get; }
        bool ExportBriefcaseIncludeSubfolders { get; set; }
        bool ExportBriefcasePreserveFolderStructure { get; set; }
        bool ExportBriefcaseRedactImages { get; set; }
        bool ExportBriefcaseRMData { get; set; }
        bool ExportBriefcaseShortcuts { get; set; }
        bool ExportBriefcaseSignatures { get; set; }
        bool ExportBriefcaseText { get; }
        bool ExportBriefcaseVersionHist { get; set; }
        bool ExportBriefcaseWorkingCopy { get; set; }
        bool ExportEmailAttachLinked { get; set; }
        bool ExportImageConvertPdfAnnotations { get; set; }
        WA_Document_Format ExportImageFormat { get; set; }
        bool ExportImageIncludeAnnotations { get; set; }
        bool ExportImageMultipageTiff { get; set; }
        int ExportImagePageNumberLength { get; }
        string ExportImagePagePrefix { get; }
        bool ExportImagePdfA { get; set; }
        bool ExportImagePdfLossless { get; }
        bool ExportIncludeRedacts { get; set; }
        bool ExportTextSeparateWithPageBreaks { get; }
        bool ExtractEdocTextOnImport { get; set; }
        bool FolderBrowserCompactView { get; set; }
        string FolderBrowserCustomTabs { get; set; }
        string FolderBrowserMetadataSelected { get; }
        bool FolderBrowserShowBPButton { get; set; }
        bool FolderBrowserShowBusinessProcessView { get; set; }
        bool FolderBrowserShowFieldsView { get; set; }
        bool FolderBrowserShowFolderPane { get; set; }
        bool FolderBrowserShowImagePreview { get; }
        bool FolderBrowserShowMetadataPane { get; set; }
        bool FolderBrowserShowMetadataPaneTabletView { get; set; }
        bool FolderBrowserShowPreviewView { get; set; }
        bool FolderBrowserShowPropertiesView { get; set; }
        bool FolderBrowserShowRecordPropertiesView { get; set; }
        bool FolderBrowserShowSocialBPMView { get; set; }
        string FolderListStyle { get; }
        bool FolderNotifications { get; set; }
        int FolderTreePaneWidth { get; set; }
        bool FolderTreeRootCollapsed { get; set; }
        bool ForceEdocOpenAsExport { get; }
        bool ForceUncheckSearchSubfolders { get; set; }
        bool FullscreenImportDialog { get; set; }
        int FuzzySearchAltErrorValue { get; set; }
        int FuzzySearchErrorValue { get; set; }
        bool FuzzySearchOn { get; }
        bool GeneratePagesOnPdfImport { get; set; }
        GeneratePageTypeEnum GeneratePageType { get; set; }
        /// <summary>
        /// Despite the Get prefix this is a property, so it is read without parentheses, as
        /// settings.GetEveryoneTrustee.
        /// </summary>
        ITrusteeInfo GetEveryoneTrustee { get; }
        bool GroupListingsByEntryType { get; }
        string ImageSearchHitColor { get; set; }
        int ImportConflictDialog_NonVersioned1 { get; set; }
        int ImportConflictDialog_NonVersioned2 { get; set; }
        int ImportConflictDialog_Versioned { get; set; }
        string ImportConversionList { get; set; }
        int ImportJpegCompressionQuality { get; set; }
        int ImportNameConflictOption { get; }
        int ImportNameConflictVersionControlOption { get; }
        int ImportPreviewPaneWidth { get; set; }
        bool ImportRecompressToJpeg { get; }
        bool IsObnevioAccount { get; }
        int JpegPdfCompressionQuality { get; set; }
        bool KeepPdfFileAfterImport { get; set; }
        string Language { get; set; }
        string LastDSTemplateSelected { get; set; }
        Client_Fuzzy_Type LastFuzzySearchType { get; set; }
        string LastRecycleBinSearchBlocks { get; set; }
        string LastSearchBlocks { get; set; }
        int LeftPanelWidth { get; }
        int LengthOfContextHitLine { get; set; }
        bool LimitResultsForTextSearch { get; set; }
        bool LinkNewAnnotations { get; }
        bool ListenForNotifications { get; set; }
        string Locale { get; set; }
        string LocalStoragePassword { get; }
        int LocalStorageTimeoutInHours { get; }
        bool LockedDownAnnotationsToolbar { get; }
        bool LockedDownBrowseToolbar { get; }
        bool LockedDownDocViewerToolbar { get; }
        bool LockedDownRecordToolbar { get; }
        bool LockedDownPageGenerationQuality { get; }
        int MaxDropDownLength { get; }
        int MaxDynamicFieldResults { get; }
        int MaxDynamicList { get; }
        int MaxResultsForFullTextSearch { get; set; }
        string MessageImportAttachmentLinkType { get; set; }
        string MessageImportDistributionListLinkType { get; set; }
        int MessageImportOptionFlags { get; }
        string MessageImportTemplate { get; set; }
        bool MessageImportUseParentFolderTemplate { get; set; }
        int MetadataPaneWidth { get; set; }
        int MetadataPaneWidthDocViewer { get; set; }
        bool MetadataShowTokenPicker { get; set; }
        int MobileDocViewerPageDisplayColumnCount { get; set; }
        int NotificationTimeLimit { get; set; }
        bool OcrDecolumnize { get; set; }
        bool OcrDeskew { get; set; }
        bool OcrDespeckle { get; set; }
        bool OcrHorizLineRemoval { get; set; }
        string OcrLanguageName { get; set; }
        string OcrLanguageTag { get; set; }
        int OcrLineRemovalCharProtection { get; set; }
        int OcrMixedFileChoice { get; set; }
        int OcrOptimization { get; set; }
        bool OcrPerformImageEnhancement { get; set; }
        bool OcrRotateImage { get; set; }
        int OcrRotationType { get; set; }
        int OcrSpeckleSize { get; set; }
        bool OcrVertLineRemoval { get; set; }
        bool OpenDocImmediatelyAfterStartingVersionTracking { get; }
        bool OpenEdocReadOnly { get; }
        bool OpenEdocsUsingWebDAV { get; }
        int OpenEntriesSimultaneousMax { get; }
        bool OpenIfOneSearchResult { get; set; }
        bool OpenInPdfViewer { get; set; }
        bool OpenPagelessWithMetadataDialog { get; }
        bool OpenPdfReadOnly { get; }
        bool OpenPdfUsingWebDAV { get; }
        bool OverrideBrowserControlF { get; set; }
        bool PageScrolling { get; }
        /// <summary>
        /// The nullable int lets this setting be absent as null rather than as a sentinel number.
        /// Callers must check HasValue, or supply a fallback such as PdfImportResolution ??
        /// someDefault, before using it as an int.
        /// </summary>
        int? PdfImportResolution { get; }
        bool PdfSuperCompression { get; set; }
        string PdfTextExtractMethod { get; }
        string PdfViewerDefaultZoom { get; }
        bool PersistAnnotationTools { get; }
        int PreviewHeight { get; }
        bool PromptDownloadOfficePlugin { get; }
        bool PromptUserAboutWebtoolsAgent { get; set; }
        string QuickSearchEveryoneKeywordFlags { get; set; }
        string QuickSearchKeywordFlags { get; set; }
        bool QuickSearchWithinFolders { get; }
        int RecentDocumentLimit { get; set; }
        int RecentFolderLimit { get; set; }
        int StandardColorDocument { get; set; }
        int HighQualityColorDocument { get; set; }
        /// <summary>
        /// Member names are case-sensitive, so this lower-case name, like showLocalizedNameOnly
        /// below, must be spelled exactly so by callers and by implementing classes.
        /// </summary>
        bool reducePaddingMetadataPane { get; set; }
        bool RememberSearchBlocks { get; set; }
        string ReplaceRedactedTextWith { get; }
        GenerateReportListingType ReportListingType { get; set; }
        bool RetainEdocFileExtensions { get; set; }
        bool SavedPaneSettings { get; set; }
        bool SavedPaneSettingsDocViewer { get; set; }
        bool Search_AccentSensitive { get; }
        bool SearchCheckVolumeRights { get; set; }
        string SearchCollationRule { get; set; }
        string SearchDefaultKeywordRequirement { get; set; }
        bool SearchDisplayResolveShortcuts { get; set; }
        bool SearchDisplayReturnLatestInLinkGroup { get; set; }
        bool SearchIncludeRootWordVariants { get; set; }
        bool SearchOnlyLogicalVolumes { get; set; }
        bool SearchPartialMatches { get; set; }
        bool SearchUseDefaultCollation { get; set; }
        ITrusteeInfo SecurableTrustee { get; }
        string SelectedEveryoneQuickSearches { get; set; }
        string SelectedQuickSearches { get; set; }
        bool ShowContextHits { get; set; }
        bool ShowImportPreview { get; set; }
        bool ShowListingFilter { get; set; }
        bool showLocalizedNameOnly { get; set; }
        bool ShowMetadataDialogOnImport { get; set; }
        bool ShowMetadataForFocusedEntry { get; }
        bool ShowMetadataForFolderPane { get; }
        bool ShowMetadataForMultiSelect { get; }
        bool ShowMetadataForSingleSelect { get; }
        bool ShowOnlyLatestDocInLinkGroup { get; }
        bool ShowRankedSearchResults { get; set; }
        bool SignBriefcaseOnExport { get; set; }
        bool SignOnImport { get; set; }
        bool SignOutOfAllRepositories { get; set; }
        bool StreamMedia { get; set; }
        XmlDocument TabOrder { get; set; }
        int TextPaneWidthDocViewer { get; set; }
        string TimeZone { get; set; }
        XmlDocument ToolsetAnnotations { get; set; }
        XmlDocument ToolsetDocumentViewer { get; set; }
        XmlDocument ToolsetFolderBrowser { get; set; }
        XmlDocument ToolsetRecordManagement { get; set; }
        XmlDocument ToolsetXml { get; set; }
        bool TreeAutoExpand { get; set; }
        TrusteeType TrusteeType { get; }
        Client_Fuzzy_Type TypeOfFuzzySearch { get; set; }
        bool UseDocIconsForEdocs { get; }
        bool UseIFilterPdfTextExtract { get; }
        bool UseNativePdfTextExtract { get; }
        string UserEmailAddress { get; set; }
        /// <summary>
        /// Values are typed as object, so a caller must cast each one to its real type. An explicit
        /// cast to the wrong type throws InvalidCastException at run time rather than failing to
        /// compile.
        /// </summary>
        Dictionary<string, object> UserSettingsOffset { get; }
        bool WaitToUpdate { get; set; }
        int WarnIfEmailAttachmentSizeIsAbove { get; set; }
        bool WarnVersionDeleteNoSave { get; }
        bool WarnVersionRevertNoSave { get; }
        bool WarnVersionStartTracking { get; }
        bool ZoomKeepPointFocused { get; }
        ICollection<string> BlackListGenerator(string repoName);
        void ClearPrefixCache(string prefix);
        string GetEveryoneAttribute(string name);
        IEnumerable<KeyValuePair<string, string>> GetEveryoneAttributes(string effPrefix);
        string GetEveryoneAttributeValue(string attrName);
        string GetGroupAttribute(string name, string sid);
        string GetJsonRepresentation();
        /// <summary>
        /// Unlike the excludeEveryone parameters below, bCheckEveryone has no default value, so
        /// every caller must pass it explicitly.
        /// </summary>
        ICollection<string> GetKeysByPrefix(string prefix, bool bCheckEveryone);
        /// <summary>
        /// Takes one of the LockdownProp values declared at the end of this file together with a
        /// name, and returns the result as an XmlDocument.
        /// </summary>
        XmlDocument GetLockedXmlAttribute(LockdownProp prop, string name);
        string GetMessageImportField(string fieldName);
        bool GetShowDialog(string attrName);
        /// <summary>
        /// A default value on an interface parameter is compiled into each call made through the
        /// interface. So settings.GetUserAttribute("x") passes excludeEveryone as false whatever
        /// default the implementing method declares, and changing the default here changes every
        /// such call site once it is recompiled.
        /// </summary>
        string GetUserAttribute(string name, bool excludeEveryone = false);
        /// <summary>
        /// These overloads are told apart by the type of the second argument. GetXmlAttribute("a")
        /// and GetXmlAttribute("a", true) both bind to this one, while GetXmlAttribute("a", "b")
        /// binds to the category-and-name version below, where the first string is the category.
        /// </summary>
        XmlDocument GetXmlAttribute(string name, bool excludeEveryone = false);
        XmlDocument GetXmlAttribute(string category, string name);
        XmlDocument GetXmlAttributeEveryone(string name);
        XmlDocument GetXmlAttributeGroup(string name, string sid);
        void RemoveAttribute(string name);
        /// <summary>
        /// Every group-level method in this interface takes the sid as its last parameter. Since
        /// name, value and sid are all strings, swapping them still compiles, so argument order
        /// must be checked by eye or made explicit with named arguments.
        /// </summary>
        void SetGroupAttribute(string name, string value, string sid);
        void SetGroupXmlAttribute(string name, string xmlstring, string sid);
        void SetGroupXmlAttribute(string category, string name, string xmlstring, string sid);
        void SetUserAttribute(string name, string value);
        /// <summary>
        /// The setters take XML as a string while the matching getters return a parsed XmlDocument.
        /// A caller that edits a returned document passes it back as text, for example through its
        /// OuterXml property.
        /// </summary>
        void SetXmlAttribute(string name, string xmlstring);
        /// <summary>
        /// With three string arguments, SetXmlAttribute("a", "b", "c") binds here with "a" as the
        /// category. Two arguments bind to the overload above, with the first one as the name.
        /// </summary>
        void SetXmlAttribute(string category, string name, string xmlstring);
        void Update();
    }

    /// <summary>
    /// No values are given, so the members are numbered from 0 in order: SearchSettings is 0 and
    /// Annotations is 8. Inserting or reordering a member shifts the number of every member after
    /// it, which matters wherever these values are compared or kept as numbers.
    /// </summary>
    public enum LockdownProp
    {
        SearchSettings,
        AnnotationStyle,
        AdvancedImport,
        QuickSearch,
        CustomToolbar,
        BrowseToolbar,
        RecordToolbar,
        DocViewerToolbar,
        Annotations,
    }
}
