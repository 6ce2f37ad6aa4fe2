using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Xml;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Export;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// The web app settings of the session's user in one repository. They are trustee
    /// attributes named "[SECTION]Name": the user's own value wins, else the value given to
    /// Everyone. A setting property Name is the attribute "[SETTINGS]Name"; a confirmation
    /// property reads its "[HIDDENDIALOGS]" attribute, set to "6" (or "Yes") once the user chose not
    /// to be asked again. Changes are written to the repository by Update.
    /// </summary>
    public class WAUserSettings : IWAUserSettings
    {
        public const string EVERYONE_SID = "S-1-1-0";

        public enum EdocViewEnum
        {
            OpenAsDocument,
            OpenAsExport,
        }

        private static readonly Dictionary<string, string> s_attributeMapping = new Dictionary<string, string>
        {
            { "AllowEmptyTemplateSearch", "[SETTINGS]AllowEmptyTemplateSearch" },
            { "AllowListingFilter", "[SETTINGS]AllowListingFilter" },
            { "AllowViewToggleWhenTextNoImages", "[SETTINGS]AllowViewToggleWhenTextNoImages" },
            { "ApplyOptionalWatermark", "[SETTINGS]ApplyOptionalWatermark" },
            { "AutoExtractTextFromOffice", "[SETTINGS]AutoExtractTextFromOffice" },
            { "AutonameCounter", "[SETTINGS]AutonameCounter" },
            { "AutoRefresh", "[SETTINGS]AutoRefresh" },
            { "AutoSignDocuments", "[SETTINGS]AutoSignDocuments" },
            { "BriefcaseImportCreateNewFolders", "[SETTINGS]BriefcaseImportCreateNewFolders" },
            { "BufferRecentDocuments", "[SETTINGS]BufferRecentDocuments" },
            { "BufferRecentFolders", "[SETTINGS]BufferRecentFolders" },
            { "CacheFieldValues", "[SETTINGS]CacheFieldValues" },
            { "Calendar", "[SETTINGS]Calendar" },
            { "CheckEmailAttachmentSize", "[SETTINGS]CheckEmailAttachmentSize" },
            { "ColumnsDifferentForEachFolder", "[SETTINGS]ColumnsDifferentForEachFolder" },
            { "CombineAttachmentsIntoZip", "[SETTINGS]CombineAttachmentsIntoZip" },
            { "ConcurrentUploadLimit", "[SETTINGS]ConcurrentUploadLimit" },
            { "ContextHitsPaneHeight", "[WEBACCESS]Layout-HitsHeight" },
            { "ConvertPdfAnnotationsOnImport", "[SETTINGS]ConvertPdfAnnotationsOnImport" },
            { "CopyAccessRightsAlongWithEntry", "[SETTINGS]CopyACL" },
            { "CustomQuickSearchXml", "[SETTINGS]CustomQuickSearchXml" },
            { "CustomTabs", "[SETTINGS]CustomTabs" },
            { "DefaultAnnotationState", "[SETTINGS]DefaultAnnotationState" },
            { "DefaultBlankDocName", "[SETTINGS]DefaultBlankDocName" },
            { "DefaultDistanceUnits", "[SETTINGS]DefaultDistanceUnits" },
            { "DefaultDocFromPagesName", "[SETTINGS]DefaultDocFromPagesName" },
            { "DefaultEmailFooter", "[SETTINGS]DefaultEmailFooter" },
            { "DefaultEmailMessage", "[SETTINGS]DefaultEmailMessage" },
            { "DefaultEmailName", "[SETTINGS]DefaultEmailName" },
            { "DefaultImportName", "[SETTINGS]DefaultImportName" },
            { "DefaultImportProfile", "[SETTINGS]DefaultImportProfile" },
            { "DefaultImportTemplate", "[SETTINGS]DefaultImportTemplate" },
            { "DefaultImportVolume", "[SETTINGS]DefaultImportVolume" },
            { "DefaultScanMode", "[SETTINGS]DefaultScanMode" },
            { "DefaultTabs", "[SETTINGS]DefaultTabs" },
            { "DefaultToCopy", "[SETTINGS]DefaultToCopy" },
            { "DocuSignEmail", "[SETTINGS]DocuSignEmail" },
            { "DocuSignEmailHash", "[SETTINGS]DocuSignEmailHash" },
            { "DocuSignUserName", "[SETTINGS]DocuSignUserName" },
            { "DocViewerCustomTabs", "[SETTINGS]DocViewerCustomTabs" },
            { "DocViewerDefaultZoom", "[SETTINGS]DocViewerDefaultZoom" },
            { "DocViewerExpandMetadataPane", "[SETTINGS]DocViewerExpandMetadataPane" },
            { "DocViewerKeepZoomWhenScrolling", "[SETTINGS]DocViewerKeepZoomWhenScrolling" },
            { "DocViewerMetadataSelected", "[SETTINGS]DocViewerMetadataSelected" },
            { "DocViewerPageDisplayColumnCount", "[SETTINGS]DocViewerPageDisplayColumnCount" },
            { "DocViewerShowAnnotationsView", "[SETTINGS]DocViewerShowAnnotationsView" },
            { "DocViewerShowBusinessProcessView", "[SETTINGS]DocViewerShowBusinessProcessView" },
            { "DocViewerShowFieldsView", "[SETTINGS]DocViewerShowFieldsView" },
            { "DocViewerShowHitPreviews", "[SETTINGS]DocViewerShowHitPreviews" },
            { "DocViewerShowImagePane", "[SETTINGS]DocViewerShowImagePane" },
            { "DocViewerShowLinksView", "[SETTINGS]DocViewerShowLinksView" },
            { "DocViewerShowMetadataPane", "[SETTINGS]DocViewerShowMetadataPane" },
            { "DocViewerShowMetadataPaneTabletView", "[SETTINGS]DocViewerShowMetadataPaneTabletView" },
            { "DocViewerShowPropertiesView", "[SETTINGS]DocViewerShowPropertiesView" },
            { "DocViewerShowRecordPropertiesView", "[SETTINGS]DocViewerShowRecordPropertiesView" },
            { "DocViewerShowSignaturesView", "[SETTINGS]DocViewerShowSignaturesView" },
            { "DocViewerShowSocialBPMView", "[SETTINGS]DocViewerShowSocialBPMView" },
            { "DocViewerShowTagsView", "[SETTINGS]DocViewerShowTagsView" },
            { "DocViewerShowTextPane", "[SETTINGS]DocViewerShowTextPane" },
            { "DocViewerShowTranscriptPane", "[SETTINGS]DocViewerShowTranscriptPane" },
            { "DocViewerShowThumbnailPane", "[SETTINGS]DocViewerShowThumbnailPane" },
            { "DocViewerShowVersionHistory", "[SETTINGS]DocViewerShowVersionHistory" },
            { "DocViewerShowVersionsView", "[SETTINGS]DocViewerShowVersionsView" },
            { "DocViewerThumbnailColumnCount", "[SETTINGS]DocViewerThumbnailColumnCount" },
            { "DragDropConcurrentUploadLimit", "[SETTINGS]DragDropConcurrentUploadLimit" },
            { "DragZoom", "[SETTINGS]DragZoom" },
            { "EdocViewBehavior", "[SETTINGS]EdocViewBehavior" },
            { "EmailAttachFiles", "[SETTINGS]EmailAttachFiles" },
            { "EmailAttachLinkMode", "[SETTINGS]EmailAttachLinkMode" },
            { "EmailFileFormat", "[SETTINGS]EmailFileFormat" },
            { "EmailUsingOutlook", "[SETTINGS]EmailUsingOutlook" },
            { "EnableFolderThumbnails", "[SETTINGS]EnableFolderThumbnails" },
            { "EncryptLocalStorage", "[SETTINGS]EncryptLocalStorage" },
            { "EnforceNSASuiteB", "[SETTINGS]EnforceNSASuiteB" },
            { "Expired", "[SETTINGS]Expired" },
            { "ExportAllPagesOfTextAsSingleFile", "[SETTINGS]ExportAllPagesOfTextAsSingleFile" },
            { "ExportBriefcaseAnnotations", "[SETTINGS]ExportBriefcaseAnnotations" },
            { "ExportBriefcaseEdocs", "[SETTINGS]ExportBriefcaseEdocs" },
            { "ExportBriefcaseImageAndText", "[SETTINGS]ExportBriefcaseImageAndText" },
            { "ExportBriefcaseImages", "[SETTINGS]ExportBriefcaseImages" },
            { "ExportBriefcaseIncludeSubfolders", "[SETTINGS]ExportBriefcaseIncludeSubfolders" },
            { "ExportBriefcasePreserveFolderStructure", "[SETTINGS]ExportBriefcasePreserveFolderStructure" },
            { "ExportBriefcaseRedactImages", "[SETTINGS]ExportBriefcaseRedactImages" },
            { "ExportBriefcaseRMData", "[SETTINGS]ExportBriefcaseRMData" },
            { "ExportBriefcaseShortcuts", "[SETTINGS]ExportBriefcaseShortcuts" },
            { "ExportBriefcaseSignatures", "[SETTINGS]ExportBriefcaseSignatures" },
            { "ExportBriefcaseText", "[SETTINGS]ExportBriefcaseText" },
            { "ExportBriefcaseVersionHist", "[SETTINGS]ExportBriefcaseVersionHist" },
            { "ExportBriefcaseWorkingCopy", "[SETTINGS]ExportBriefcaseWorkingCopy" },
            { "ExportEmailAttachLinked", "[SETTINGS]ExportEmailAttachLinked" },
            { "ExportImageConvertPdfAnnotations", "[SETTINGS]ExportImageConvertPdfAnnotations" },
            { "ExportImageFormat", "[SETTINGS]ExportImageFormat" },
            { "ExportImageIncludeAnnotations", "[SETTINGS]ExportImageIncludeAnnotations" },
            { "ExportImageMultipageTiff", "[SETTINGS]ExportImageMultipageTiff" },
            { "ExportImagePageNumberLength", "[SETTINGS]ExportImagePageNumberLength" },
            { "ExportImagePagePrefix", "[SETTINGS]ExportImagePagePrefix" },
            { "ExportImagePdfA", "[SETTINGS]ExportImagePdfA" },
            { "ExportImagePdfLossless", "[SETTINGS]ExportImagePdfLossless" },
            { "ExportIncludeRedacts", "[SETTINGS]ExportIncludeRedacts" },
            { "ExportTextSeparateWithPageBreaks", "[SETTINGS]ExportTextSeparateWithPageBreaks" },
            { "ExtractEdocTextOnImport", "[SETTINGS]EnableEDocTextExtract" },
            { "FolderBrowserCompactView", "[SETTINGS]FolderBrowserCompactView" },
            { "FolderBrowserCustomTabs", "[SETTINGS]FolderBrowserCustomTabs" },
            { "FolderBrowserMetadataSelected", "[SETTINGS]FolderBrowserMetadataSelected" },
            { "FolderBrowserShowBPButton", "[SETTINGS]FolderBrowserShowBPButton" },
            { "FolderBrowserShowBusinessProcessView", "[SETTINGS]FolderBrowserShowBusinessProcessView" },
            { "FolderBrowserShowFieldsView", "[SETTINGS]FolderBrowserShowFieldsView" },
            { "FolderBrowserShowFolderPane", "[SETTINGS]FolderBrowserShowFolderPane" },
            { "FolderBrowserShowImagePreview", "[SETTINGS]FolderBrowserShowImagePreview" },
            { "FolderBrowserShowMetadataPane", "[SETTINGS]FolderBrowserShowMetadataPane" },
            { "FolderBrowserShowMetadataPaneTabletView", "[SETTINGS]FolderBrowserShowMetadataPaneTabletView" },
            { "FolderBrowserShowPreviewView", "[SETTINGS]FolderBrowserShowPreviewView" },
            { "FolderBrowserShowPropertiesView", "[SETTINGS]FolderBrowserShowPropertiesView" },
            { "FolderBrowserShowRecordPropertiesView", "[SETTINGS]FolderBrowserShowRecordPropertiesView" },
            { "FolderBrowserShowSocialBPMView", "[SETTINGS]FolderBrowserShowSocialBPMView" },
            { "FolderListStyle", "[SETTINGS]FolderListStyle" },
            { "FolderNotifications", "[SETTINGS]FolderNotifications" },
            { "FolderTreePaneWidth", "[SETTINGS]FolderTreePaneWidth" },
            { "FolderTreeRootCollapsed", "[SETTINGS]FolderTreeRootCollapsed" },
            { "ForceEdocOpenAsExport", "[WEBACCESS]ForceEDocOpenAsExport" },
            { "ForceUncheckSearchSubfolders", "[SETTINGS]ForceUncheckSearchSubfolders" },
            { "FullscreenImportDialog", "[SETTINGS]FullscreenImportDialog" },
            { "FuzzySearchAltErrorValue", "[SETTINGS]FuzzySearchAltErrorValue" },
            { "FuzzySearchErrorValue", "[SETTINGS]FuzzySearchErrorValue" },
            { "FuzzySearchOn", "[SETTINGS]FuzzySearchOn" },
            { "GeneratePagesOnPdfImport", "[SETTINGS]GeneratePagesOnPdfImport" },
            { "GeneratePageType", "[SETTINGS]GeneratePageType" },
            { "GroupListingsByEntryType", "[SETTINGS]ColumnGroupedByFoldersAndDocuments" },
            { "ImageSearchHitColor", "[SETTINGS]ImageSearchHitColor" },
            { "ImportConflictDialog_NonVersioned1", "[SETTINGS]ImportConflictDialog_NonVersioned1" },
            { "ImportConflictDialog_NonVersioned2", "[SETTINGS]ImportConflictDialog_NonVersioned2" },
            { "ImportConflictDialog_Versioned", "[SETTINGS]ImportConflictDialog_Versioned" },
            { "ImportConversionList", "[SETTINGS]ImportConversionList" },
            { "ImportJpegCompressionQuality", "[SETTINGS]ImportJpegCompressionQuality" },
            { "ImportNameConflictOption", "[SETTINGS]ImportNameConflictOption" },
            { "ImportNameConflictVersionControlOption", "[SETTINGS]ImportNameConflictVersionControlOption" },
            { "ImportPreviewPaneWidth", "[SETTINGS]ImportPreviewPaneWidth" },
            { "ImportRecompressToJpeg", "[SETTINGS]ImportRecompressToJpeg" },
            { "IsObnevioAccount", "[SETTINGS]IsObnevioAccount" },
            { "JpegPdfCompressionQuality", "[SETTINGS]JpegPdfCompressionQuality" },
            { "KeepPdfFileAfterImport", "[WEBACCESS]KeepPDFAfterImport" },
            { "Language", "[SETTINGS]Language" },
            { "LastDSTemplateSelected", "[SETTINGS]LastDSTemplateSelected" },
            { "LastFuzzySearchType", "[SETTINGS]LastFuzzySearchType" },
            { "LastRecycleBinSearchBlocks", "[SETTINGS]LastRecycleBinSearchBlocks" },
            { "LastSearchBlocks", "[SETTINGS]LastSearchBlocks" },
            { "LeftPanelWidth", "[WEBACCESS]Layout-LPWidth" },
            { "LengthOfContextHitLine", "[SETTINGS]LengthOfContextHitLine" },
            { "LimitResultsForTextSearch", "[SETTINGS]LimitResultsForTextSearch" },
            { "LinkNewAnnotations", "[SETTINGS]LinkNewAnnotations" },
            { "ListenForNotifications", "[SETTINGS]ListenForNotifications" },
            { "Locale", "[SETTINGS]Locale" },
            { "LocalStoragePassword", "[SETTINGS]LocalStoragePassword" },
            { "LocalStorageTimeoutInHours", "[SETTINGS]LocalStorageTimeoutInHours" },
            { "LockedDownAnnotationsToolbar", "[SETTINGS]LockedDownAnnotationsToolbar" },
            { "LockedDownBrowseToolbar", "[SETTINGS]LockedDownBrowseToolbar" },
            { "LockedDownDocViewerToolbar", "[SETTINGS]LockedDownDocViewerToolbar" },
            { "LockedDownRecordToolbar", "[SETTINGS]LockedDownRecordToolbar" },
            { "LockedDownPageGenerationQuality", "[SETTINGS]LockedDownPageGenerationQuality" },
            { "MaxDropDownLength", "[SETTINGS]MaxDropDownLength" },
            { "MaxDynamicFieldResults", "[SETTINGS]MaxDynamicFieldResults" },
            { "MaxDynamicList", "[SETTINGS]MaxDynamicList" },
            { "MaxResultsForFullTextSearch", "[SETTINGS]MaxResultsForFullTextSearch" },
            { "MessageImportAttachmentLinkType", "[SETTINGS]MessageImportAttachmentLinkType" },
            { "MessageImportDistributionListLinkType", "[SETTINGS]MessageImportDistributionListLinkType" },
            { "MessageImportOptionFlags", "[SETTINGS]MessageImportOptionFlags" },
            { "MessageImportTemplate", "[SETTINGS]MessageImportTemplate" },
            { "MessageImportUseParentFolderTemplate", "[SETTINGS]MessageImportUseParentFolderTemplate" },
            { "MetadataPaneWidth", "[SETTINGS]MetadataPaneWidth" },
            { "MetadataPaneWidthDocViewer", "[SETTINGS]MetadataPaneWidthDocViewer" },
            { "MetadataShowTokenPicker", "[SETTINGS]MetadataShowTokenPicker" },
            { "MobileDocViewerPageDisplayColumnCount", "[SETTINGS]MobileDocViewerPageDisplayColumnCount" },
            { "NotificationTimeLimit", "[SETTINGS]NotificationTimeLimit" },
            { "OcrDecolumnize", "[OCR]ForceSingleColumn" },
            { "OcrDeskew", "[LFImageCleanup]Deskew" },
            { "OcrDespeckle", "[LFImageCleanup]Despeckle" },
            { "OcrHorizLineRemoval", "[LFImageCleanup]HorizLineRemoval" },
            { "OcrLanguageName", "[OCR]Language" },
            { "OcrLanguageTag", "[OCR]LanguageIETF" },
            { "OcrLineRemovalCharProtection", "[LFImageCleanup]LineRemovalCharProtection" },
            { "OcrMixedFileChoice", "[Settings]OCRConflict" },
            { "OcrOptimization", "[OCR]Optimization" },
            { "OcrPerformImageEnhancement", "[OCR]UseFormFix" },
            { "OcrRotateImage", "[LFImageCleanup]Rotate" },
            { "OcrRotationType", "[LFImageCleanup]RotateType" },
            { "OcrSpeckleSize", "[LFImageCleanup]SpeckleSize" },
            { "OcrVertLineRemoval", "[LFImageCleanup]VertLineRemoval" },
            { "OpenDocImmediatelyAfterStartingVersionTracking", "[SETTINGS]OpenDocImmediatelyAfterStartingVersionTracking" },
            { "OpenEdocReadOnly", "[SETTINGS]OpenEdocReadOnly" },
            { "OpenEdocsUsingWebDAV", "[SETTINGS]OpenEdocsUsingWebDAV" },
            { "OpenEntriesSimultaneousMax", "[SETTINGS]OpenEntriesSimultaneousMax" },
            { "OpenIfOneSearchResult", "[SETTINGS]OpenIfOneSearchResult" },
            { "OpenInPdfViewer", "[SETTINGS]OpenInPdfViewer" },
            { "OpenPagelessWithMetadataDialog", "[SETTINGS]OpenPagelessWithMetadataDialog" },
            { "OpenPdfReadOnly", "[SETTINGS]OpenPdfReadOnly" },
            { "OpenPdfUsingWebDAV", "[SETTINGS]OpenPdfUsingWebDAV" },
            { "OverrideBrowserControlF", "[SETTINGS]OverrideBrowserControlF" },
            { "PageScrolling", "[SETTINGS]PageScrolling" },
            { "PdfSuperCompression", "[SETTINGS]PdfSuperCompression" },
            { "PdfTextExtractMethod", "[WEBACCESS]PDFTextExtractMethod" },
            { "PdfViewerDefaultZoom", "[SETTINGS]PdfViewerDefaultZoom" },
            { "PersistAnnotationTools", "[SETTINGS]PersistAnnotationTools" },
            { "PreviewHeight", "[WEBACCESS]Layout-PreviewHeight" },
            { "PromptDownloadOfficePlugin", "[SETTINGS]PromptDownloadOfficePlugin" },
            { "PromptUserAboutWebtoolsAgent", "[SETTINGS]PromptUserAboutWebtoolsAgent" },
            { "QuickSearchEveryoneKeywordFlags", "[SETTINGS]QuickSearchEveryoneKeywordFlags" },
            { "QuickSearchKeywordFlags", "[SETTINGS]QuickSearchKeywordFlags" },
            { "QuickSearchWithinFolders", "[SETTINGS]QuickSearchWithinFolders" },
            { "RecentDocumentLimit", "[SETTINGS]RecentDocumentLimit" },
            { "RecentFolderLimit", "[SETTINGS]RecentFolderLimit" },
            { "StandardColorDocument", "[SETTINGS]StandardColorDocument" },
            { "HighQualityColorDocument", "[SETTINGS]HighQualityColorDocument" },
            { "reducePaddingMetadataPane", "[SETTINGS]reducePaddingMetadataPane" },
            { "RememberSearchBlocks", "[SETTINGS]RememberSearchBlocks" },
            { "ReplaceRedactedTextWith", "[SETTINGS]ReplaceRedactedTextWith" },
            { "ReportListingType", "[SETTINGS]ReportListingType" },
            { "RetainEdocFileExtensions", "[SETTINGS]RetainEdocFileExtensions" },
            { "SavedPaneSettings", "[SETTINGS]SavedPaneSettings" },
            { "SavedPaneSettingsDocViewer", "[SETTINGS]SavedPaneSettingsDocViewer" },
            { "Search_AccentSensitive", "[SETTINGS]SearchCollationRule" },
            { "SearchCheckVolumeRights", "[SETTINGS]SearchCheckVolumeRights" },
            { "SearchCollationRule", "[SETTINGS]SearchCollationRule" },
            { "SearchDefaultKeywordRequirement", "[SETTINGS]SearchDefaultKeywordRequirement" },
            { "SearchDisplayResolveShortcuts", "[SETTINGS]SearchDisplayResolveShortcuts" },
            { "SearchDisplayReturnLatestInLinkGroup", "[SETTINGS]SearchDisplayReturnLatestInLinkGroup" },
            { "SearchIncludeRootWordVariants", "[SETTINGS]EnableStemming" },
            { "SearchOnlyLogicalVolumes", "[SETTINGS]SearchOnlyLogicalVolumes" },
            { "SearchPartialMatches", "[SETTINGS]SearchPartialMatches" },
            { "SearchUseDefaultCollation", "[SETTINGS]UseDefaultCollation" },
            { "SelectedEveryoneQuickSearches", "[SETTINGS]SelectedEveryoneQuickSearches" },
            { "SelectedQuickSearches", "[SETTINGS]SelectedQuickSearches" },
            { "ShowContextHits", "[SETTINGS]ShowContextHits" },
            { "ShowImportPreview", "[SETTINGS]ShowImportPreview" },
            { "ShowListingFilter", "[SETTINGS]ShowListingFilter" },
            { "showLocalizedNameOnly", "[SETTINGS]showLocalizedNameOnly" },
            { "ShowMetadataDialogOnImport", "[SETTINGS]ShowMetadataDialogOnImport" },
            { "ShowMetadataForFocusedEntry", "[SETTINGS]ShowMetadataForFocusedEntry" },
            { "ShowMetadataForFolderPane", "[SETTINGS]ShowMetadataForFolderPane" },
            { "ShowMetadataForMultiSelect", "[SETTINGS]ShowMetadataForMultiSelect" },
            { "ShowMetadataForSingleSelect", "[SETTINGS]ShowMetadataForSingleSelect" },
            { "ShowOnlyLatestDocInLinkGroup", "[SETTINGS]ShowOnlyLatestDocInLinkGroup" },
            { "ShowRankedSearchResults", "[SETTINGS]ShowRankedSearchResults" },
            { "SignBriefcaseOnExport", "[SETTINGS]SignBriefcaseOnExport" },
            { "SignOnImport", "[SETTINGS]SignOnImport" },
            { "SignOutOfAllRepositories", "[SETTINGS]SignOutOfAllRepositories" },
            { "StreamMedia", "[SETTINGS]StreamMedia" },
            { "TabOrder", "[SETTINGS]TabOrder" },
            { "TextPaneWidthDocViewer", "[SETTINGS]TextPaneWidthDocViewer" },
            { "TimeZone", "[SETTINGS]TimeZone" },
            { "ToolsetAnnotations", "[SETTINGS]ToolsetAnnotations" },
            { "ToolsetDocumentViewer", "[SETTINGS]ToolsetDocumentViewer" },
            { "ToolsetFolderBrowser", "[SETTINGS]ToolsetFolderBrowser" },
            { "ToolsetRecordManagement", "[SETTINGS]ToolsetRecordManagement" },
            { "ToolsetXml", "[SETTINGS]ToolsetXml" },
            { "TreeAutoExpand", "[SETTINGS]TreeAutoExpand" },
            { "TypeOfFuzzySearch", "[SETTINGS]TypeOfFuzzySearch" },
            { "UseDocIconsForEdocs", "[SETTINGS]UseDocIconsForEdocs" },
            { "UseIFilterPdfTextExtract", "[WEBACCESS]PDFTextExtractMethod" },
            { "UseNativePdfTextExtract", "[WEBACCESS]PDFTextExtractMethod" },
            { "UserEmailAddress", "[SETTINGS]UserEmailAddress" },
            { "WaitToUpdate", "[SETTINGS]WaitToUpdate" },
            { "WarnIfEmailAttachmentSizeIsAbove", "[SETTINGS]WarnIfEmailAttachmentSizeIsAbove" },
            { "WarnVersionDeleteNoSave", "[SETTINGS]WarnVersionDeleteNoSave" },
            { "WarnVersionRevertNoSave", "[SETTINGS]WarnVersionRevertNoSave" },
            { "WarnVersionStartTracking", "[SETTINGS]WarnVersionStartTracking" },
            { "ZoomKeepPointFocused", "[SETTINGS]ZoomKeepPointFocused" },
        };

        private static readonly Dictionary<string, string> s_hiddenDialogMapping = new Dictionary<string, string>
        {
            { "ConfirmAnnDelete", "[HIDDENDIALOGS]ConfirmAnnotDelete" },
            { "ConfirmAskToCreateFolderOnImport", "[HIDDENDIALOGS]AskToCreateFolderOnImport" },
            { "ConfirmBadAttachChecksum", "[HIDDENDIALOGS]IgnoreBadAttachChecksum" },
            { "ConfirmBadEdocExportChecksum", "[HIDDENDIALOGS]IgnoreBadEdocExportChecksum" },
            { "ConfirmBadEmailChecksum", "[HIDDENDIALOGS]IgnoreBadEmailChecksum" },
            { "ConfirmBadFolderExportChecksum", "[HIDDENDIALOGS]IgnoreBadFolderExportChecksum" },
            { "ConfirmBadImageDisplayChecksum", "[HIDDENDIALOGS]IgnoreBadImageDisplayChecksum" },
            { "ConfirmBadImageExportChecksum", "[HIDDENDIALOGS]IgnoreBadImageExportChecksum" },
            { "ConfirmClearDialog", "[HIDDENDIALOGS]ConfirmClearDialog" },
            { "ConfirmDeleteAccount", "[HIDDENDIALOGS]ConfirmDeleteAccount" },
            { "ConfirmDeleteAttribute", "[HIDDENDIALOGS]ConfirmDeleteAttribute" },
            { "ConfirmDeleteCertificate", "[HIDDENDIALOGS]ConfirmDeleteCertificate" },
            { "ConfirmDeleteClassificationLevel", "[HIDDENDIALOGS]ConfirmDeleteClassificationLevel" },
            { "ConfirmDeleteEdoc", "[HIDDENDIALOGS]ConfirmDeleteEdoc" },
            { "ConfirmDeleteEmptyDoc", "[HIDDENDIALOGS]DeleteEmptyDoc" },
            { "ConfirmDeleteField", "[HIDDENDIALOGS]ConfirmDeleteField" },
            { "ConfirmDeleteGeoTag", "[HIDDENDIALOGS]ConfirmDeleteGeoTag" },
            { "ConfirmDeleteLink", "[HIDDENDIALOGS]ConfirmDeleteLink" },
            { "ConfirmDeleteProfile", "[HIDDENDIALOGS]ConfirmDeleteProfile" },
            { "ConfirmDeleteRecordProperties", "[HIDDENDIALOGS]ConfirmDeleteRecordProperties" },
            { "ConfirmDeleteRedactionReason", "[HIDDENDIALOGS]ConfirmDeleteRedactionReason" },
            { "ConfirmDeleteSavedSearch", "[HIDDENDIALOGS]ConfirmDeleteSavedSearch" },
            { "ConfirmDeleteSignature", "[HIDDENDIALOGS]DeleteSignature" },
            { "ConfirmDeleteTag", "[HIDDENDIALOGS]ConfirmDeleteTag" },
            { "ConfirmDiscardFieldInfo", "[HIDDENDIALOGS]ConfirmDiscardFieldInfo" },
            { "ConfirmDiscardListInfo", "[HIDDENDIALOGS]ConfirmDiscardListInfo" },
            { "ConfirmDiscardSecurityInfo", "[HIDDENDIALOGS]ConfirmDiscardSecurityInfo" },
            { "ConfirmDisconnectSession", "[HIDDENDIALOGS]ConfirmDisconnectSession" },
            { "ConfirmEndTask", "[HIDDENDIALOGS]ConfirmEndTask" },
            { "ConfirmExitLF", "[HIDDENDIALOGS]ConfirmExitLF" },
            { "ConfirmExportFolderContents", "[HIDDENDIALOGS]ConfirmExportFolderContents" },
            { "ConfirmInsertBeforePage", "[HIDDENDIALOGS]InsertBeforePage" },
            { "ConfirmMoveCopy", "[HIDDENDIALOGS]ConfirmMoveCopy" },
            { "ConfirmMultiImageExportPage", "[HIDDENDIALOGS]ConfirmMultiImageExportPage" },
            { "ConfirmNoLocationsForRange", "[HIDDENDIALOGS]NoLocationsForRange" },
            { "ConfirmPageDelete", "[HIDDENDIALOGS]ConfirmPageDelete" },
            { "ConfirmPageGeneration", "[HIDDENDIALOGS]ConfirmPageGeneration" },
            { "ConfirmRecycleEntries", "[HIDDENDIALOGS]RecycleEntries" },
            { "ConfirmRelationshipDelete", "[HIDDENDIALOGS]ConfirmRelationshipDelete" },
            { "ConfirmReleaseLock", "[HIDDENDIALOGS]ConfirmReleaseLock" },
            { "ConfirmRevokeShare", "[HIDDENDIALOGS]ConfirmRevokeShare" },
            { "ConfirmRevokeShareQuickAccess", "[HIDDENDIALOGS]ConfirmRevokeShareQuickAccess" },
            { "ConfirmSaveAdminInfo", "[HIDDENDIALOGS]ConfirmSaveAdminInfo" },
            { "ConfirmSaveAuditInfo", "[HIDDENDIALOGS]ConfirmSaveAuditInfo" },
            { "ConfirmSaveDoc", "[HIDDENDIALOGS]ConfirmSaveDocument" },
            { "ConfirmSaveGeneralInfo", "[HIDDENDIALOGS]ConfirmSaveGeneralInfo" },
            { "ConfirmSaveIntegrationInfo", "[HIDDENDIALOGS]ConfirmSaveIntegrationInfo" },
            { "ConfirmSaveMetadataInfo", "[HIDDENDIALOGS]ConfirmSaveMetadataInfo" },
            { "ConfirmSaveUserInfo", "[HIDDENDIALOGS]ConfirmSaveUserInfo" },
            { "ConfirmScanMode", "[HIDDENDIALOGS]ConfirmScanMode" },
            { "ConfirmSecureTag", "[HIDDENDIALOGS]ConfirmSecureTag" },
            { "ConfirmSignOutMultipleRepositories", "[HIDDENDIALOGS]ConfirmSignOutMultipleRepositories" },
            { "ConfirmUndoCheckout", "[HIDDENDIALOGS]ConfirmUndoCheckout" },
            { "ConfirmVersionDelete", "[HIDDENDIALOGS]ConfirmVersionDelete" },
            { "ConfirmVersionDeleteThis", "[HIDDENDIALOGS]ConfirmVersionDeleteThis" },
            { "ConfirmWarnVersionNoSave", "[HIDDENDIALOGS]WarnVersionNoSave" },
            { "ConfirmWidthChangeInfo", "[HIDDENDIALOGS]ConfirmWidthChangeInfo" },
            { "DeleteCounterSignedSignature", "[HIDDENDIALOGS]DeleteCounterSignedSignature" },
        };

        private static Dictionary<string, PropertyInfo> s_settingsGetters;

        private readonly WARepository m_repo;
        private TrusteeAttributeCollection m_user;
        private TrusteeAttributeCollection m_everyone;
        private bool m_changed;

        public WAUserSettings(WARepository repo)
        {
            m_repo = repo;
            Load();
        }

        private void Load()
        {
            lock (this)
            {
                m_user = Obnevio.RepositoryAccess.Trustee.GetAttributes(new AccountReference(m_repo.SessionAdapter.UserIdentity, m_repo.Session), m_repo.Session);
                m_everyone = Obnevio.RepositoryAccess.Trustee.GetAttributes(new AccountReference(new SecurityIdentifier(EVERYONE_SID), m_repo.Session), m_repo.Session);
                m_changed = false;
            }
        }

        /// <summary>Property name to attribute name of every plain setting.</summary>
        public static Dictionary<string, string> GetAttributeMapping()
        {
            return s_attributeMapping;
        }

        /// <summary>Confirmation property name to its "[HIDDENDIALOGS]" attribute.</summary>
        public static Dictionary<string, string> GetHiddenDialogMapping()
        {
            return s_hiddenDialogMapping;
        }

        /// <summary>Looks up the setting properties once, for GetJsonRepresentation.</summary>
        public static void CacheSettingsGetters()
        {
            if (s_settingsGetters == null)
            {
                s_settingsGetters = typeof(IWAUserSettings).GetProperties()
                    .Where(p => p.GetIndexParameters().Length == 0 && (s_attributeMapping.ContainsKey(p.Name) || s_hiddenDialogMapping.ContainsKey(p.Name)))
                    .ToDictionary(p => p.Name);
            }
        }

        /// <summary>Checks the hidden-dialog mapping once at start, so a bad entry shows up early.</summary>
        public static void CacheHiddenDialogMapping()
        {
            foreach (KeyValuePair<string, string> pair in s_hiddenDialogMapping)
            {
                if (typeof(IWAUserSettings).GetProperty(pair.Key) == null)
                {
                    throw new InvalidOperationException("No setting named " + pair.Key);
                }
            }
        }

        /// <summary>The user's value, else Everyone's; setting stores the user's value (null removes it).</summary>
        public string this[string s]
        {
            get { return GetUserAttribute(s, false); }
            set { SetUserAttribute(s, value); }
        }

        public string GetUserAttribute(string name, bool excludeEveryone = false)
        {
            lock (this)
            {
                string value = m_user[name];
                if (value == null && !excludeEveryone)
                {
                    value = m_everyone[name];
                }
                return value;
            }
        }

        public void SetUserAttribute(string name, string value)
        {
            lock (this)
            {
                if (value == null)
                {
                    m_user.Remove(name);
                }
                else
                {
                    m_user[name] = value;
                }
                m_changed = true;
            }
        }

        /// <summary>Stores a value for Everyone (null removes it).</summary>
        public void SetEveryoneAttribute(string name, string value)
        {
            SetGroupAttribute(name, value, EVERYONE_SID);
        }

        public void RemoveAttribute(string name)
        {
            SetUserAttribute(name, null);
        }

        /// <summary>Writes the user's changed settings to the repository.</summary>
        public void Update()
        {
            lock (this)
            {
                if (m_changed)
                {
                    m_user.Save();
                    m_changed = false;
                }
            }
        }

        public string GetEveryoneAttribute(string name)
        {
            lock (this)
            {
                return m_everyone[name];
            }
        }

        public string GetEveryoneAttributeValue(string attrName)
        {
            return GetEveryoneAttribute(attrName);
        }

        /// <summary>Everyone's attributes of one section, e.g. "Lockdown" for "[Lockdown]…".</summary>
        public IEnumerable<KeyValuePair<string, string>> GetEveryoneAttributes(string effPrefix)
        {
            string prefix = "[" + effPrefix + "]";
            lock (this)
            {
                return m_everyone.Where(a => a.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToList();
            }
        }

        /// <summary>The attribute names of one section, e.g. "SETTINGS" for "[SETTINGS]…", the user's and optionally Everyone's.</summary>
        public ICollection<string> GetKeysByPrefix(string prefix, bool bCheckEveryone)
        {
            string start = "[" + prefix + "]";
            HashSet<string> keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            lock (this)
            {
                keys.UnionWith(m_user.Keys.Where(k => k.StartsWith(start, StringComparison.OrdinalIgnoreCase)));
                if (bCheckEveryone)
                {
                    keys.UnionWith(m_everyone.Keys.Where(k => k.StartsWith(start, StringComparison.OrdinalIgnoreCase)));
                }
            }
            return keys;
        }

        /// <summary>Reads the stored attributes again, dropping what was read before.</summary>
        public void ClearPrefixCache(string prefix)
        {
            Load();
        }

        public string GetGroupAttribute(string name, string sid)
        {
            return GroupAttributes(sid)[name];
        }

        public void SetGroupAttribute(string name, string value, string sid)
        {
            TrusteeAttributeCollection attributes = GroupAttributes(sid);
            if (value == null)
            {
                attributes.Remove(name);
            }
            else
            {
                attributes[name] = value;
            }
            attributes.Save();
            if (sid == EVERYONE_SID)
            {
                Load();
            }
        }

        private TrusteeAttributeCollection GroupAttributes(string sid)
        {
            return Obnevio.RepositoryAccess.Trustee.GetAttributes(new AccountReference(new SecurityIdentifier(sid), m_repo.Session), m_repo.Session);
        }

        public XmlDocument GetXmlAttribute(string name, bool excludeEveryone = false)
        {
            return ToXml(GetUserAttribute(name, excludeEveryone));
        }

        public XmlDocument GetXmlAttribute(string category, string name)
        {
            return GetXmlAttribute("[" + category + "]" + name);
        }

        public XmlDocument GetXmlAttributeEveryone(string name)
        {
            return ToXml(GetEveryoneAttribute(name));
        }

        public XmlDocument GetXmlAttributeGroup(string name, string sid)
        {
            return ToXml(GetGroupAttribute(name, sid));
        }

        public void SetXmlAttribute(string name, string xmlstring)
        {
            SetUserAttribute(name, xmlstring);
        }

        public void SetXmlAttribute(string category, string name, string xmlstring)
        {
            SetXmlAttribute("[" + category + "]" + name, xmlstring);
        }

        public void SetGroupXmlAttribute(string name, string xmlstring, string sid)
        {
            SetGroupAttribute(name, xmlstring, sid);
        }

        public void SetGroupXmlAttribute(string category, string name, string xmlstring, string sid)
        {
            SetGroupAttribute("[" + category + "]" + name, xmlstring, sid);
        }

        /// <summary>The Everyone value of a setting when that setting is locked down for the user, else null.</summary>
        public XmlDocument GetLockedXmlAttribute(LockdownProp prop, string name)
        {
            return EveryoneLockedProps.Contains(prop) ? GetXmlAttributeEveryone(name) : null;
        }

        private static XmlDocument ToXml(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(value);
            return doc;
        }

        private T GetEnum<T>(string name) where T : struct
        {
            T value;
            return Enum.TryParse(this[name], true, out value) ? value : default(T);
        }

        /// <summary>False once the user chose not to see that dialog again.</summary>
        public bool GetShowDialog(string attrName)
        {
            string hidden = this["[HIDDENDIALOGS]" + attrName];
            return !(hidden == "6" || StringUtil.IsYesTrueOrOne(hidden));
        }

        /// <summary>The repository field that an e-mail message's property is imported into.</summary>
        public string GetMessageImportField(string fieldName)
        {
            return this["[MSGIMPORT]" + fieldName];
        }

        /// <summary>Every setting property and its value, as one JSON object.</summary>
        public string GetJsonRepresentation()
        {
            CacheSettingsGetters();
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (PropertyInfo property in s_settingsGetters.Values)
            {
                object value = property.GetValue(this, null);
                values[property.Name] = value is XmlDocument ? ((XmlDocument)value).OuterXml : value;
            }
            return new JavaScriptSerializer().Serialize(values);
        }

        /// <summary>
        /// The user's attribute names that a reset of the settings clears: those matching the
        /// deny patterns and none of the allow patterns.
        /// </summary>
        public ICollection<string> BlackListGenerator(string repoName)
        {
            List<string> allAttributes;
            lock (this)
            {
                allAttributes = m_user.Keys.ToList();
            }
            HashSet<string> blacklisted = new HashSet<string>();
            foreach (string attr in allAttributes)
            {
                if (getBlackListRegex().Any(list => new Regex(list, RegexOptions.IgnoreCase).IsMatch(attr)))
                {
                    blacklisted.Add(attr);
                }
            }
            foreach (string list in getWhiteListRegex())
            {
                Regex regex = new Regex(list, RegexOptions.IgnoreCase);
                blacklisted.RemoveWhere(attr => regex.IsMatch(attr));
            }
            return blacklisted;
        }

        private HashSet<string> getWhiteListRegex()
        {
            return new HashSet<string>
            {
                @"\[COLUMNPROFILE\]",
                @"\[XmlColumnProfiles\]",
                @"\[WEBACCESSMEMORY\]LastLightSearch",
                @"\[WEBACCESS\]SavedSearches",
                @"\[SAVEDSEARCH\]",
                @"\[SEARCH\]QuickSearchFlags",
                @"\[SETTINGS\]CustomQuickSearch",
                @"\[SETTINGS\]OptionalWatermark",
                @"\[SETTINGS\]SelectedWatermark",
                @"\[SETTINGS\]FavoriteBusinessProcesses",
                @"\[Search\]SelectedQuickSearches",
                @"\[Search\]SelectedEveryoneQuickSearches",
                @"\[Search\]CustomQuickSearchXml"
            };
        }

        private HashSet<string> getBlackListRegex()
        {
            return new HashSet<string>
            {
                @"\[COLORS\]",
                @"\[DEFAULTS\]",
                @"\[DOCFRAME\]",
                @"\[SEARCH\]",
                @"\[OCR\]",
                @"\[OPTIONS\]",
                @"\[RECENTITEMS\]",
                @"\[SETTINGS\]",
                @"\[SIGNING\]",
                @"\[TOOLBARS\]",
                @"\[TRACING\]",
                @"\[WEBACCESS",
                @"\[SCANNING",
                @"\[BASICSCANNING",
                @"\[HIDDENDIALOGS\]",
                @"\[OFFICEPLUGIN\]",
                @"\[XmlColumnDisplay\]"
            };
        }

        public ITrusteeInfo GetEveryoneTrustee
        {
            get { return m_repo.Services.GetTrusteeFactory().GetInfo(new LfPortable.Security.Principal.LFSecurityIdentifier(EVERYONE_SID), m_repo.Session); }
        }

        public ITrusteeInfo SecurableTrustee
        {
            get { return m_repo.TrusteeInfo; }
        }

        /// <summary>Windows accounts are Windows trustees; the repository's own accounts are the product's.</summary>
        public TrusteeType TrusteeType
        {
            get { return m_repo.TrusteeInfo.TrusteeType == Obnevio.RepositoryAccess.TrusteeType.WindowsAccount ? TrusteeType.WindowsTrustee : TrusteeType.ObnevioTrustee; }
        }

        /// <summary>The settings the administrator locked to Everyone's values for this user.</summary>
        public HashSet<LockdownProp> EveryoneLockedProps
        {
            get { return new HashSet<LockdownProp>(Lockdown.GetLockedDownProps(m_repo, this)); }
        }

        /// <summary>The time zone offsets of the user (minutes), from "[SETTINGS]UTCOffset" and "[SETTINGS]DSTOffset".</summary>
        public Dictionary<string, object> UserSettingsOffset
        {
            get
            {
                return new Dictionary<string, object>
                {
                    { "UTCOffset", StringUtil.GetIntValue(this["[SETTINGS]UTCOffset"], 0) },
                    { "DSTOffset", StringUtil.GetIntValue(this["[SETTINGS]DSTOffset"], 0) },
                };
            }
        }

        public int? PdfImportResolution
        {
            get
            {
                int importRes;
                string resStr = this["[Settings]PdfImportResolution"];
                if (!string.IsNullOrEmpty(resStr) && int.TryParse(resStr, out importRes))
                {
                    return importRes;
                }
                return null;
            }
        }

        /// <summary>True once the annotation tokens of the user's stamps were parsed ("[SETTINGS]AnnotationTokenParsed").</summary>
        public bool AnnotationTokenParsed
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]AnnotationTokenParsed"]); }
        }

        public bool AllowEmptyTemplateSearch
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]AllowEmptyTemplateSearch"]); }
            set { this["[SETTINGS]AllowEmptyTemplateSearch"] = value ? "Yes" : "No"; }
        }

        public bool AllowListingFilter
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]AllowListingFilter"]); }
            set { this["[SETTINGS]AllowListingFilter"] = value ? "Yes" : "No"; }
        }

        public bool AllowViewToggleWhenTextNoImages
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]AllowViewToggleWhenTextNoImages"]); }
            set { this["[SETTINGS]AllowViewToggleWhenTextNoImages"] = value ? "Yes" : "No"; }
        }

        public bool ApplyOptionalWatermark
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ApplyOptionalWatermark"]); }
            set { this["[SETTINGS]ApplyOptionalWatermark"] = value ? "Yes" : "No"; }
        }

        public bool AutoExtractTextFromOffice
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]AutoExtractTextFromOffice"]); }
            set { this["[SETTINGS]AutoExtractTextFromOffice"] = value ? "Yes" : "No"; }
        }

        public string AutonameCounter
        {
            get { return this["[SETTINGS]AutonameCounter"]; }
            set { this["[SETTINGS]AutonameCounter"] = value; }
        }

        public bool AutoRefresh
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]AutoRefresh"]); }
            set { this["[SETTINGS]AutoRefresh"] = value ? "Yes" : "No"; }
        }

        public bool AutoSignDocuments
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]AutoSignDocuments"]); }
        }

        public bool BriefcaseImportCreateNewFolders
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]BriefcaseImportCreateNewFolders"]); }
            set { this["[SETTINGS]BriefcaseImportCreateNewFolders"] = value ? "Yes" : "No"; }
        }

        public bool BufferRecentDocuments
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]BufferRecentDocuments"]); }
        }

        public bool BufferRecentFolders
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]BufferRecentFolders"]); }
        }

        public bool CacheFieldValues
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]CacheFieldValues"]); }
        }

        public string Calendar
        {
            get { return this["[SETTINGS]Calendar"]; }
            set { this["[SETTINGS]Calendar"] = value; }
        }

        public bool CheckEmailAttachmentSize
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]CheckEmailAttachmentSize"]); }
            set { this["[SETTINGS]CheckEmailAttachmentSize"] = value ? "Yes" : "No"; }
        }

        public bool ColumnsDifferentForEachFolder
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ColumnsDifferentForEachFolder"]); }
            set { this["[SETTINGS]ColumnsDifferentForEachFolder"] = value ? "Yes" : "No"; }
        }

        public bool CombineAttachmentsIntoZip
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]CombineAttachmentsIntoZip"]); }
            set { this["[SETTINGS]CombineAttachmentsIntoZip"] = value ? "Yes" : "No"; }
        }

        public int ConcurrentUploadLimit
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]ConcurrentUploadLimit"], 0); }
        }

        public bool ConfirmAnnDelete
        {
            get { return GetShowDialog("ConfirmAnnotDelete"); }
        }

        public bool ConfirmAskToCreateFolderOnImport
        {
            get { return GetShowDialog("AskToCreateFolderOnImport"); }
        }

        public bool ConfirmBadAttachChecksum
        {
            get { return GetShowDialog("IgnoreBadAttachChecksum"); }
        }

        public bool ConfirmBadEdocExportChecksum
        {
            get { return GetShowDialog("IgnoreBadEdocExportChecksum"); }
        }

        public bool ConfirmBadEmailChecksum
        {
            get { return GetShowDialog("IgnoreBadEmailChecksum"); }
        }

        public bool ConfirmBadFolderExportChecksum
        {
            get { return GetShowDialog("IgnoreBadFolderExportChecksum"); }
        }

        public bool ConfirmBadImageDisplayChecksum
        {
            get { return GetShowDialog("IgnoreBadImageDisplayChecksum"); }
        }

        public bool ConfirmBadImageExportChecksum
        {
            get { return GetShowDialog("IgnoreBadImageExportChecksum"); }
        }

        public bool ConfirmClearDialog
        {
            get { return GetShowDialog("ConfirmClearDialog"); }
        }

        public bool ConfirmDeleteAccount
        {
            get { return GetShowDialog("ConfirmDeleteAccount"); }
        }

        public bool ConfirmDeleteAttribute
        {
            get { return GetShowDialog("ConfirmDeleteAttribute"); }
        }

        public bool ConfirmDeleteCertificate
        {
            get { return GetShowDialog("ConfirmDeleteCertificate"); }
        }

        public bool ConfirmDeleteClassificationLevel
        {
            get { return GetShowDialog("ConfirmDeleteClassificationLevel"); }
        }

        public bool ConfirmDeleteEdoc
        {
            get { return GetShowDialog("ConfirmDeleteEdoc"); }
        }

        public bool ConfirmDeleteEmptyDoc
        {
            get { return GetShowDialog("DeleteEmptyDoc"); }
        }

        public bool ConfirmDeleteField
        {
            get { return GetShowDialog("ConfirmDeleteField"); }
        }

        public bool ConfirmDeleteGeoTag
        {
            get { return GetShowDialog("ConfirmDeleteGeoTag"); }
        }

        public bool ConfirmDeleteLink
        {
            get { return GetShowDialog("ConfirmDeleteLink"); }
        }

        public bool ConfirmDeleteProfile
        {
            get { return GetShowDialog("ConfirmDeleteProfile"); }
        }

        public bool ConfirmDeleteRecordProperties
        {
            get { return GetShowDialog("ConfirmDeleteRecordProperties"); }
        }

        public bool ConfirmDeleteRedactionReason
        {
            get { return GetShowDialog("ConfirmDeleteRedactionReason"); }
        }

        public bool ConfirmDeleteSavedSearch
        {
            get { return GetShowDialog("ConfirmDeleteSavedSearch"); }
        }

        public bool ConfirmDeleteSignature
        {
            get { return GetShowDialog("DeleteSignature"); }
        }

        public bool ConfirmDeleteTag
        {
            get { return GetShowDialog("ConfirmDeleteTag"); }
        }

        public bool ConfirmDiscardFieldInfo
        {
            get { return GetShowDialog("ConfirmDiscardFieldInfo"); }
        }

        public bool ConfirmDiscardListInfo
        {
            get { return GetShowDialog("ConfirmDiscardListInfo"); }
        }

        public bool ConfirmDiscardSecurityInfo
        {
            get { return GetShowDialog("ConfirmDiscardSecurityInfo"); }
        }

        public bool ConfirmDisconnectSession
        {
            get { return GetShowDialog("ConfirmDisconnectSession"); }
        }

        public bool ConfirmEndTask
        {
            get { return GetShowDialog("ConfirmEndTask"); }
        }

        public bool ConfirmExitLF
        {
            get { return GetShowDialog("ConfirmExitLF"); }
        }

        public bool ConfirmExportFolderContents
        {
            get { return GetShowDialog("ConfirmExportFolderContents"); }
        }

        public bool ConfirmInsertBeforePage
        {
            get { return GetShowDialog("InsertBeforePage"); }
            set { this["[HIDDENDIALOGS]InsertBeforePage"] = value ? "" : "Yes"; }
        }

        public bool ConfirmMoveCopy
        {
            get { return GetShowDialog("ConfirmMoveCopy"); }
        }

        public bool ConfirmMultiImageExportPage
        {
            get { return GetShowDialog("ConfirmMultiImageExportPage"); }
        }

        public bool ConfirmNoLocationsForRange
        {
            get { return GetShowDialog("NoLocationsForRange"); }
        }

        public bool ConfirmPageDelete
        {
            get { return GetShowDialog("ConfirmPageDelete"); }
        }

        public bool ConfirmPageGeneration
        {
            get { return GetShowDialog("ConfirmPageGeneration"); }
        }

        public bool ConfirmRecycleEntries
        {
            get { return GetShowDialog("RecycleEntries"); }
        }

        public bool ConfirmRelationshipDelete
        {
            get { return GetShowDialog("ConfirmRelationshipDelete"); }
        }

        public bool ConfirmReleaseLock
        {
            get { return GetShowDialog("ConfirmReleaseLock"); }
        }

        public bool ConfirmRevokeShare
        {
            get { return GetShowDialog("ConfirmRevokeShare"); }
        }

        public bool ConfirmRevokeShareQuickAccess
        {
            get { return GetShowDialog("ConfirmRevokeShareQuickAccess"); }
        }

        public bool ConfirmSaveAdminInfo
        {
            get { return GetShowDialog("ConfirmSaveAdminInfo"); }
        }

        public bool ConfirmSaveAuditInfo
        {
            get { return GetShowDialog("ConfirmSaveAuditInfo"); }
        }

        public bool ConfirmSaveDoc
        {
            get { return GetShowDialog("ConfirmSaveDocument"); }
        }

        public bool ConfirmSaveGeneralInfo
        {
            get { return GetShowDialog("ConfirmSaveGeneralInfo"); }
        }

        public bool ConfirmSaveIntegrationInfo
        {
            get { return GetShowDialog("ConfirmSaveIntegrationInfo"); }
        }

        public bool ConfirmSaveMetadataInfo
        {
            get { return GetShowDialog("ConfirmSaveMetadataInfo"); }
        }

        public bool ConfirmSaveUserInfo
        {
            get { return GetShowDialog("ConfirmSaveUserInfo"); }
        }

        public bool ConfirmScanMode
        {
            get { return GetShowDialog("ConfirmScanMode"); }
            set { this["[HIDDENDIALOGS]ConfirmScanMode"] = value ? "" : "Yes"; }
        }

        public bool ConfirmSecureTag
        {
            get { return GetShowDialog("ConfirmSecureTag"); }
        }

        public bool ConfirmSignOutMultipleRepositories
        {
            get { return GetShowDialog("ConfirmSignOutMultipleRepositories"); }
        }

        public bool ConfirmUndoCheckout
        {
            get { return GetShowDialog("ConfirmUndoCheckout"); }
        }

        public bool ConfirmVersionDelete
        {
            get { return GetShowDialog("ConfirmVersionDelete"); }
        }

        public bool ConfirmVersionDeleteThis
        {
            get { return GetShowDialog("ConfirmVersionDeleteThis"); }
        }

        public bool ConfirmWarnVersionNoSave
        {
            get { return GetShowDialog("WarnVersionNoSave"); }
        }

        public bool ConfirmWidthChangeInfo
        {
            get { return GetShowDialog("ConfirmWidthChangeInfo"); }
        }

        public int ContextHitsPaneHeight
        {
            get
            {
                int height = StringUtil.GetIntValue(this["[WEBACCESS]Layout-HitsHeight"], 0);
                return height > 0 ? height : 140;
            }
        }

        public bool ConvertPdfAnnotationsOnImport
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ConvertPdfAnnotationsOnImport"]); }
            set { this["[SETTINGS]ConvertPdfAnnotationsOnImport"] = value ? "Yes" : "No"; }
        }

        public bool CopyAccessRightsAlongWithEntry
        {
            get
            {
                return !string.Equals(this["[SETTINGS]CopyACL"], "No", StringComparison.InvariantCultureIgnoreCase);
            }
            set { this["[SETTINGS]CopyACL"] = value ? "Yes" : "No"; }
        }

        public XmlDocument CustomQuickSearchXml
        {
            get { return GetXmlAttribute("[SETTINGS]CustomQuickSearchXml"); }
        }

        public XmlDocument CustomTabs
        {
            get { return GetXmlAttribute("[SETTINGS]CustomTabs"); }
            set { SetXmlAttribute("[SETTINGS]CustomTabs", value == null ? null : value.OuterXml); }
        }

        public AnnotationRestriction DefaultAnnotationState
        {
            get { return GetEnum<AnnotationRestriction>("[SETTINGS]DefaultAnnotationState"); }
            set { this["[SETTINGS]DefaultAnnotationState"] = value.ToString(); }
        }

        public string DefaultBlankDocName
        {
            get { return this["[SETTINGS]DefaultBlankDocName"]; }
            set { this["[SETTINGS]DefaultBlankDocName"] = value; }
        }

        public string DefaultDistanceUnits
        {
            get { return this["[SETTINGS]DefaultDistanceUnits"]; }
            set { this["[SETTINGS]DefaultDistanceUnits"] = value; }
        }

        public string DefaultDocFromPagesName
        {
            get { return this["[SETTINGS]DefaultDocFromPagesName"]; }
            set { this["[SETTINGS]DefaultDocFromPagesName"] = value; }
        }

        public string DefaultEmailFooter
        {
            get { return this["[SETTINGS]DefaultEmailFooter"]; }
        }

        public string DefaultEmailMessage
        {
            get { return this["[SETTINGS]DefaultEmailMessage"]; }
        }

        public string DefaultEmailName
        {
            get { return this["[SETTINGS]DefaultEmailName"]; }
            set { this["[SETTINGS]DefaultEmailName"] = value; }
        }

        public string DefaultImportName
        {
            get { return this["[SETTINGS]DefaultImportName"]; }
            set { this["[SETTINGS]DefaultImportName"] = value; }
        }

        public string DefaultImportProfile
        {
            get { return this["[SETTINGS]DefaultImportProfile"]; }
            set { this["[SETTINGS]DefaultImportProfile"] = value; }
        }

        public string DefaultImportTemplate
        {
            get { return this["[SETTINGS]DefaultImportTemplate"]; }
            set { this["[SETTINGS]DefaultImportTemplate"] = value; }
        }

        public int DefaultImportVolume
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]DefaultImportVolume"], 0); }
            set { this["[SETTINGS]DefaultImportVolume"] = value.ToString(); }
        }

        public string DefaultScanMode
        {
            get { return this["[SETTINGS]DefaultScanMode"]; }
            set { this["[SETTINGS]DefaultScanMode"] = value; }
        }

        public XmlDocument DefaultTabs
        {
            get { return GetXmlAttribute("[SETTINGS]DefaultTabs"); }
        }

        public bool DefaultToCopy
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DefaultToCopy"]); }
            set { this["[SETTINGS]DefaultToCopy"] = value ? "Yes" : "No"; }
        }

        public bool DeleteCounterSignedSignature
        {
            get { return GetShowDialog("DeleteCounterSignedSignature"); }
        }

        public string DocuSignEmail
        {
            get { return this["[SETTINGS]DocuSignEmail"]; }
            set { this["[SETTINGS]DocuSignEmail"] = value; }
        }

        public string DocuSignEmailHash
        {
            get { return this["[SETTINGS]DocuSignEmailHash"]; }
            set { this["[SETTINGS]DocuSignEmailHash"] = value; }
        }

        public string DocuSignUserName
        {
            get { return this["[SETTINGS]DocuSignUserName"]; }
            set { this["[SETTINGS]DocuSignUserName"] = value; }
        }

        public string DocViewerCustomTabs
        {
            get { return this["[SETTINGS]DocViewerCustomTabs"]; }
            set { this["[SETTINGS]DocViewerCustomTabs"] = value; }
        }

        public int DocViewerDefaultZoom
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]DocViewerDefaultZoom"], 0); }
        }

        public bool DocViewerExpandMetadataPane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerExpandMetadataPane"]); }
            set { this["[SETTINGS]DocViewerExpandMetadataPane"] = value ? "Yes" : "No"; }
        }

        public int DocViewerKeepZoomWhenScrolling
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]DocViewerKeepZoomWhenScrolling"], 0); }
        }

        public string DocViewerMetadataSelected
        {
            get { return this["[SETTINGS]DocViewerMetadataSelected"]; }
        }

        public int DocViewerPageDisplayColumnCount
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]DocViewerPageDisplayColumnCount"], 0); }
            set { this["[SETTINGS]DocViewerPageDisplayColumnCount"] = value.ToString(); }
        }

        public bool DocViewerShowAnnotationsView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowAnnotationsView"]); }
            set { this["[SETTINGS]DocViewerShowAnnotationsView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowBusinessProcessView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowBusinessProcessView"]); }
            set { this["[SETTINGS]DocViewerShowBusinessProcessView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowFieldsView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowFieldsView"]); }
            set { this["[SETTINGS]DocViewerShowFieldsView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowHitPreviews
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowHitPreviews"]); }
            set { this["[SETTINGS]DocViewerShowHitPreviews"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowImagePane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowImagePane"]); }
            set { this["[SETTINGS]DocViewerShowImagePane"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowLinksView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowLinksView"]); }
            set { this["[SETTINGS]DocViewerShowLinksView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowMetadataPane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowMetadataPane"]); }
            set { this["[SETTINGS]DocViewerShowMetadataPane"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowMetadataPaneTabletView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowMetadataPaneTabletView"]); }
            set { this["[SETTINGS]DocViewerShowMetadataPaneTabletView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowPropertiesView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowPropertiesView"]); }
            set { this["[SETTINGS]DocViewerShowPropertiesView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowRecordPropertiesView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowRecordPropertiesView"]); }
            set { this["[SETTINGS]DocViewerShowRecordPropertiesView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowSignaturesView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowSignaturesView"]); }
            set { this["[SETTINGS]DocViewerShowSignaturesView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowSocialBPMView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowSocialBPMView"]); }
            set { this["[SETTINGS]DocViewerShowSocialBPMView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowTagsView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowTagsView"]); }
            set { this["[SETTINGS]DocViewerShowTagsView"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowTextPane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowTextPane"]); }
            set { this["[SETTINGS]DocViewerShowTextPane"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowTranscriptPane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowTranscriptPane"]); }
            set { this["[SETTINGS]DocViewerShowTranscriptPane"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowThumbnailPane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowThumbnailPane"]); }
            set { this["[SETTINGS]DocViewerShowThumbnailPane"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowVersionHistory
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowVersionHistory"]); }
            set { this["[SETTINGS]DocViewerShowVersionHistory"] = value ? "Yes" : "No"; }
        }

        public bool DocViewerShowVersionsView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DocViewerShowVersionsView"]); }
            set { this["[SETTINGS]DocViewerShowVersionsView"] = value ? "Yes" : "No"; }
        }

        public int DocViewerThumbnailColumnCount
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]DocViewerThumbnailColumnCount"], 0); }
            set { this["[SETTINGS]DocViewerThumbnailColumnCount"] = value.ToString(); }
        }

        public int DragDropConcurrentUploadLimit
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]DragDropConcurrentUploadLimit"], 0); }
        }

        public bool DragZoom
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]DragZoom"]); }
        }

        public WAUserSettings.EdocViewEnum EdocViewBehavior
        {
            get { return GetEnum<WAUserSettings.EdocViewEnum>("[SETTINGS]EdocViewBehavior"); }
            set { this["[SETTINGS]EdocViewBehavior"] = value.ToString(); }
        }

        public bool EmailAttachFiles
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]EmailAttachFiles"]); }
            set { this["[SETTINGS]EmailAttachFiles"] = value ? "Yes" : "No"; }
        }

        public string EmailAttachLinkMode
        {
            get { return this["[SETTINGS]EmailAttachLinkMode"]; }
            set { this["[SETTINGS]EmailAttachLinkMode"] = value; }
        }

        public EmailFileFormat EmailFileFormat
        {
            get { return GetEnum<EmailFileFormat>("[SETTINGS]EmailFileFormat"); }
            set { this["[SETTINGS]EmailFileFormat"] = value.ToString(); }
        }

        public bool EmailUsingOutlook
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]EmailUsingOutlook"]); }
            set { this["[SETTINGS]EmailUsingOutlook"] = value ? "Yes" : "No"; }
        }

        public bool EnableFolderThumbnails
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]EnableFolderThumbnails"]); }
        }

        public bool EncryptLocalStorage
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]EncryptLocalStorage"]); }
        }

        public bool EnforceNSASuiteB
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]EnforceNSASuiteB"]); }
            set { this["[SETTINGS]EnforceNSASuiteB"] = value ? "Yes" : "No"; }
        }

        public bool Expired
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]Expired"]); }
        }

        public bool ExportAllPagesOfTextAsSingleFile
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportAllPagesOfTextAsSingleFile"]); }
        }

        public bool ExportBriefcaseAnnotations
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseAnnotations"]); }
            set { this["[SETTINGS]ExportBriefcaseAnnotations"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcaseEdocs
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseEdocs"]); }
            set { this["[SETTINGS]ExportBriefcaseEdocs"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcaseImageAndText
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseImageAndText"]); }
            set { this["[SETTINGS]ExportBriefcaseImageAndText"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcaseImages
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseImages"]); }
        }

        public bool ExportBriefcaseIncludeSubfolders
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseIncludeSubfolders"]); }
            set { this["[SETTINGS]ExportBriefcaseIncludeSubfolders"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcasePreserveFolderStructure
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcasePreserveFolderStructure"]); }
            set { this["[SETTINGS]ExportBriefcasePreserveFolderStructure"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcaseRedactImages
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseRedactImages"]); }
            set { this["[SETTINGS]ExportBriefcaseRedactImages"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcaseRMData
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseRMData"]); }
            set { this["[SETTINGS]ExportBriefcaseRMData"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcaseShortcuts
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseShortcuts"]); }
            set { this["[SETTINGS]ExportBriefcaseShortcuts"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcaseSignatures
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseSignatures"]); }
            set { this["[SETTINGS]ExportBriefcaseSignatures"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcaseText
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseText"]); }
        }

        public bool ExportBriefcaseVersionHist
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseVersionHist"]); }
            set { this["[SETTINGS]ExportBriefcaseVersionHist"] = value ? "Yes" : "No"; }
        }

        public bool ExportBriefcaseWorkingCopy
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportBriefcaseWorkingCopy"]); }
            set { this["[SETTINGS]ExportBriefcaseWorkingCopy"] = value ? "Yes" : "No"; }
        }

        public bool ExportEmailAttachLinked
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportEmailAttachLinked"]); }
            set { this["[SETTINGS]ExportEmailAttachLinked"] = value ? "Yes" : "No"; }
        }

        public bool ExportImageConvertPdfAnnotations
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportImageConvertPdfAnnotations"]); }
            set { this["[SETTINGS]ExportImageConvertPdfAnnotations"] = value ? "Yes" : "No"; }
        }

        public WA_Document_Format ExportImageFormat
        {
            get { return GetEnum<WA_Document_Format>("[SETTINGS]ExportImageFormat"); }
            set { this["[SETTINGS]ExportImageFormat"] = value.ToString(); }
        }

        public bool ExportImageIncludeAnnotations
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportImageIncludeAnnotations"]); }
            set { this["[SETTINGS]ExportImageIncludeAnnotations"] = value ? "Yes" : "No"; }
        }

        public bool ExportImageMultipageTiff
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportImageMultipageTiff"]); }
            set { this["[SETTINGS]ExportImageMultipageTiff"] = value ? "Yes" : "No"; }
        }

        public int ExportImagePageNumberLength
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]ExportImagePageNumberLength"], 0); }
        }

        public string ExportImagePagePrefix
        {
            get { return this["[SETTINGS]ExportImagePagePrefix"]; }
        }

        public bool ExportImagePdfA
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportImagePdfA"]); }
            set { this["[SETTINGS]ExportImagePdfA"] = value ? "Yes" : "No"; }
        }

        public bool ExportImagePdfLossless
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportImagePdfLossless"]); }
        }

        public bool ExportIncludeRedacts
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportIncludeRedacts"]); }
            set { this["[SETTINGS]ExportIncludeRedacts"] = value ? "Yes" : "No"; }
        }

        public bool ExportTextSeparateWithPageBreaks
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ExportTextSeparateWithPageBreaks"]); }
        }

        public bool ExtractEdocTextOnImport
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[SETTINGS]EnableEDocTextExtract"]);
            }
            set { this["[SETTINGS]EnableEDocTextExtract"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserCompactView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserCompactView"]); }
            set { this["[SETTINGS]FolderBrowserCompactView"] = value ? "Yes" : "No"; }
        }

        public string FolderBrowserCustomTabs
        {
            get { return this["[SETTINGS]FolderBrowserCustomTabs"]; }
            set { this["[SETTINGS]FolderBrowserCustomTabs"] = value; }
        }

        public string FolderBrowserMetadataSelected
        {
            get { return this["[SETTINGS]FolderBrowserMetadataSelected"]; }
        }

        public bool FolderBrowserShowBPButton
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowBPButton"]); }
            set { this["[SETTINGS]FolderBrowserShowBPButton"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserShowBusinessProcessView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowBusinessProcessView"]); }
            set { this["[SETTINGS]FolderBrowserShowBusinessProcessView"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserShowFieldsView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowFieldsView"]); }
            set { this["[SETTINGS]FolderBrowserShowFieldsView"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserShowFolderPane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowFolderPane"]); }
            set { this["[SETTINGS]FolderBrowserShowFolderPane"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserShowImagePreview
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowImagePreview"]); }
        }

        public bool FolderBrowserShowMetadataPane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowMetadataPane"]); }
            set { this["[SETTINGS]FolderBrowserShowMetadataPane"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserShowMetadataPaneTabletView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowMetadataPaneTabletView"]); }
            set { this["[SETTINGS]FolderBrowserShowMetadataPaneTabletView"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserShowPreviewView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowPreviewView"]); }
            set { this["[SETTINGS]FolderBrowserShowPreviewView"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserShowPropertiesView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowPropertiesView"]); }
            set { this["[SETTINGS]FolderBrowserShowPropertiesView"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserShowRecordPropertiesView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowRecordPropertiesView"]); }
            set { this["[SETTINGS]FolderBrowserShowRecordPropertiesView"] = value ? "Yes" : "No"; }
        }

        public bool FolderBrowserShowSocialBPMView
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderBrowserShowSocialBPMView"]); }
            set { this["[SETTINGS]FolderBrowserShowSocialBPMView"] = value ? "Yes" : "No"; }
        }

        public string FolderListStyle
        {
            get { return this["[SETTINGS]FolderListStyle"]; }
        }

        public bool FolderNotifications
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderNotifications"]); }
            set { this["[SETTINGS]FolderNotifications"] = value ? "Yes" : "No"; }
        }

        public int FolderTreePaneWidth
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]FolderTreePaneWidth"], 0); }
            set { this["[SETTINGS]FolderTreePaneWidth"] = value.ToString(); }
        }

        public bool FolderTreeRootCollapsed
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FolderTreeRootCollapsed"]); }
            set { this["[SETTINGS]FolderTreeRootCollapsed"] = value ? "Yes" : "No"; }
        }

        public bool ForceEdocOpenAsExport
        {
            get
            {
                return StringUtil.IsYesTrueOrOne(this["[WEBACCESS]ForceEDocOpenAsExport"]);
            }
        }

        public bool ForceUncheckSearchSubfolders
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ForceUncheckSearchSubfolders"]); }
            set { this["[SETTINGS]ForceUncheckSearchSubfolders"] = value ? "Yes" : "No"; }
        }

        public bool FullscreenImportDialog
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FullscreenImportDialog"]); }
            set { this["[SETTINGS]FullscreenImportDialog"] = value ? "Yes" : "No"; }
        }

        public int FuzzySearchAltErrorValue
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]FuzzySearchAltErrorValue"], 0); }
            set { this["[SETTINGS]FuzzySearchAltErrorValue"] = value.ToString(); }
        }

        public int FuzzySearchErrorValue
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]FuzzySearchErrorValue"], 0); }
            set { this["[SETTINGS]FuzzySearchErrorValue"] = value.ToString(); }
        }

        public bool FuzzySearchOn
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]FuzzySearchOn"]); }
        }

        public bool GeneratePagesOnPdfImport
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]GeneratePagesOnPdfImport"]); }
            set { this["[SETTINGS]GeneratePagesOnPdfImport"] = value ? "Yes" : "No"; }
        }

        public GeneratePageTypeEnum GeneratePageType
        {
            get { return GetEnum<GeneratePageTypeEnum>("[SETTINGS]GeneratePageType"); }
            set { this["[SETTINGS]GeneratePageType"] = value.ToString(); }
        }

        public bool GroupListingsByEntryType
        {
            get
            {
                return !string.Equals(this["[SETTINGS]ColumnGroupedByFoldersAndDocuments"], "No", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public string ImageSearchHitColor
        {
            get { return this["[SETTINGS]ImageSearchHitColor"]; }
            set { this["[SETTINGS]ImageSearchHitColor"] = value; }
        }

        public int ImportConflictDialog_NonVersioned1
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]ImportConflictDialog_NonVersioned1"], 0); }
            set { this["[SETTINGS]ImportConflictDialog_NonVersioned1"] = value.ToString(); }
        }

        public int ImportConflictDialog_NonVersioned2
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]ImportConflictDialog_NonVersioned2"], 0); }
            set { this["[SETTINGS]ImportConflictDialog_NonVersioned2"] = value.ToString(); }
        }

        public int ImportConflictDialog_Versioned
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]ImportConflictDialog_Versioned"], 0); }
            set { this["[SETTINGS]ImportConflictDialog_Versioned"] = value.ToString(); }
        }

        public string ImportConversionList
        {
            get { return this["[SETTINGS]ImportConversionList"]; }
            set { this["[SETTINGS]ImportConversionList"] = value; }
        }

        public int ImportJpegCompressionQuality
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]ImportJpegCompressionQuality"], 0); }
            set { this["[SETTINGS]ImportJpegCompressionQuality"] = value.ToString(); }
        }

        public int ImportNameConflictOption
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]ImportNameConflictOption"], 0); }
        }

        public int ImportNameConflictVersionControlOption
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]ImportNameConflictVersionControlOption"], 0); }
        }

        public int ImportPreviewPaneWidth
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]ImportPreviewPaneWidth"], 0); }
            set { this["[SETTINGS]ImportPreviewPaneWidth"] = value.ToString(); }
        }

        public bool ImportRecompressToJpeg
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ImportRecompressToJpeg"]); }
        }

        public bool IsObnevioAccount
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]IsObnevioAccount"]); }
        }

        public int JpegPdfCompressionQuality
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]JpegPdfCompressionQuality"], 0); }
            set { this["[SETTINGS]JpegPdfCompressionQuality"] = value.ToString(); }
        }

        public bool KeepPdfFileAfterImport
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[WEBACCESS]KeepPDFAfterImport"]);
            }
            set { this["[WEBACCESS]KeepPDFAfterImport"] = value ? "Yes" : "No"; }
        }

        public string Language
        {
            get { return this["[SETTINGS]Language"]; }
            set { this["[SETTINGS]Language"] = value; }
        }

        public string LastDSTemplateSelected
        {
            get { return this["[SETTINGS]LastDSTemplateSelected"]; }
            set { this["[SETTINGS]LastDSTemplateSelected"] = value; }
        }

        public Client_Fuzzy_Type LastFuzzySearchType
        {
            get { return GetEnum<Client_Fuzzy_Type>("[SETTINGS]LastFuzzySearchType"); }
            set { this["[SETTINGS]LastFuzzySearchType"] = value.ToString(); }
        }

        public string LastRecycleBinSearchBlocks
        {
            get { return this["[SETTINGS]LastRecycleBinSearchBlocks"]; }
            set { this["[SETTINGS]LastRecycleBinSearchBlocks"] = value; }
        }

        public string LastSearchBlocks
        {
            get { return this["[SETTINGS]LastSearchBlocks"]; }
            set { this["[SETTINGS]LastSearchBlocks"] = value; }
        }

        public int LeftPanelWidth
        {
            get
            {
                int width = StringUtil.GetIntValue(this["[WEBACCESS]Layout-LPWidth"], 0);
                return width > 0 ? width : 300;
            }
        }

        public int LengthOfContextHitLine
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]LengthOfContextHitLine"], 0); }
            set { this["[SETTINGS]LengthOfContextHitLine"] = value.ToString(); }
        }

        public bool LimitResultsForTextSearch
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]LimitResultsForTextSearch"]); }
            set { this["[SETTINGS]LimitResultsForTextSearch"] = value ? "Yes" : "No"; }
        }

        public bool LinkNewAnnotations
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]LinkNewAnnotations"]); }
        }

        public bool ListenForNotifications
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ListenForNotifications"]); }
            set { this["[SETTINGS]ListenForNotifications"] = value ? "Yes" : "No"; }
        }

        public string Locale
        {
            get { return this["[SETTINGS]Locale"]; }
            set { this["[SETTINGS]Locale"] = value; }
        }

        public string LocalStoragePassword
        {
            get { return this["[SETTINGS]LocalStoragePassword"]; }
        }

        public int LocalStorageTimeoutInHours
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]LocalStorageTimeoutInHours"], 0); }
        }

        public bool LockedDownAnnotationsToolbar
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]LockedDownAnnotationsToolbar"]); }
        }

        public bool LockedDownBrowseToolbar
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]LockedDownBrowseToolbar"]); }
        }

        public bool LockedDownDocViewerToolbar
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]LockedDownDocViewerToolbar"]); }
        }

        public bool LockedDownRecordToolbar
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]LockedDownRecordToolbar"]); }
        }

        public bool LockedDownPageGenerationQuality
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]LockedDownPageGenerationQuality"]); }
        }

        public int MaxDropDownLength
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]MaxDropDownLength"], 0); }
        }

        public int MaxDynamicFieldResults
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]MaxDynamicFieldResults"], 0); }
        }

        public int MaxDynamicList
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]MaxDynamicList"], 0); }
        }

        public int MaxResultsForFullTextSearch
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]MaxResultsForFullTextSearch"], 0); }
            set { this["[SETTINGS]MaxResultsForFullTextSearch"] = value.ToString(); }
        }

        public string MessageImportAttachmentLinkType
        {
            get { return this["[SETTINGS]MessageImportAttachmentLinkType"]; }
            set { this["[SETTINGS]MessageImportAttachmentLinkType"] = value; }
        }

        public string MessageImportDistributionListLinkType
        {
            get { return this["[SETTINGS]MessageImportDistributionListLinkType"]; }
            set { this["[SETTINGS]MessageImportDistributionListLinkType"] = value; }
        }

        public int MessageImportOptionFlags
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]MessageImportOptionFlags"], 0); }
        }

        public string MessageImportTemplate
        {
            get { return this["[SETTINGS]MessageImportTemplate"]; }
            set { this["[SETTINGS]MessageImportTemplate"] = value; }
        }

        public bool MessageImportUseParentFolderTemplate
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]MessageImportUseParentFolderTemplate"]); }
            set { this["[SETTINGS]MessageImportUseParentFolderTemplate"] = value ? "Yes" : "No"; }
        }

        public int MetadataPaneWidth
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]MetadataPaneWidth"], 0); }
            set { this["[SETTINGS]MetadataPaneWidth"] = value.ToString(); }
        }

        public int MetadataPaneWidthDocViewer
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]MetadataPaneWidthDocViewer"], 0); }
            set { this["[SETTINGS]MetadataPaneWidthDocViewer"] = value.ToString(); }
        }

        public bool MetadataShowTokenPicker
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]MetadataShowTokenPicker"]); }
            set { this["[SETTINGS]MetadataShowTokenPicker"] = value ? "Yes" : "No"; }
        }

        public int MobileDocViewerPageDisplayColumnCount
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]MobileDocViewerPageDisplayColumnCount"], 0); }
            set { this["[SETTINGS]MobileDocViewerPageDisplayColumnCount"] = value.ToString(); }
        }

        public int NotificationTimeLimit
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]NotificationTimeLimit"], 0); }
            set { this["[SETTINGS]NotificationTimeLimit"] = value.ToString(); }
        }

        public bool OcrDecolumnize
        {
            get
            {
                return StringUtil.IsNoFalseOrZero(this["[OCR]ForceSingleColumn"]);
            }
            set { this["[OCR]ForceSingleColumn"] = value ? "No" : "Yes"; }
        }

        public bool OcrDeskew
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[LFImageCleanup]Deskew"]);
            }
            set { this["[LFImageCleanup]Deskew"] = value ? "Yes" : "No"; }
        }

        public bool OcrDespeckle
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[LFImageCleanup]Despeckle"]);
            }
            set { this["[LFImageCleanup]Despeckle"] = value ? "Yes" : "No"; }
        }

        public bool OcrHorizLineRemoval
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[LFImageCleanup]HorizLineRemoval"]);
            }
            set { this["[LFImageCleanup]HorizLineRemoval"] = value ? "Yes" : "No"; }
        }

        public string OcrLanguageName
        {
            get
            {
                return this["[OCR]Language"];
            }
            set { this["[OCR]Language"] = value; }
        }

        public string OcrLanguageTag
        {
            get
            {
                string tag = this["[OCR]LanguageIETF"];
                if (!string.IsNullOrEmpty(tag))
                {
                    return tag;
                }
                string language = this["[OCR]Language"];
                return string.IsNullOrEmpty(language) ? "en" : Obnevio.WebAccess.Resources.OCRLocalizationUtil.GetIETFTag(language);
            }
            set { this["[OCR]LanguageIETF"] = value; }
        }

        public int OcrLineRemovalCharProtection
        {
            get
            {
                return StringUtil.GetIntValue(this["[LFImageCleanup]LineRemovalCharProtection"], 1);
            }
            set { this["[LFImageCleanup]LineRemovalCharProtection"] = value.ToString(); }
        }

        public int OcrMixedFileChoice
        {
            get
            {
                return StringUtil.GetIntValue(this["[Settings]OCRConflict"], 0);
            }
            set { this["[Settings]OCRConflict"] = value.ToString(); }
        }

        public int OcrOptimization
        {
            get
            {
                return StringUtil.GetIntValue(this["[OCR]Optimization"], 1);
            }
            set { this["[OCR]Optimization"] = value.ToString(); }
        }

        public bool OcrPerformImageEnhancement
        {
            get
            {
                return string.Equals(this["[OCR]UseFormFix"], "2");
            }
            set { this["[OCR]UseFormFix"] = value ? "2" : "0"; }
        }

        public bool OcrRotateImage
        {
            get
            {
                return StringUtil.IsYesTrueOrOne(this["[LFImageCleanup]Rotate"]);
            }
            set { this["[LFImageCleanup]Rotate"] = value ? "Yes" : "No"; }
        }

        public int OcrRotationType
        {
            get
            {
                int rotation = StringUtil.GetIntValue(this["[LFImageCleanup]RotateType"], 0);
                return rotation == 90 || rotation == 180 || rotation == 270 ? rotation : 0;
            }
            set { this["[LFImageCleanup]RotateType"] = value.ToString(); }
        }

        public int OcrSpeckleSize
        {
            get
            {
                return StringUtil.GetIntValue(this["[LFImageCleanup]SpeckleSize"], 2);
            }
            set { this["[LFImageCleanup]SpeckleSize"] = value.ToString(); }
        }

        public bool OcrVertLineRemoval
        {
            get
            {
                return !StringUtil.IsNoFalseOrZero(this["[LFImageCleanup]VertLineRemoval"]);
            }
            set { this["[LFImageCleanup]VertLineRemoval"] = value ? "Yes" : "No"; }
        }

        public bool OpenDocImmediatelyAfterStartingVersionTracking
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenDocImmediatelyAfterStartingVersionTracking"]); }
        }

        public bool OpenEdocReadOnly
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenEdocReadOnly"]); }
        }

        public bool OpenEdocsUsingWebDAV
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenEdocsUsingWebDAV"]); }
        }

        public int OpenEntriesSimultaneousMax
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]OpenEntriesSimultaneousMax"], 0); }
        }

        public bool OpenIfOneSearchResult
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenIfOneSearchResult"]); }
            set { this["[SETTINGS]OpenIfOneSearchResult"] = value ? "Yes" : "No"; }
        }

        public bool OpenInPdfViewer
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenInPdfViewer"]); }
            set { this["[SETTINGS]OpenInPdfViewer"] = value ? "Yes" : "No"; }
        }

        public bool OpenPagelessWithMetadataDialog
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenPagelessWithMetadataDialog"]); }
        }

        public bool OpenPdfReadOnly
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenPdfReadOnly"]); }
        }

        public bool OpenPdfUsingWebDAV
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OpenPdfUsingWebDAV"]); }
        }

        public bool OverrideBrowserControlF
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]OverrideBrowserControlF"]); }
            set { this["[SETTINGS]OverrideBrowserControlF"] = value ? "Yes" : "No"; }
        }

        public bool PageScrolling
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]PageScrolling"]); }
        }

        public bool PdfSuperCompression
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]PdfSuperCompression"]); }
            set { this["[SETTINGS]PdfSuperCompression"] = value ? "Yes" : "No"; }
        }

        public string PdfTextExtractMethod
        {
            get
            {
                return this["[WEBACCESS]PDFTextExtractMethod"];
            }
        }

        public string PdfViewerDefaultZoom
        {
            get { return this["[SETTINGS]PdfViewerDefaultZoom"]; }
        }

        public bool PersistAnnotationTools
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]PersistAnnotationTools"]); }
        }

        public int PreviewHeight
        {
            get
            {
                int height = StringUtil.GetIntValue(this["[WEBACCESS]Layout-PreviewHeight"], 0);
                return height > 0 ? height : 250;
            }
        }

        public bool PromptDownloadOfficePlugin
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]PromptDownloadOfficePlugin"]); }
        }

        public bool PromptUserAboutWebtoolsAgent
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]PromptUserAboutWebtoolsAgent"]); }
            set { this["[SETTINGS]PromptUserAboutWebtoolsAgent"] = value ? "Yes" : "No"; }
        }

        public string QuickSearchEveryoneKeywordFlags
        {
            get { return this["[SETTINGS]QuickSearchEveryoneKeywordFlags"]; }
            set { this["[SETTINGS]QuickSearchEveryoneKeywordFlags"] = value; }
        }

        public string QuickSearchKeywordFlags
        {
            get { return this["[SETTINGS]QuickSearchKeywordFlags"]; }
            set { this["[SETTINGS]QuickSearchKeywordFlags"] = value; }
        }

        public bool QuickSearchWithinFolders
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]QuickSearchWithinFolders"]); }
        }

        public int RecentDocumentLimit
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]RecentDocumentLimit"], 0); }
            set { this["[SETTINGS]RecentDocumentLimit"] = value.ToString(); }
        }

        public int RecentFolderLimit
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]RecentFolderLimit"], 0); }
            set { this["[SETTINGS]RecentFolderLimit"] = value.ToString(); }
        }

        public int StandardColorDocument
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]StandardColorDocument"], 0); }
            set { this["[SETTINGS]StandardColorDocument"] = value.ToString(); }
        }

        public int HighQualityColorDocument
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]HighQualityColorDocument"], 0); }
            set { this["[SETTINGS]HighQualityColorDocument"] = value.ToString(); }
        }

        public bool reducePaddingMetadataPane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]reducePaddingMetadataPane"]); }
            set { this["[SETTINGS]reducePaddingMetadataPane"] = value ? "Yes" : "No"; }
        }

        public bool RememberSearchBlocks
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]RememberSearchBlocks"]); }
            set { this["[SETTINGS]RememberSearchBlocks"] = value ? "Yes" : "No"; }
        }

        public string ReplaceRedactedTextWith
        {
            get { return this["[SETTINGS]ReplaceRedactedTextWith"]; }
        }

        public GenerateReportListingType ReportListingType
        {
            get { return GetEnum<GenerateReportListingType>("[SETTINGS]ReportListingType"); }
            set { this["[SETTINGS]ReportListingType"] = value.ToString(); }
        }

        public bool RetainEdocFileExtensions
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]RetainEdocFileExtensions"]); }
            set { this["[SETTINGS]RetainEdocFileExtensions"] = value ? "Yes" : "No"; }
        }

        public bool SavedPaneSettings
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SavedPaneSettings"]); }
            set { this["[SETTINGS]SavedPaneSettings"] = value ? "Yes" : "No"; }
        }

        public bool SavedPaneSettingsDocViewer
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SavedPaneSettingsDocViewer"]); }
            set { this["[SETTINGS]SavedPaneSettingsDocViewer"] = value ? "Yes" : "No"; }
        }

        public bool Search_AccentSensitive
        {
            get
            {
                return !SearchCollationRule.Contains("AI");
            }
        }

        public bool SearchCheckVolumeRights
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SearchCheckVolumeRights"]); }
            set { this["[SETTINGS]SearchCheckVolumeRights"] = value ? "Yes" : "No"; }
        }

        public string SearchCollationRule
        {
            get
            {
                return this["[SETTINGS]SearchCollationRule"] ?? string.Empty;
            }
            set { this["[SETTINGS]SearchCollationRule"] = value; }
        }

        public string SearchDefaultKeywordRequirement
        {
            get { return this["[SETTINGS]SearchDefaultKeywordRequirement"]; }
            set { this["[SETTINGS]SearchDefaultKeywordRequirement"] = value; }
        }

        public bool SearchDisplayResolveShortcuts
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SearchDisplayResolveShortcuts"]); }
            set { this["[SETTINGS]SearchDisplayResolveShortcuts"] = value ? "Yes" : "No"; }
        }

        public bool SearchDisplayReturnLatestInLinkGroup
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SearchDisplayReturnLatestInLinkGroup"]); }
            set { this["[SETTINGS]SearchDisplayReturnLatestInLinkGroup"] = value ? "Yes" : "No"; }
        }

        public bool SearchIncludeRootWordVariants
        {
            get
            {
                return StringUtil.IsYesTrueOrOne(this["[SETTINGS]EnableStemming"]) || string.IsNullOrEmpty(this["[SETTINGS]EnableStemming"]);
            }
            set { this["[SETTINGS]EnableStemming"] = value ? "Yes" : "No"; }
        }

        public bool SearchOnlyLogicalVolumes
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SearchOnlyLogicalVolumes"]); }
            set { this["[SETTINGS]SearchOnlyLogicalVolumes"] = value ? "Yes" : "No"; }
        }

        public bool SearchPartialMatches
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SearchPartialMatches"]); }
            set { this["[SETTINGS]SearchPartialMatches"] = value ? "Yes" : "No"; }
        }

        public bool SearchUseDefaultCollation
        {
            get
            {
                return StringUtil.IsYesTrueOrOne(this["[SETTINGS]UseDefaultCollation"]) || string.IsNullOrEmpty(this["[SETTINGS]SearchCollationRule"]);
            }
            set { this["[SETTINGS]UseDefaultCollation"] = value ? "Yes" : "No"; }
        }

        public string SelectedEveryoneQuickSearches
        {
            get { return this["[SETTINGS]SelectedEveryoneQuickSearches"]; }
            set { this["[SETTINGS]SelectedEveryoneQuickSearches"] = value; }
        }

        public string SelectedQuickSearches
        {
            get { return this["[SETTINGS]SelectedQuickSearches"]; }
            set { this["[SETTINGS]SelectedQuickSearches"] = value; }
        }

        public bool ShowContextHits
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowContextHits"]); }
            set { this["[SETTINGS]ShowContextHits"] = value ? "Yes" : "No"; }
        }

        public bool ShowImportPreview
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowImportPreview"]); }
            set { this["[SETTINGS]ShowImportPreview"] = value ? "Yes" : "No"; }
        }

        public bool ShowListingFilter
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowListingFilter"]); }
            set { this["[SETTINGS]ShowListingFilter"] = value ? "Yes" : "No"; }
        }

        public bool showLocalizedNameOnly
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]showLocalizedNameOnly"]); }
            set { this["[SETTINGS]showLocalizedNameOnly"] = value ? "Yes" : "No"; }
        }

        public bool ShowMetadataDialogOnImport
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowMetadataDialogOnImport"]); }
            set { this["[SETTINGS]ShowMetadataDialogOnImport"] = value ? "Yes" : "No"; }
        }

        public bool ShowMetadataForFocusedEntry
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowMetadataForFocusedEntry"]); }
        }

        public bool ShowMetadataForFolderPane
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowMetadataForFolderPane"]); }
        }

        public bool ShowMetadataForMultiSelect
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowMetadataForMultiSelect"]); }
        }

        public bool ShowMetadataForSingleSelect
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowMetadataForSingleSelect"]); }
        }

        public bool ShowOnlyLatestDocInLinkGroup
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowOnlyLatestDocInLinkGroup"]); }
        }

        public bool ShowRankedSearchResults
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ShowRankedSearchResults"]); }
            set { this["[SETTINGS]ShowRankedSearchResults"] = value ? "Yes" : "No"; }
        }

        public bool SignBriefcaseOnExport
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SignBriefcaseOnExport"]); }
            set { this["[SETTINGS]SignBriefcaseOnExport"] = value ? "Yes" : "No"; }
        }

        public bool SignOnImport
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SignOnImport"]); }
            set { this["[SETTINGS]SignOnImport"] = value ? "Yes" : "No"; }
        }

        public bool SignOutOfAllRepositories
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]SignOutOfAllRepositories"]); }
            set { this["[SETTINGS]SignOutOfAllRepositories"] = value ? "Yes" : "No"; }
        }

        public bool StreamMedia
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]StreamMedia"]); }
            set { this["[SETTINGS]StreamMedia"] = value ? "Yes" : "No"; }
        }

        public XmlDocument TabOrder
        {
            get { return GetXmlAttribute("[SETTINGS]TabOrder"); }
            set { SetXmlAttribute("[SETTINGS]TabOrder", value == null ? null : value.OuterXml); }
        }

        public int TextPaneWidthDocViewer
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]TextPaneWidthDocViewer"], 0); }
            set { this["[SETTINGS]TextPaneWidthDocViewer"] = value.ToString(); }
        }

        public string TimeZone
        {
            get { return this["[SETTINGS]TimeZone"]; }
            set { this["[SETTINGS]TimeZone"] = value; }
        }

        public XmlDocument ToolsetAnnotations
        {
            get { return GetXmlAttribute("[SETTINGS]ToolsetAnnotations"); }
            set { SetXmlAttribute("[SETTINGS]ToolsetAnnotations", value == null ? null : value.OuterXml); }
        }

        public XmlDocument ToolsetDocumentViewer
        {
            get { return GetXmlAttribute("[SETTINGS]ToolsetDocumentViewer"); }
            set { SetXmlAttribute("[SETTINGS]ToolsetDocumentViewer", value == null ? null : value.OuterXml); }
        }

        public XmlDocument ToolsetFolderBrowser
        {
            get { return GetXmlAttribute("[SETTINGS]ToolsetFolderBrowser"); }
            set { SetXmlAttribute("[SETTINGS]ToolsetFolderBrowser", value == null ? null : value.OuterXml); }
        }

        public XmlDocument ToolsetRecordManagement
        {
            get { return GetXmlAttribute("[SETTINGS]ToolsetRecordManagement"); }
            set { SetXmlAttribute("[SETTINGS]ToolsetRecordManagement", value == null ? null : value.OuterXml); }
        }

        public XmlDocument ToolsetXml
        {
            get { return GetXmlAttribute("[SETTINGS]ToolsetXml"); }
            set { SetXmlAttribute("[SETTINGS]ToolsetXml", value == null ? null : value.OuterXml); }
        }

        public bool TreeAutoExpand
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]TreeAutoExpand"]); }
            set { this["[SETTINGS]TreeAutoExpand"] = value ? "Yes" : "No"; }
        }

        public Client_Fuzzy_Type TypeOfFuzzySearch
        {
            get { return GetEnum<Client_Fuzzy_Type>("[SETTINGS]TypeOfFuzzySearch"); }
            set { this["[SETTINGS]TypeOfFuzzySearch"] = value.ToString(); }
        }

        public bool UseDocIconsForEdocs
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]UseDocIconsForEdocs"]); }
        }

        public bool UseIFilterPdfTextExtract
        {
            get
            {
                return !UseNativePdfTextExtract;
            }
        }

        public bool UseNativePdfTextExtract
        {
            get
            {
                return !string.Equals(this["[WEBACCESS]PDFTextExtractMethod"], "ifilter");
            }
        }

        public string UserEmailAddress
        {
            get { return this["[SETTINGS]UserEmailAddress"]; }
            set { this["[SETTINGS]UserEmailAddress"] = value; }
        }

        public bool WaitToUpdate
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]WaitToUpdate"]); }
            set { this["[SETTINGS]WaitToUpdate"] = value ? "Yes" : "No"; }
        }

        public int WarnIfEmailAttachmentSizeIsAbove
        {
            get { return StringUtil.GetIntValue(this["[SETTINGS]WarnIfEmailAttachmentSizeIsAbove"], 0); }
            set { this["[SETTINGS]WarnIfEmailAttachmentSizeIsAbove"] = value.ToString(); }
        }

        public bool WarnVersionDeleteNoSave
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]WarnVersionDeleteNoSave"]); }
        }

        public bool WarnVersionRevertNoSave
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]WarnVersionRevertNoSave"]); }
        }

        public bool WarnVersionStartTracking
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]WarnVersionStartTracking"]); }
        }

        public bool ZoomKeepPointFocused
        {
            get { return StringUtil.IsYesTrueOrOne(this["[SETTINGS]ZoomKeepPointFocused"]); }
        }
    }
}
