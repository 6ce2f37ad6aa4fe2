/*
 * Implements the Excel ribbon and workbook lifecycle logic shared by the Excel plug-in classes, on
 * top of ExcelOperationBase. For the ribbon, GetOperation stores the control id and returns this
 * same instance. Every ILfRibbonOperation member then switches on that stored id, so the two calls
 * must be made in sequence for each control. For workbooks, open, close and window-activate
 * callbacks check with taskProvider, keep workBookCollection in step, and raise
 * SaveDestinationChanged. It also lists the supported open and save formats and builds ribbon XML,
 * both the static XML from embedded resources and a dynamic menu of custom properties.
 */
using Obnevio.OfficePlugin.Base;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Resource.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Excel;

namespace Obnevio.OfficePlugin
{
    internal abstract class ExcelOperationBaseEx : ExcelOperationBase, ILfRibbonOperation,
        ILfRibbonOperationCollection
    {
        /// <summary>
        /// Cache filled on the first GetSupportedSaveTypes call. Later calls return the same list
        /// instance, so changes a caller makes to it persist.
        /// </summary>
        private List<DocumentSaveType> copyTypeList;
        /// <summary>
        /// Set by GetOperation and read by every ribbon getter and by Action. The empty start value
        /// falls into the default branches, which return null or false.
        /// </summary>
        private string controlId = string.Empty;
        /// <summary>
        /// Dynamic custom-property buttons get ids of this prefix plus the property id.
        /// TryGetCustomPropertyId reverses this.
        /// </summary>
        private const string PrefixCustomPropertyButton = "cpButton";

        public event EventHandler SaveDestinationChanged;

        protected ExcelOperationBaseEx(Application application) : base(application)
        {
        }

        /// <summary>
        /// Reads the whole embedded resource as text and disposes the reader, which also closes the
        /// stream.
        /// </summary>
        private static string ReadResource(Assembly assembly, string resourceName)
        {
            using (var sr = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Matches by suffix because manifest resource names carry a namespace and folder prefix.
        /// Returns the first match in the assembly's resource order, or null when no name ends with
        /// id.
        /// </summary>
        private static string GetCustomUI(string id)
        {
            var thisAssembly = Assembly.GetExecutingAssembly();
            var resourceNames = thisAssembly.GetManifestResourceNames();
            var content = resourceNames.Where(resourceName => resourceName.EndsWith(id))
                .Select(resourceName => ReadResource(thisAssembly, resourceName)).FirstOrDefault();
            return content;
        }

        public static string GetCustomUI()
        {
            return GetCustomUI("ExcelRibbon.xml");
        }

        protected override void OnChangeSaveDestination()
        {
            if (SaveDestinationChanged != null)
                SaveDestinationChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds one DocumentSaveType per entry of GetSupportedFileFormats, in the same order.
        /// Only ".pdf" passes true as the second argument to GetFromExtension.
        /// </summary>
        protected override List<DocumentSaveType> GetSupportedSaveTypes()
        {
            if (copyTypeList != null)
                return copyTypeList;
            var fileFormats = GetSupportedFileFormats();
            var documentSaveTypeList = new List<DocumentSaveType>();
            foreach (var pair in fileFormats)
            {
                documentSaveTypeList.Add(DocumentSaveType.GetFromExtension(pair.Key, pair.Key == ".pdf"));
            }

            copyTypeList = documentSaveTypeList;
            return documentSaveTypeList;
        }

        /// <summary>
        /// Builds a new list on each call: the four workbook and template extensions with their
        /// MIME types.
        /// </summary>
        public override List<DocumentSaveType> GetSupportedOpenTypes()
        {
            var docTypeList = new List<DocumentSaveType>
            {
                new DocumentSaveType {Extension = ".xlsx", Application = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", Description = "Excel Workbook"},
                new DocumentSaveType {Extension = ".xltx", Application = "application/vnd.openxmlformats-officedocument.spreadsheetml.template", Description = "Excel Template"},
                new DocumentSaveType {Extension = ".xls", Application = "application/vnd.ms-excel", Description = "Excel 97-2003 Workbook"},
                new DocumentSaveType {Extension = ".xlt", Application = "application/vnd.ms-excel", Description = "Excel 97-2003 Template"},
            };

            return docTypeList;
        }

        protected override string GetDefaultSaveExtension()
        {
            // The configured default format arrives as a string. A non-numeric value gives "", and
            // a number not listed below also gives "" through the default case.
            var defaultFormat = OfficeUtil.GetDefaultOfficeFormat(OfficeSoftware.Excel);
            var intFormat = 0;
            if (int.TryParse(defaultFormat, out intFormat))
                return GetExtensionBasedOnFormat(intFormat);
            return "";
        }

        /// <summary>
        /// Maps the numeric default format to an extension. For example, "51" from the setting
        /// parses to 51 and returns ".xlsx".
        /// </summary>
        private string GetExtensionBasedOnFormat(int format)
        {
            switch (format)
            {
                case 6:
                    return ".csv";
                case 17:
                    return ".xlt";
                case 51:
                    return ".xlsx";
                case 52:
                    return ".xlsm";
                case 53:
                    return ".xltm";
                case 56:
                    return ".xls";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The order here carries through to the cached save-type list. The ".pdf" entry holds a
        /// plain boxed integer rather than an XlFileFormat member.
        /// </summary>
        protected override List<KeyValuePair<string, object>> GetSupportedFileFormats()
        {
            var fileFormats = new List<KeyValuePair<string, object>>();
            fileFormats.Add(new KeyValuePair<string, object>(".xlsx", (object)XlFileFormat.xlOpenXMLWorkbook));
            fileFormats.Add(new KeyValuePair<string, object>(".xltx", (object)XlFileFormat.xlOpenXMLTemplate));
            fileFormats.Add(new KeyValuePair<string, object>(".xls", (object)XlFileFormat.xlWorkbookNormal));
            fileFormats.Add(new KeyValuePair<string, object>(".csv", (object)XlFileFormat.xlCSV));
            fileFormats.Add(new KeyValuePair<string, object>(".xlsm", (object)XlFileFormat.xlOpenXMLWorkbookMacroEnabled));
            fileFormats.Add(new KeyValuePair<string, object>(".xlt", (object)XlFileFormat.xlTemplate));
            fileFormats.Add(new KeyValuePair<string, object>(".xltm", (object)XlFileFormat.xlOpenXMLTemplateMacroEnabled));
            fileFormats.Add(new KeyValuePair<string, object>(".pdf", (object)57));
            return fileFormats;
        }

        protected override void ExcelWorkbookOpenCore(Workbook workBook)
        {
            DocIdentity docId;
            // Looks up the workbook without adding it, so a workbook is only tracked once it
            // proves to be an Obnevio document.
            workBookCollection.TryGetExcelWorkbookId(workBook, out docId, false);
            // try open doc
            docId = taskProvider.OpenOfficeDoc(docId, workBook.FullName, workBook.ReadOnly);
            if (taskProvider.IsObnevioDoc(docId))
            {
                var activeWorkBook = GetActiveWorkbook();
                // The add overwrites any earlier mapping for the same workbook. The ribbon is then
                // told the save destination may have changed.
                workBookCollection.AddExcelWorkbook(workBook, docId);
                OnChangeSaveDestination();
            }
        }

        protected override void ExcelWorkbookBeforeCloseCore(Workbook workBook, ref bool cancel)
        {
            DocIdentity docId;
            // With addToCollection true this succeeds for any non-null workbook. An untracked
            // workbook gets a fresh identity that is stored before the close check.
            if (workBookCollection.TryGetExcelWorkbookId(workBook, out docId, true))
            {
                // Evaluated before CloseOfficeDoc runs, so the answer reflects the document as it
                // was before closing.
                bool isLfDoc = taskProvider.IsObnevioDoc(docId);

                //try to close server doc
                cancel = !taskProvider.CloseOfficeDoc(docId, workBook.FullName, GetSupportedSaveTypes(), IsExcelWorkbookChanged(workBook));
                if (!cancel)
                {
                    if (isLfDoc)
                        // ignore the 'DocumentBeforeClose' event closing document in future
                        workBook.Saved = true;
                    // remove doc
                    workBookCollection.RemoveExcelWorkbook(workBook);
                }
            }
        }

        protected override void ExcelWindowActivateCore(Workbook workBook, Window wn)
        {
            // Switching windows changes the active workbook, so listeners are told to refresh the
            // save destination.
            OnChangeSaveDestination();
        }

        protected override void CompareVersionChanges(string prevVersion, string curVersion, string diffPath)
        {
            OfficeUtil.CompareWithSpreadSheet(prevVersion, curVersion, diffPath);
        }

        #region ILfRibbonOperationCollection Members

        public ILfRibbonOperation GetOperation(string uiID)
        {
            // Stores state shared by all later ribbon calls. The returned object is only valid for
            // this id until the next GetOperation call.
            controlId = uiID;
            return this;
        }

        #endregion

        #region ILfRibbonOperation Members

        public string GetContent()
        {
            switch (controlId)
            {
                case "saveToLFDynamicMenuButton":
                    // When the current document did not come from Obnevio, the case breaks and the
                    // generic ExcelMenuContent.xml below is returned instead.
                    if (IsCurrentDocFromObnevio())
                        return GetCustomUI("ExcelMenuContentCurrentDocFromLF.xml");
                    break;
                case "tokensContentMenu":
                    return GetInsertMenuContent();
                default:
                    // Ids with no dynamic content return null.
                    return null;
            }

            return GetCustomUI("ExcelMenuContent.xml");
        }

        public string GetDescription()
        {
            return null;
        }

        public bool GetEnabled()
        {
            // Each case asks the base class about the active document. Any exception is logged and
            // the button is shown disabled.
            try
            {
                switch (controlId)
                {
                    case "checkOutButton":
                        return CanCurrentDocBeCheckedOut();
                    case "checkInButton":
                        return CanCurrentDocBeCheckedIn();
                    case "undoCheckOutButton":
                        return CanCurrentDocCheckOutBeUndone();
                    case "commentButton":
                        return CanCurrentDocVersionCommentBeEdited();
                    case "metadataButton":
                        return CanCurrentDocMetadataBeModified();
                    case "saveMenuButton":
                        return CanCurrentBeOverwritten();
                    case "saveAsNewVerMenuButton":
                        return CanCurrentDocBeSavedAsNewVersion();
                    case "saveAsNewDocMenuButton":
                        return CanCurrentDocBeSavedAsNewDocument();
                    case "saveAsNewInLnkGrpMenuButton":
                        return CanCurrentDocBeSavedAsNewInLinkGroup();
                    case "tokensContentMenu":
                        return CanInsertCustomProperty();
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }

            // Unknown ids and failures both end here with false.
            return false;
        }

        public object GetImage()
        {
          try
          {
            // Some ids share one icon, such as the new-document and save buttons. Unknown ids and
            // load failures return null.
            switch (controlId)
            {
              case "saveToLFDynamicMenuButton":
                return PictureConverter.GetImage(ButtonIcons.SaveToObnevio24);
              case "checkOutButton":
                return PictureConverter.GetImage(ButtonIcons.CheckOutFromObnevioWhite24);
              case "checkInButton":
                return PictureConverter.GetImage(ButtonIcons.CheckInToObnevioWhite24);
              case "undoCheckOutButton":
                return PictureConverter.GetImage(ButtonIcons.UndoCheckOutFromObnevioWhite24);
              case "commentButton":
                return PictureConverter.GetImage(ButtonIcons.CheckInVersionComments24);
              case "metadataButton":
                return PictureConverter.GetImage(ButtonIcons.EditMetdata16);
              case "saveAsNewDocMenuButton":
              case "saveToLFButton":
                return PictureConverter.GetImage(ButtonIcons.SaveToObnevioWhite24);
              case "helpMenu":
              case "helpContentButton":
                return PictureConverter.GetImage(ButtonIcons.OIHelp);
              case "lfwebSiteButton":
                return PictureConverter.GetImage(ButtonIcons.SiteObnevio);
              case "lfsupportButton":
                return PictureConverter.GetImage(ButtonIcons.SiteObnevioSupport);
              case "tokensContentMenu":
                return PictureConverter.GetImage(ButtonIcons.CustomProperty);
            }
          }
          catch (Exception ex)
          {
            EventLogger.LogException(ex);
          }
          return null;
        }

        public string GetLabel()
        {
            switch (controlId)
            {
                case "saveToLFDynamicMenuButton":
                    return Resources.RES12031;
                case "obnevioPluginTab":
                    // The tab caption is upper case only when ApplicationCaption contains "2013".
                    // For the Excel 2007 saver it reads "Obnevio".
                    if (ApplicationCaption.Contains("2013"))
                        return "OBNEVIO";
                    else
                        return "Obnevio";
                case "saveToLFGroup":
                    return Resources.RES13508;
                case "checkOutButton":
                    return Resources.RES12043;
                case "checkInButton":
                    return Resources.RES12041;
                case "undoCheckOutButton":
                    return Resources.RES12029;
                case "commentGroup":
                case "commentButton":
                    return Resources.RES13605;
                case "metadataGroup":
                case "metadataButton":
                    return Resources.RES13505;
                case "saveMenuButton":
                    return Resources.OverwriteDocument_Option;
                case "saveAsNewVerMenuButton":
                    return Resources.RES13610;
                case "saveAsNewDocMenuButton":
                case "saveToLFButton":
                    return Resources.RES13611;
                case "saveAsNewInLnkGrpMenuButton":
                    return Resources.RES13612;
                case "helpGroup":
                case "helpMenu":
                    return Resources.RES12074;
                case "helpContentButton":
                    return Resources.Office_Integration_Help_Content;
                case "lfwebSiteButton":
                    return Resources.Obnevio_Web_Site;
                case "lfsupportButton":
                    return Resources.Obnevio_Support_Site;
                case "aboutButton":
                    return Resources.About_Office_Integration;
                case "tokensContentMenu":
                    return Resources.Ribbon_Obnevio_Tokens;
                default:
                    return null;
            }
        }

        public string GetSupertip()
        {
            // The three check-out and check-in buttons share a single supertip resource. Unknown
            // ids return null.
            switch (controlId)
            {
                case "saveToLFDynamicMenuButton":
                    return Resources.RES13501;
                case "checkOutButton":
                case "checkInButton":
                case "undoCheckOutButton":
                    return Resources.RES12031;
                case "commentButton":
                    return Resources.RES13606;
                case "metadataButton":
                    return Resources.RES13506;
                case "helpMenu":
                    return Resources.RES12074;
                case "helpContentButton":
                    return Resources.Office_Integration_Help_Content;
                case "lfwebSiteButton":
                    return Resources.Obnevio_Web_Site;
                case "lfsupportButton":
                    return Resources.Obnevio_Support_Site;
                case "aboutButton":
                    return Resources.About_Office_Integration;
                default:
                    return null;
            }
        }

        public bool GetVisible()
        {
            // Only the link-group save button can become visible. Every other id yields false, so
            // this callback hides any control it is bound to.
            try
            {
                switch (controlId)
                {
                    case "saveAsNewInLnkGrpMenuButton":
                        return CanCurrentDocBeSavedAsNewInLinkGroup();
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        public void Action()
        {
            try
            {
                // These ids need no interactive check and return at once, and "allTokensButton"
                // opens the custom-property handler with no specific property.
                switch (controlId)
                {
                    case "helpContentButton":
                        WebsiteUtil.GotoWebSite(OPWebsites.OIHelp);
                        return;
                    case "lfwebSiteButton":
                        WebsiteUtil.GotoWebSite(OPWebsites.ObnevioWebSite);
                        return;
                    case "lfsupportButton":
                        WebsiteUtil.GotoWebSite(OPWebsites.ObnevioSupport);
                        return;
                    case "aboutButton":
                        HandleAboutInformation();
                        return;
                    case "allTokensButton":
                        HandleCustomProperty(null);
                        return;
                }

                string customPropertyId = null;
                // Ids made by GetControlIdOfCustomProperty are handled before the interactive
                // check. Example: "cpButton42" passes "42".
                if (TryGetCustomPropertyId(controlId, out customPropertyId))
                    HandleCustomProperty(customPropertyId);
                else
                {
                    // When Excel is not interactive, the document commands are refused with a
                    // logged warning and a message box.
                    if (!IsInteractive())
                    {
                        EventLogger.LogWarning(Resources.ERR13036);
                        MessageBoxUtil.ShowMessage(Resources.ERR13036, Resources.ERROR_CAPTAIN);
                        return;
                    }

                    // Ids that match no case do nothing. Exceptions from any handler are logged
                    // and not rethrown, so the ribbon callback always returns normally.
                    switch (controlId)
                    {
                        case "saveToLFButton":
                            HandleSaveToLF();
                            break;
                        case "checkOutButton":
                            HandleCheckOutFromLF();
                            break;
                        case "checkInButton":
                            HandleCheckInToLF();
                            break;
                        case "undoCheckOutButton":
                            HandleUndoCheckOutFromLF();
                            break;
                        case "commentButton":
                            HandleLFVersionComments();
                            break;
                        case "metadataButton":
                            HandleLFMetadata();
                            break;
                        case "saveMenuButton":
                            HandleOverwrite();
                            break;
                        case "saveAsNewVerMenuButton":
                            HandleSaveAsNewLFVersion();
                            break;
                        case "saveAsNewDocMenuButton":
                            HandleSaveAsNewLFDoc();
                            break;
                        case "saveAsNewInLnkGrpMenuButton":
                            HandleSaveAsNewInLFLinkGroup();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
        }

        public void Action(ref bool cancelDefault)
        {
            throw Resource.Error.ER.NewNotImplementedException();
        }

        private static bool TryGetCustomPropertyId(string ctrlId, out string customPropertyId)
        {
            // The bare prefix is rejected, so an id must have at least one character after
            // "cpButton" to count.
            if (!string.IsNullOrEmpty(ctrlId) && ctrlId.StartsWith(PrefixCustomPropertyButton) && ctrlId != PrefixCustomPropertyButton)
            {
                customPropertyId = ctrlId.Substring(PrefixCustomPropertyButton.Length);
                return true;
            }
            else
            {
                customPropertyId = null;
                return false;
            }
        }

        private string GetInsertMenuContent()
        {
            // With addToCollection true, the active workbook is added to the collection even if it
            // is not an Obnevio document. If there is no active workbook, the lookup fails and
            // null is returned.
            var workBook = GetActiveWorkbook();
            DocIdentity docId;
            if (workBookCollection.TryGetExcelWorkbookId(workBook, out docId, true))
            {
                var allCustomProperties = taskProvider.GetAvailableCustomProperties(docId, true);
                var menuContent = new System.Text.StringBuilder(256);
                menuContent.Append("<menu xmlns=\"http://schemas.microsoft.com/office/2006/01/customui\">");
                foreach (var customProperty in allCustomProperties)
                {
                    // Names and descriptions are XML-escaped, but the id is inserted as is. The
                    // description fills both description and supertip through {2}, and every
                    // button routes to Action.
                    var button = string.Format(@"<button id=""{0}"" label=""{1}"" description=""{2}"" onAction=""Action"" supertip=""{2}"" />", GetControlIdOfCustomProperty(customProperty.Id), System.Security.SecurityElement.Escape(customProperty.Name), System.Security.SecurityElement.Escape(customProperty.Description));
                    menuContent.Append(button);
                }
                // A final "..." button is always appended after the property buttons. It maps to
                // the "allTokensButton" case in Action.
                menuContent.Append(string.Format(@"<button id=""{0}"" label=""{1}"" description=""{2}"" onAction=""Action"" supertip=""{2}"" />", "allTokensButton", "...", Resources.CustomProperty_Captain));
                menuContent.Append("</menu>");
                return menuContent.ToString();
            }
            return null;
        }

        private static string GetControlIdOfCustomProperty(string definitionId)
        {
            return PrefixCustomPropertyButton + definitionId;
        }
        #endregion
    }
}
