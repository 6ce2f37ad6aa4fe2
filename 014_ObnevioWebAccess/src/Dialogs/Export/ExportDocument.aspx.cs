/*
 * Builds the option set for the export/download dialog and hands it to the Angular master page as
 * DialogData. The selection comes from the "i" query parameter as comma-separated entry ids, with
 * optional per-entry version ids from "v". A single selection is either a document, whose page
 * statistics decide the offered formats, a folder, or a reserved virtual folder given by a
 * non-positive id. A multiple selection combines the statistics of every document into "any has"
 * and "all have" flags. Those flags decide which formats appear, whether the contents count as
 * mixed, and which format is preselected from the user's saved ExportImageFormat.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Controls91;
using Obnevio.WebAccess.Common.UtilControls;

namespace Obnevio.WebAccess.Dialogs.Export
{
    /// <summary>
    /// Summary description for ExportDocument.
    /// </summary>
    public class ExportDocument: AngularDialog
    {
        /// <summary>
        /// These expose the integer values of the TIFF G4 and two-color PNG formats as public
        /// fields of the page.
        /// </summary>
        public readonly int TIFF_BW = (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFG4;
        public readonly int PNG_BW = (int)WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG;


        protected System.Web.UI.HtmlControls.HtmlGenericControl MainForm;
        protected Obnevio.WebAccess.Controls91.WatermarkSelection Watermarks;
        protected Localizer Localizer2;
        protected Localizer Localizer5;
        protected Localizer Localizer1;

        /// <summary>
        /// Serializable dialog model passed to the client through Master.DialogData. exportOptions
        /// is the list of offered formats as (localized label, format value) pairs, and
        /// exportFormat is the preselected pair.
        /// </summary>
        [Serializable]
        private class DialogOptions
        {
            public KeyValuePair<string, int> exportFormat { get; set; }
            public KeyValuePair<string, int>[] exportOptions { get; set; }
            public int pageCount { get; set; }
            public bool isColorImage { get; set; }
            public bool isPdfA { get; set; }
            public string pageRange { get; set; }
            public bool hasEfile { get; set; }
            public bool hasPdf { get; set; }
            public bool hasText { get; set; }
            public bool hasImage { get; set; }
            public string entryName { get; set; }
            public bool hasFolder { get; set; }
            public bool allFolder { get; set; }
            public bool mixedContents { get; set; }
            public ExportFolderContentsOptions exportFolderContentsOptions { get; set; }
        }

        /// <summary>
        /// Exceptions anywhere in the load are logged and rethrown, including a non-numeric id in
        /// "i" or "v", which makes Int32.Parse throw.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                DialogOptions data = new DialogOptions();
                DocumentInfo docInfo = null;

                MainForm.Style["display"] = "";

                string repositoryName = this.Request["r"];
                WARepository repositoryData = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repositoryName, false);

                // Without the Export feature right, the request is transferred to the error page
                // with the insufficient-rights message. Server.Transfer ends the current request,
                // so the code below does not run.
                if (!repositoryData.SessionAdapter.HasAllFeatureRights(RepositoryAccess.FeatureRights.Export))
                {
                    Server.Transfer("~/Error.aspx?err=" + StringTable.GetString("ACTION_INSUFFICIENT_RIGHTS_ERROR"));
                }

                // For example, i=12,15 gives [12, 15]. An empty item, as in "12,,15", fails to
                // parse and throws.
                int[] selectedEntryIds = Array.ConvertAll<string, int>(Request["i"].Split(','), new Converter<string, int>(Int32.Parse));

                int[] filterVersionIds = null;
                string versionIds = Request["v"];
                if (!string.IsNullOrEmpty(versionIds))
                {
                    filterVersionIds = Array.ConvertAll<string, int>(versionIds.Split(','), new Converter<string, int>(Int32.Parse));
                }

                var settings = repositoryData.SettingsCache.GetUserSettings(repositoryData, true);

                // The folder-export options are loaded from the same user settings object that
                // later supplies the saved image format.
                data.exportFolderContentsOptions = new ExportFolderContentsOptions();
                data.exportFolderContentsOptions.LoadFromUserSettings(settings);

                // For a single entry, the full list of eight formats is built first. It stays in
                // place for folders and reserved folders, while a document replaces it below with
                // a list based on its page counts.
                if (selectedEntryIds.Length == 1)
                {
                    int selectedId = selectedEntryIds[0];

                    int selectedIndex = 0;
                    var options = new List<KeyValuePair<string, int>>();
                    options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_PDF"), (int)WA_Document_Format.DOCUMENT_FORMAT_PDF));
                    options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFJPEG"), (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG));
                    options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFG4"), (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFG4));
                    options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFLZW"), (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW));
                    options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_BMP"), (int)WA_Document_Format.DOCUMENT_FORMAT_BMP));
                    options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_PNG"), (int)WA_Document_Format.DOCUMENT_FORMAT_PNG));
                    options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_2_COLOR_PNG"), (int)WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG));
                    options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_JPEG"), (int)WA_Document_Format.DOCUMENT_FORMAT_JPEG));
                    data.exportOptions = options.ToArray();

                    WA_Document_Format currentExportImageSetting = settings.ExportImageFormat;
                    // The last option whose value equals the saved format wins; with no match,
                    // index 0 (PDF) stays selected. A saved TIFF G4 gives index 2 here.
                    for (int i = 0; i < options.Count; i++)
                    {
                        if (options[i].Value == (int)currentExportImageSetting)
                        {
                            selectedIndex = i;
                        }
                    }

                    // This guards the empty list: with no options, selectedIndex 0 is not less
                    // than Count 0, so exportFormat keeps its default.
                    if (selectedIndex < options.Count)
                    {
                        data.exportFormat = options[selectedIndex];
                    }

                    if (selectedId > 0)
                    {
                        // A single selection uses only the first version id, if one was given.
                        int? version = (filterVersionIds != null && filterVersionIds.Length > 0) ? (int?)filterVersionIds[0] : null;

                        EntryInfo selectedEntry = repositoryData.OpenEntries.GetEntry(selectedId, Common.Util.OpenOption.Normal, Common.Util.ShortcutOption.FollowShortcut);
                        if (selectedEntry.EntryType != EntryType.Folder && selectedEntry.EntryType != EntryType.RecordSeries)
                        {
                            docInfo = (DocumentInfo)selectedEntry;

                            int pageCount = 0;
                            int imagePageCount = 0;
                            int textPageCount = 0;

                            // Version statistics are used only for a positive version on a
                            // versioned document. If the cache returns null, all counts stay 0 and
                            // hasEfile stays false, so only the remaining flags below describe the
                            // document.
                            if (version.HasValue && version > 0 && docInfo.IsUnderVersionControl == true)
                            {
                                var diVersionHistory = repositoryData.VersionHistoryCache.GetVersionStatistics(docInfo, (int)version);
                                var statistics = diVersionHistory;
                                if (statistics != null)
                                {
                                    pageCount = statistics.PageCount;
                                    imagePageCount = statistics.ImagePageCount;
                                    textPageCount = statistics.TextPageCount;
                                    data.hasEfile = statistics.ElecDocumentSize > 0 ? true : false;
                                }
                            }
                            else
                            {
                                pageCount = docInfo.PageCount;
                                DocumentStatistics statistics = docInfo.GetStatistics();
                                imagePageCount = statistics.ImagePageCount;
                                textPageCount = statistics.TextPageCount;
                                data.hasEfile = docInfo.IsElectronicDocument;
                            }

                            // The extension is compared, lower-cased, to "pdf" with no leading
                            // dot.
                            data.hasPdf = String.Compare(docInfo.Extension.ToLower(), "pdf") == 0;
                            data.hasText = textPageCount > 0;
                            data.hasImage = imagePageCount > 0;
                            data.pageCount = pageCount;
                            data.isPdfA = IsPDFA(repositoryName);
                            data.isColorImage = isColorImage(docInfo);
                            data.entryName = docInfo.Name;
                            data.hasFolder = false;
                            data.allFolder = false;

                            // The option list is rebuilt for the document. PDF is offered only
                            // when it has pages, and the seven image formats only when it has
                            // image pages. A document with zero pages therefore gets an empty list
                            // and no preselected format.
                            selectedIndex = 0;
                            options = new List<KeyValuePair<string, int>>();
                            if (pageCount > 0)
                            {
                                options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_PDF"), (int)WA_Document_Format.DOCUMENT_FORMAT_PDF));
                            }
                            if (imagePageCount > 0)
                            {
                                options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFJPEG"), (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG));
                                options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFG4"), (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFG4));
                                options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFLZW"), (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW));
                                options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_BMP"), (int)WA_Document_Format.DOCUMENT_FORMAT_BMP));
                                options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_PNG"), (int)WA_Document_Format.DOCUMENT_FORMAT_PNG));
                                options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_2_COLOR_PNG"), (int)WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG));
                                options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_JPEG"), (int)WA_Document_Format.DOCUMENT_FORMAT_JPEG));
                            }
                            data.exportOptions = options.ToArray();
                            currentExportImageSetting = settings.ExportImageFormat;
                            for (int i = 0; i < options.Count; i++)
                            {
                                if (options[i].Value == (int)currentExportImageSetting)
                                {
                                    selectedIndex = i;
                                }
                            }

                            if (selectedIndex < options.Count)
                            {
                                data.exportFormat = options[selectedIndex];
                            }

                            // The watermark selector is bound to this one document.
                            Watermarks.RepositoryName = repositoryName;
                            Watermarks.EntryId = selectedId;
                        }
                        else
                        {
                            data.hasFolder = true;
                            data.allFolder = true;
                            data.entryName = selectedEntry.Name;

                            // The entry with id 1 is shown under the repository's display name
                            // instead of its own name.
                            if (selectedEntry.Id == 1)
                            {
                                data.entryName = repositoryData.DisplayName;
                            }
                        }
                    }
                    else
                    {
                        // Non-positive ids stand for the reserved virtual folders below. Any other
                        // non-positive id throws, and OnLoad logs and rethrows the exception.
                        data.hasFolder = true;

                        if (selectedId == (int)Common.Util.Reserved_Entry.SEARCH_FOLDER)
                        {
                            data.entryName = StringTable.GetString("SEARCH_RESULTS");
                        }
                        else if (selectedId == (int)Common.Util.Reserved_Entry.STARRED_ITEMS_FOLDER)
                        {
                            data.entryName = StringTable.GetString("STARRED_ITEMS");
                        }
                        else if (selectedId == (int)Common.Util.Reserved_Entry.RECORDS_SUBVIEW_FOLDER)
                        {
                            // The records subview comes from the "sv" query parameter and is
                            // turned into a friendly name for the title.
                            var recordsViewStr = this.Request["sv"];
                            Common.Listings.RecordsSubview recordsView = Common.Listings.ParseRecordsSubview(recordsViewStr);
                            data.entryName = Common.Listings.GetRecordsSubviewFriendlyName(recordsView);
                        }
                        else
                        {
                            throw new Exception("Invalid entry ID");
                        }
                    }
                }
                else
                {
                    // For a multiple selection, the per-document fields are reset. allFolder
                    // starts true and is cleared by the first document found.
                    data.hasEfile = false;
                    data.hasPdf = false;
                    data.hasText = false;
                    data.hasImage = false;
                    data.pageCount = 0;
                    data.isPdfA = false;
                    data.isColorImage = false;
                    data.entryName = "";
                    data.allFolder = true;

                    // Each isXEnabled flag means that every document so far has X (AND). Each hasX
                    // flag means that at least one has X (OR). Folders set hasPdf, hasText and
                    // hasEfile but leave the enabled flags untouched.
                    bool isPdfEnabled = true;
                    bool hasPdf = false;
                    bool isImageEnabled = true;
                    bool hasImage = false;
                    bool isTextEnabled = true;
                    bool hasText = false;
                    bool isEfileEnabled = true;
                    bool hasEfile = false;
                    for (int i = 0; i < selectedEntryIds.Length; i++)
                    {
                        EntryInfo eiEntry = repositoryData.OpenEntries.GetEntry(selectedEntryIds[i], Common.Util.OpenOption.Normal, Common.Util.ShortcutOption.FollowShortcut);
                        if (eiEntry.EntryType != EntryType.Folder && eiEntry.EntryType != EntryType.RecordSeries)
                        {
                            data.allFolder = false;
                            docInfo = (DocumentInfo)eiEntry;

                            int pageCount = 0;
                            int imagePageCount = 0;
                            int textPageCount = 0;

                            // Version ids are matched to entry ids by position. With i=10,11 and
                            // v=3, entry 10 uses version 3 and entry 11 uses no version.
                            int? version = (filterVersionIds != null && filterVersionIds.Length >= i+1 ) ? (int?)filterVersionIds[i] : null;

                            if (version.HasValue && version > 0 && docInfo.IsUnderVersionControl == true)
                            {
                                var diVersionHistory = repositoryData.VersionHistoryCache.GetVersionStatistics(docInfo, (int)version);
                                var statistics = diVersionHistory;
                                if (statistics != null)
                                {
                                    pageCount = statistics.PageCount;
                                    imagePageCount = statistics.ImagePageCount;
                                    textPageCount = statistics.TextPageCount;
                                    isEfileEnabled = isEfileEnabled && statistics.ElecDocumentSize > 0 ? true : false;
                                    hasEfile = hasEfile || statistics.ElecDocumentSize > 0 ? true : false;
                                }
                            }
                            else
                            {
                                pageCount = docInfo.PageCount;
                                DocumentStatistics statistics = docInfo.GetStatistics();
                                imagePageCount = statistics.ImagePageCount;
                                textPageCount = statistics.TextPageCount;
                                isEfileEnabled = isEfileEnabled && docInfo.IsElectronicDocument;
                                hasEfile = hasEfile || docInfo.IsElectronicDocument;
                            }


                            isPdfEnabled = isPdfEnabled && pageCount > 0;
                            hasPdf = hasPdf || pageCount > 0;
                            isImageEnabled = isImageEnabled && imagePageCount > 0;
                            hasImage = hasImage || imagePageCount > 0;
                            isTextEnabled = isTextEnabled && textPageCount > 0;
                            hasText = hasText || textPageCount > 0;
                        }
                        else
                        {
                            data.hasFolder = true;
                            hasPdf = true;
                            hasText = true;
                            hasEfile = true;
                        }
                    }

                    // Contents count as mixed when any folder is selected, or when any flag
                    // differs between "some" and "all". For example, for two documents where only
                    // one has text pages, hasText is true and isTextEnabled is false, so the
                    // result is mixed.
                    if (data.hasFolder == true || hasImage != isImageEnabled || hasEfile != isEfileEnabled || hasText != isTextEnabled || hasPdf != isPdfEnabled)
                    {
                        data.mixedContents = true;
                    }


                    int selectedIndex = 0;
                    var options = new List<KeyValuePair<string, int>>();                    
                    // A folder in the selection always brings in PDF and the seven image formats,
                    // whatever the documents contain.
                    if (hasPdf == true || data.hasFolder == true)
                    {
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_PDF"), (int)WA_Document_Format.DOCUMENT_FORMAT_PDF));                        
                    }
                    if (hasImage == true || data.hasFolder == true)
                    {
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFJPEG"), (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG));
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFG4"), (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFG4));
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFLZW"), (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW));
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_BMP"), (int)WA_Document_Format.DOCUMENT_FORMAT_BMP));
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_PNG"), (int)WA_Document_Format.DOCUMENT_FORMAT_PNG));
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_2_COLOR_PNG"), (int)WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG));
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("DOCUMENT_FORMAT_JPEG"), (int)WA_Document_Format.DOCUMENT_FORMAT_JPEG));
                    }
                    // Text and electronic-file export are offered only when every document
                    // supports them and nothing is mixed.
                    if (isTextEnabled == true && !data.mixedContents)
                    {
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("TEXT"), (int)Common.WA_Document_Format.DOCUMENT_FORMAT_TEXT));
                    }
                    if (isEfileEnabled == true && !data.mixedContents)
                    {
                        options.Add(new KeyValuePair<string, int>(StringTable.GetString("ELECTRONIC_FILE"), (int)Common.WA_Document_Format.DOCUMENT_FORMAT_ELECTRONICFILE));
                    }
                    data.exportOptions = options.ToArray();
                    WA_Document_Format currentExportImageSetting = settings.ExportImageFormat;
                    for (int i = 0; i < options.Count; i++)
                    {
                        if (options[i].Value == (int)currentExportImageSetting)
                        {
                            selectedIndex = i;
                        }

                        // When every document is electronic, the electronic-file option overrides
                        // the saved image format. It is added last, so it also wins over an
                        // earlier match in the same loop.
                        if (isEfileEnabled)
                        {
                            if (options[i].Value == (int)Common.WA_Document_Format.DOCUMENT_FORMAT_ELECTRONICFILE)
                            {
                                selectedIndex = i;
                            }                            
                        }
                    }

                    if (selectedIndex < options.Count)
                    {
                        data.exportFormat = options[selectedIndex];
                    }

                    Watermarks.RepositoryName = repositoryName;
                    Watermarks.EntryIds = selectedEntryIds;
                }

                // Help URL, dialog data and title are all set on the master before base.OnLoad
                // runs.
                Master.HelpFile = WAConfigHelper.GetHelpUrl("#Exporting%20Images.htm");
                Master.DialogData = data;
                Master.TitleKey = StringTable.GetString("DOWNLOAD");

                base.OnLoad(e);
            }
            catch (Exception excep)
            {
                Logger.LogImportantException(excep);                //logger
                throw;
            }

        }

        /// <summary>
        /// Opens the repository again by name and returns the user's saved ExportImagePdfA setting.
        /// </summary>
        private bool IsPDFA(string repositoryName)
        {
            WARepository repositoryData = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repositoryName, false);
            var settings = repositoryData.SettingsCache.GetUserSettings(repositoryData, true);         
            return settings.ExportImagePdfA;
        }

        /// <summary>
        /// Returns the PDF format's integer value as a decimal string.
        /// </summary>
        public static string GetPDFValue()
        {
            return (((int)Common.WA_Document_Format.DOCUMENT_FORMAT_PDF)).ToString();
        }

        /// <summary>
        /// Only page 1 is inspected. A page with no image data, or a document with no pages, counts
        /// as not color. A 1-bit image gives false, and any depth above 1 gives true.
        /// </summary>
        private static bool isColorImage(DocumentInfo docPages)
        {
            bool color = false;
            
            if (docPages.PageCount >= 1)
            {
                PageInfo temp = docPages.GetPageInfo(1); //page one
                if (temp.ImageDataSize > 0)
                {
                    color = temp.ImageDepth > 1;//check for color images
                }
            }

            return color;

        }


        /// <summary>
        /// Exposes the master page as AngularMasterDialog. The cast throws InvalidCastException if
        /// the page runs under a different master.
        /// </summary>
        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
    }
}
