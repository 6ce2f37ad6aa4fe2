/*
 * Connects a running Excel instance to a document task provider and a save monitor, as an abstract
 * base whose subclasses supply version-specific saving, file formats and reactions to Excel
 * events. The constructor subscribes handlers to task-provider events (open, close,
 * prepare-for-save, custom property, compare) and to monitor events (after save, after save-as,
 * schedule); those handlers map a DocIdentity back to a workbook through workBookCollection and
 * act on it. In the other direction, the Handle* and CanCurrent* methods resolve the active
 * workbook to a DocIdentity through the same collection and delegate the LF work and permission
 * checks to taskProvider, logging failures. The protected Excel event wrappers forward to the
 * subclass cores and switch the monitor's silent mode on for printing and off for saves and window
 * activation. Dispose closes every workbook with alerts off, then disposes the collection, task
 * provider and monitor and releases the COM application reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Obnevio.OfficePlugin.Base;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common.ComponentModel;
using Obnevio.OfficePlugin.Common.Event;
using Obnevio.OfficePlugin.Resource;
using System.Windows.Forms.VisualStyles;
using Microsoft.Office.Interop.Excel;

namespace Obnevio.OfficePlugin
{
    internal abstract partial class ExcelOperationBase : IMonitorHost, ILfDocumentSaver, IDisposable
    {
        /// <summary>
        /// The Excel host passed to the constructor; workbook lookups, opens and closes go through
        /// it, and Dispose(bool) releases its runtime reference until the count reaches zero and
        /// then sets it to null.
        /// </summary>
        protected Microsoft.Office.Interop.Excel.Application application;

        /// <summary>
        /// Maps open Excel workbooks to DocIdentity values in both directions: task-provider
        /// handlers call GetExcelWorkbook, and the Handle*, CanCurrent* and monitor methods call
        /// TryGetExcelWorkbookId. Disposed and nulled in Dispose(bool).
        /// </summary>
        protected ExcelWorkbookCollection workBookCollection = new ExcelWorkbookCollection();
        /// <summary>
        /// Raises the events wired in the constructor and carries out the LF-side work; the Handle*
        /// and CanCurrent* methods only gather the DocIdentity and the workbook path before
        /// forwarding to it.
        /// </summary>
        protected OfficePluginTaskProvider taskProvider = new OfficePluginTaskProvider();
        /// <summary>
        /// Created last in the constructor with this instance as its host. Its SilentMode flag is
        /// switched by EnterSilentMode and LeaveSilentMode, and its checksum is reset at the end of
        /// every BeforeSaveToLF request, whether or not that request threw.
        /// </summary>
        protected DocumentMonitorProvider monitorProvider;

        /// <summary>
        /// Used only in the trace messages of the monitor handlers; subclasses override it to name
        /// their Excel version.
        /// </summary>
        protected virtual string ApplicationCaption
        {
            get { return "Excel unknown version"; }
        }
        protected abstract void CompareVersionChanges(string prevVersion, string curVersion, string diffPath);
        /// <summary>
        /// Writes the workbook to a local file and returns that file's path, reporting through
        /// hasChanges whether content differed; TaskProvider_BeforeSaveToLF copies from the
        /// returned path and reports its extension back.
        /// </summary>
        protected abstract string SaveWorkbookLocally(Microsoft.Office.Interop.Excel.Workbook workBook, string saveName, string saveAsExtension, out bool hasChanges);
        protected abstract List<DocumentSaveType> GetSupportedSaveTypes();
        protected abstract string GetDefaultSaveExtension();
        protected abstract List<KeyValuePair<string, Object>> GetSupportedFileFormats();
        /// <summary>
        /// The version-specific reactions to Excel events; the wrappers ExcelWorkbookOpen,
        /// ExcelWorkbookBeforeClose and ExcelWindowActivate call these inside try/catch, so an
        /// exception from a core is logged instead of reaching Excel.
        /// </summary>
        protected abstract void ExcelWorkbookOpenCore(Microsoft.Office.Interop.Excel.Workbook workBook);
        protected abstract void ExcelWorkbookBeforeCloseCore(Microsoft.Office.Interop.Excel.Workbook workBook, ref bool cancel);
        protected abstract void ExcelWindowActivateCore(Microsoft.Office.Interop.Excel.Workbook workBook, Microsoft.Office.Interop.Excel.Window wn);
        /// <summary>
        /// Called after most LF actions and monitor events so the subclass can refresh whatever
        /// depends on where the active document is saved.
        /// </summary>
        protected abstract void OnChangeSaveDestination();

        public abstract List<DocumentSaveType> GetSupportedOpenTypes();

        protected ExcelOperationBase(Microsoft.Office.Interop.Excel.Application application)
        {
            // Turns on Windows Forms visual styles before any dialog from this add-in can be
            // shown.
            System.Windows.Forms.Application.EnableVisualStyles();
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }
            this.application = application;

            try
            {
                // When the process that started this Excel has the exact monitor name compared
                // below, the workbook it opened is marked saved and all workbooks are closed, so
                // the instance starts empty; any failure here is only traced and construction
                // continues.
                Process process = SystemMethod.ParentProcessUtilities.GetParentProcess();
                if (process.ProcessName == "Obnevio.OfficePlugin.WebAccess.Monitor")
                {
                    _Workbook workbook = null;
                    try
                    {
                        workbook = application.ActiveWorkbook;
                        // Setting Saved to true lets the Workbooks.Close below go through without
                        // a save prompt for this workbook.
                        workbook.Saved = true;
                        workbook.Activate();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (workbook != null)
                        {
                            // Released in finally so the runtime reference is dropped even when
                            // Saved or Activate threw; if reading ActiveWorkbook threw, workbook
                            // is still null and nothing is released.
                            Marshal.ReleaseComObject(workbook);
                        }
                    }

                    application.Workbooks.Close();
                }
            }
            catch (Exception ex)
            {
                EventLogger.TraceDebug(ex);
            }
            // The task provider raises these events to ask the host to act on a document; each
            // handler turns the event's DocIdentity into a workbook through workBookCollection.
            taskProvider.OpenDocument += new EventHandler<DocIdentityEventArgs>(TaskProvider_OpenDocument);
            taskProvider.CloseDocument += new EventHandler<DocIdentityEventArgs>(TaskProvider_CloseDocument);
            taskProvider.BeforeSaveToLF += new EventHandler<BeforeSaveToLFEventArgs>(TaskProvider_BeforeSaveToLF);
            taskProvider.SaveAsLocalFile += new EventHandler<SaveAsLocalFileEventArgs>(TaskProvider_SaveAsLocalFile);
            taskProvider.OpenDocumentInNewWindow += new EventHandler<DocIdentityEventArgs>(TaskProvider_OpenDocumentInNewWindow);
            taskProvider.UpdateCustomProperty += new EventHandler<CustomPropertyEventArgs>(TaskProvider_UpdateCustomProperty);

            string excelPath = OfficeUtil.GetSpreadSheetPath();
            // Version comparison is wired only when the spreadsheet path is non-empty and that
            // file exists; otherwise this class never subscribes to CompareDocument.
            bool canCompareVersions = !string.IsNullOrEmpty(excelPath) && LongFile.Exists(excelPath);
            if (canCompareVersions)
            {
                taskProvider.CompareDocument += new EventHandler<CompareDocumentsEventArgs>(TaskProvider_CompareDocument);
            }

            // The monitor is built after the task-provider wiring; its three events carry save
            // notifications back to the task provider through the handlers below.
            this.monitorProvider = new DocumentMonitorProvider(this);
            this.monitorProvider.AfterSave += new MonitorHandler(this.MonitorProvider_AfterSave);
            this.monitorProvider.AfterSaveAs += new MonitorHandler(this.MonitorProvider_AfterSaveAs);
            this.monitorProvider.Schedule += new MonitorHandler(this.MonitorProvider_Schedule);
        }

        void TaskProvider_CompareDocument(object sender, CompareDocumentsEventArgs e)
        {
            // Passes the base, modified and diff paths straight through to the subclass's
            // CompareVersionChanges.
            CompareVersionChanges(e.BaseFile, e.ModifiedFile, e.DiffFile);
        }

        ~ExcelOperationBase()
        {
            // Finalizer path: Dispose(false) skips the managed collaborators and only releases the
            // COM application reference.
            Dispose(false);
        }

        void TaskProvider_UpdateCustomProperty(object sender, CustomPropertyEventArgs e)
        {
            // Without a handler there is nothing to ask for a definition, so the event is ignored.
            if (e.Handler == null)
            {
                return;
            }
            Microsoft.Office.Interop.Excel.Workbook excelWorkBook = this.workBookCollection.GetExcelWorkbook(e.DocId);

            // Only insert mode acts. The handler is called with null to obtain a definition, and
            // nothing happens when it or its Value is null or empty; otherwise the value is stored
            // as a custom document property, placed on the clipboard, replacing whatever was
            // there, and pasted at the current selection by sending Ctrl+V to Excel.
            if (e.InsertMode)
            {
                CustomPropertyDefinition definition = e.Handler(null);
                if (definition != null && !string.IsNullOrEmpty(definition.Value))
                {
                    this.UpdateCustomDocumentProperty(excelWorkBook, definition.InvariableName, definition.Value);
                    Clipboard.SetText(definition.Value);
                    application.SendKeys("^v");
                }
            }
        }

        /// <summary>
        /// Searches the workbook's custom properties case-insensitively: the first match takes the
        /// new value and the loop stops, otherwise a new string property is added with
        /// LinkToContent false. For example, an existing property "Title" matches the name "title"
        /// and is overwritten rather than duplicated. Throws when CustomDocumentProperties is not a
        /// DocumentProperties collection.
        /// </summary>
        void UpdateCustomDocumentProperty(Microsoft.Office.Interop.Excel.Workbook doc, string name, string value)
        {
            var properties = doc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
            if (properties != null)
            {
                bool updated = false;
                foreach (Microsoft.Office.Core.DocumentProperty property in properties)
                {
                    if (string.Compare(property.Name, name, true) == 0)
                    {
                        property.Value = value;
                        updated = true;
                        break;
                    }
                }

                if (!updated)
                {
                    properties.Add(name, false, Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString, value);
                }
            }
            else
            {
                throw new Exception(string.Format(Resource.Properties.Resources.CustomProperty_CouldNotAdd, name));
            }
        }

        void MonitorProvider_AfterSaveAs(DocIdentity docId, string fullPath)
        {
            // The task provider is told about the new path first; only then does the subclass
            // refresh its save destination.
            this.taskProvider.AfterSaveAs(docId, fullPath);
            EventLogger.TraceDebug("Event '{0}' of MonitorProvider occurs in {1}.", "AfterSaveAs", this.ApplicationCaption);
            this.OnChangeSaveDestination();
        }

        void MonitorProvider_Schedule(DocIdentity docId, string fullPath)
        {
            // Nothing else happens unless Schedule returns true. A document flagged PendingClose
            // then has the active workbook closed, and the application too if it was the last one;
            // any other document only refreshes the save destination.
            if (this.taskProvider.Schedule(docId, fullPath, this.GetSupportedSaveTypes()))
            {
                if (!docId.PendingClose)
                {
                    this.OnChangeSaveDestination();
                }
                else
                {
                    CloseWorkbook(this.GetActiveWorkbook());
                }
            }
        }

        void MonitorProvider_AfterSave(DocIdentity docId, string fullPath)
        {
            EventLogger.TraceDebug("Event '{0}' of MonitorProvider occurs in {1}.", "AfterSave", this.ApplicationCaption);
            var workBook = this.workBookCollection.GetExcelWorkbook(docId);
            // ExcelWorkbookBeforeSave turns Excel alerts off for LF documents, and this turns them
            // back on before the save is reported to the task provider with the supported save
            // types.
            workBook.Application.DisplayAlerts = true;
            this.taskProvider.AfterSave(docId, fullPath, this.GetSupportedSaveTypes(), true);
            this.OnChangeSaveDestination();
        }

        void TaskProvider_CloseDocument(object sender, DocIdentityEventArgs e)
        {
            Microsoft.Office.Interop.Excel.Workbook excelWorkBook = this.workBookCollection.GetExcelWorkbook(e.DocId);
            // SaveChanges is false, so the workbook closes without a prompt and unsaved edits are
            // dropped.
            object saveChanges = false;
            excelWorkBook.Close(saveChanges, Type.Missing, Type.Missing);
        }

        void TaskProvider_OpenDocumentInNewWindow(object sender, DocIdentityEventArgs e)
        {
            // Starts a separate application instance through COM activation from the fixed CLSID,
            // makes it visible and opens the long form of the path in it; every runtime reference
            // is then dropped and a collection forced so this add-in keeps no hold on that
            // instance. TaskProvider_OpenDocument uses the short path form instead.
            var app = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            app.Visible = true;
            app.Workbooks.Open(LongPath.ToLongPathName(e.NewPath), Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            Marshal.FinalReleaseComObject(app);
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        void TaskProvider_OpenDocument(object sender, DocIdentityEventArgs e)
        {
            // Opens the file in the hosting Excel instance using the short form of the path, with
            // every other Open argument left as Type.Missing.
            this.application.Workbooks.Open(LongPath.ToShortPathName(e.NewPath), Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Put the current document into the LF
        /// 1) OpenDoc, AddPage, RemovePage: 
        ///    extraSave must be false, the doc should be saved directly and successfully in the LF 
        /// 2) SaveAs Existing: 
        ///    the doc could have multi version documents in LF, we need to save a temp file on disk and replace the blob of source doc
        /// 3) SaveAs New: saveDestination is null, doc could not magic saved into the LF, 
        ///    we need to save a temp file on disk to LF
        /// 4) CheckIn: 
        ///    extraSave is true, doc could not magic saved into the LF 
        /// 5) AddPage: while Obnevio MultiPage flow neither AddPage nor RemovePage is implemented magically 
        ///    this flow would not happen.
        /// For any flow above, doc could not be handled magically, we need to save the doc 
        /// to a temp path for the next step.
        /// 
        /// Otherwise it is a silence save
        /// </summary>
        void TaskProvider_BeforeSaveToLF(object sender, BeforeSaveToLFEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Excel.Workbook excelWorkBook = this.workBookCollection.GetExcelWorkbook(e.DocId);
                if (excelWorkBook != null)
                {
                    // HasChanges starts from Excel's Saved flag; only the non-initialization
                    // extra-save branch below replaces it with the value reported by
                    // SaveWorkbookLocally.
                    e.HasChanges = !excelWorkBook.Saved;

                    // Text is extracted before any discard or local save, so it reflects the
                    // workbook as it currently is in memory.
                    if (e.ExtractText && !String.IsNullOrEmpty(e.TextDestination))
                    {
                        this.ExtractText(excelWorkBook, e.TextDestination);
                    }

                    string excelPath = string.Empty;
                    // DiscardChange takes precedence over ExtraSave: the workbook is only marked
                    // saved, and the file already on disk at FullName is used below.
                    if (e.DiscardChange)
                    {
                        this.DiscardExcelWorkbookChanges(excelWorkBook);
                    }
                    else if (e.ExtraSave)
                    {
                        bool hasChanges;
                        // During document initialization a local save runs only when the workbook
                        // has no unsaved changes, and its returned path is not kept, so excelPath
                        // stays empty and falls back to FullName below.
                        if (e.DocumentInitialization)
                        {
                            if (excelWorkBook.Saved)
                            {
                                SaveWorkbookLocally(excelWorkBook, e.SaveName, e.SaveAsExtension, out hasChanges);
                            }
                        }
                        else
                        {
                            excelPath = SaveWorkbookLocally(excelWorkBook, e.SaveName, e.SaveAsExtension, out hasChanges);
                            e.HasChanges = hasChanges;
                        }
                    }

                    // When no local copy was written, as in the discard case or a plain silent
                    // save, the workbook's own file at FullName is the source.
                    if (string.IsNullOrEmpty(excelPath))
                    {
                        excelPath = excelWorkBook.FullName;
                    }
                    if (!string.IsNullOrEmpty(e.DocDestination))
                    {
                        // Copies the chosen file to the destination requested in the event; with
                        // an empty DocDestination nothing is copied.
                        IOUtil.CopyFile(excelPath, e.DocDestination, false);
                    }
                    // The extension of the file actually used is reported back, so a local save in
                    // another format changes e.SaveAsExtension for the caller.
                    e.SaveAsExtension = LongPath.GetExtension(excelPath);
                }
            }
            finally
            {
                // reset monitor checksum
                this.monitorProvider.ResetMonitorChecksum(GetMonitorInfo());
            }
        }

        /// <summary>
        /// Insertion is offered only for a tracked workbook the task provider reports as its own
        /// document; no active workbook, an untracked one or any exception gives false, and the
        /// exception is logged.
        /// </summary>
        protected virtual bool CanInsertCustomProperty()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.IsObnevioDoc(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// Forwards the chosen custom property id to the task provider, which later raises
        /// UpdateCustomProperty back into TaskProvider_UpdateCustomProperty; failures are only
        /// logged.
        /// </summary>
        protected virtual void HandleCustomProperty(string customPropertyId)
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    this.taskProvider.InsertCustomProperty(docId, customPropertyId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }
        }

        /// <summary>
        /// Check-in runs only for a tracked workbook the provider allows. Before it,
        /// docId.FilterIndex is set to the position of the workbook's extension in the save-type
        /// list, and the full path and save types go to the provider. Afterwards a document not
        /// flagged PendingClose refreshes the save destination, while a PendingClose document is
        /// closed.
        /// </summary>
        protected virtual void HandleCheckInToLF()
        {
            DocIdentity docId = null;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true)
                    && taskProvider.CanBeCheckedIn(docId))
                {
                    //do preparation work
                    int typeIndex = this.GetDefaultSaveTypeIndex(excelWorkBook.FullName);
                    docId.FilterIndex = typeIndex;
                    this.taskProvider.CheckInOfficeDoc(docId, excelWorkBook.FullName, this.GetSupportedSaveTypes());
                }

                if (docId != null && !docId.PendingClose)
                {
                    this.OnChangeSaveDestination();
                }
                else
                {
                    CloseWorkbook(excelWorkBook);
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged and also reported through the task provider together
                // with the DocIdentity, which is still null if the failure came before or during
                // the lookup.
                EventLogger.LogException(ex);
                taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }

        /// <summary>
        /// Check-out runs only when the provider allows it for the tracked workbook; the
        /// save-destination refresh runs whether or not it did.
        /// </summary>
        protected virtual void HandleCheckOutFromLF()
        {
            DocIdentity docId = null;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true)
                    && taskProvider.CanBeCheckedOut(docId))
                {
                    this.taskProvider.CheckOutOfficeDoc(docId, excelWorkBook.FullName);
                }
                this.OnChangeSaveDestination();
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
                taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }

        /// <summary>
        /// The metadata dialog gets Excel's window handle, the DocIdentity and the workbook's full
        /// path; the refresh runs afterwards regardless.
        /// </summary>
        protected virtual void HandleLFMetadata()
        {
            DocIdentity docId = null;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true)
                    && taskProvider.CanMetadataBeModified(docId))
                {
                    this.taskProvider.ShowLFMetadata(this.application.Hwnd, docId, excelWorkBook.FullName);
                }
                this.OnChangeSaveDestination();
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
                taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }

        /// <summary>
        /// Unlike the other Handle* methods, editing a version comment does not refresh the save
        /// destination afterwards.
        /// </summary>
        protected virtual void HandleLFVersionComments()
        {
            DocIdentity docId = null;
            try
            {
                Microsoft.Office.Interop.Excel.Workbook activeworkbook = GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(activeworkbook, out docId, true)
                    && taskProvider.CanVersionCommentBeEdited(docId))
                {
                    this.taskProvider.ShowVersionComment(docId);
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
                this.taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }

        /// <summary>
        /// Same preparation as check-in: FilterIndex is set from the workbook's extension before
        /// the provider saves it as a new LF document.
        /// </summary>
        protected virtual void HandleSaveAsNewLFDoc()
        {
            DocIdentity docId = null;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true)
                    && this.taskProvider.CanBeSavedAsNewDocument(docId))
                {
                    //do preparation work
                    int typeIndex = this.GetDefaultSaveTypeIndex(excelWorkBook.FullName);
                    docId.FilterIndex = typeIndex;
                    this.taskProvider.SaveAsNewLFDoc(docId, excelWorkBook.FullName, this.GetSupportedSaveTypes());
                }
                this.OnChangeSaveDestination();
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
                taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }
        /// <summary>
        /// Returns the zero-based position of the first save type whose extension equals the path's
        /// extension, compared case-insensitively, and uses the subclass default extension when the
        /// path has none. No match returns 0, the same result as a match on the first entry; for
        /// example, with two save types where the path's extension matches only the second, the
        /// loop passes index 0 and returns 1.
        /// </summary>
        int GetDefaultSaveTypeIndex(string fullPath)
        {
            var typeExtension = LongPath.GetExtension(fullPath);
            var fileTypes = this.GetSupportedSaveTypes();
            if (String.IsNullOrEmpty(typeExtension))
            {
                typeExtension = GetDefaultSaveExtension();
            }

            int index = 0;
            foreach (var saveType in fileTypes)
            {
                if (String.Compare(saveType.Extension, typeExtension, true) == 0)
                {
                    return index;
                }
                index++;
            }
            return 0;
        }
        /// <summary>
        /// Same preparation as check-in, for saving as a new document in the current document's
        /// link group.
        /// </summary>
        protected virtual void HandleSaveAsNewInLFLinkGroup()
        {
            DocIdentity docId = null;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true)
                    && this.taskProvider.CanBeSavedAsNewInLinkGroup(docId))
                {
                    //do preparation work
                    int typeIndex = this.GetDefaultSaveTypeIndex(excelWorkBook.FullName);
                    docId.FilterIndex = typeIndex;
                    this.taskProvider.SaveAsNewInLFLinkGroup(docId, excelWorkBook.FullName, this.GetSupportedSaveTypes());
                }
                this.OnChangeSaveDestination();
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
                taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }

        /// <summary>
        /// Overwrite and new-version saves pass only the DocIdentity, so FilterIndex is not
        /// recalculated for them.
        /// </summary>
        protected virtual void HandleOverwrite()
        {
            DocIdentity docId = null;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true)
                    && this.taskProvider.CanBeSavedAsOverwrite(docId))
                {
                    this.taskProvider.Overwrite(docId);
                }
                this.OnChangeSaveDestination();
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
                taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }

        /// <summary>
        /// Runs only when the provider allows a new version for the tracked workbook; the refresh
        /// runs either way.
        /// </summary>
        protected virtual void HandleSaveAsNewLFVersion()
        {
            DocIdentity docId = null;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true)
                    && taskProvider.CanBeSavedAsNewVersion(docId))
                {
                    this.taskProvider.SaveAsNewLFVersion(docId);
                }
                this.OnChangeSaveDestination();
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
                taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }

        /// <summary>
        /// Unlike the other save handlers there is no permission check: any tracked workbook is
        /// passed on with its FilterIndex set and the final argument false.
        /// </summary>
        protected virtual void HandleSaveToLF()
        {
            DocIdentity docId = null;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    //do preparation work
                    int typeIndex = this.GetDefaultSaveTypeIndex(excelWorkBook.FullName);
                    docId.FilterIndex = typeIndex;
                    this.taskProvider.SaveAsNewToLF(docId, excelWorkBook.FullName, this.GetSupportedSaveTypes(), false);
                }
                this.OnChangeSaveDestination();
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
                taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }

        /// <summary>
        /// Undo of check-out passes the workbook's full path so the provider can act on the local
        /// file; the refresh runs either way.
        /// </summary>
        protected virtual void HandleUndoCheckOutFromLF()
        {
            DocIdentity docId = null;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true)
                    && taskProvider.CanCheckOutBeUndone(docId))
                {
                    this.taskProvider.UndoCheckOutOfficeDoc(docId, excelWorkBook.FullName);
                }
                this.OnChangeSaveDestination();
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
                taskProvider.OnObnevioErrorOccur(docId, ex);
            }
        }

        /// <summary>
        /// The about box is always shown; if the lookup fails or the workbook is untracked, it gets
        /// an empty string as the additional information.
        /// </summary>
        protected virtual void HandleAboutInformation()
        {
            var info = string.Empty;
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    info = this.taskProvider.GetAdditionalInformation(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            ((PluginTaskProviderBase)this.taskProvider).ShowAbout(info);
        }

        protected virtual void HandleDebugInformation()
        {
        }

        /// <summary>
        /// Each CanCurrent* method follows the same pattern: resolve the active workbook, return
        /// the provider's answer for its DocIdentity, and return false when there is no active
        /// workbook, it is untracked, or anything throws, logging the exception.
        /// </summary>
        protected virtual bool CanCurrentDocBeCheckedOut()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.CanBeCheckedOut(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        protected virtual bool CanCurrentDocBeCheckedIn()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.CanBeCheckedIn(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        protected virtual bool CanCurrentDocBeSavedAsNewDocument()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.CanBeSavedAsNewDocument(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        protected virtual bool CanCurrentDocBeSavedAsNewInLinkGroup()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.CanBeSavedAsNewInLinkGroup(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        protected bool CanCurrentBeOverwritten()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.CanBeSavedAsOverwrite(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        protected virtual bool CanCurrentDocBeSavedAsNewVersion()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.CanBeSavedAsNewVersion(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        protected virtual bool CanCurrentDocCheckOutBeUndone()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.CanCheckOutBeUndone(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        protected virtual bool CanCurrentDocMetadataBeModified()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.CanMetadataBeModified(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        protected virtual bool CanCurrentDocVersionCommentBeEdited()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.CanVersionCommentBeEdited(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// Also called by the save and close wrappers below to decide whether Excel alerts are
        /// turned off or restored.
        /// </summary>
        protected virtual bool IsCurrentDocFromObnevio()
        {
            try
            {
                var excelWorkBook = this.GetActiveWorkbook();
                DocIdentity docId;
                if (this.workBookCollection.TryGetExcelWorkbookId(excelWorkBook, out docId, true))
                {
                    return this.taskProvider.IsObnevioDoc(docId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }
            return false;
        }

        /// <summary>
        /// Managed collaborators are disposed only when disposing is true, and each is nulled so a
        /// later call skips it; the COM release below runs on both the Dispose and the finalizer
        /// path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.workBookCollection != null)
                {
                    this.workBookCollection.Dispose();
                    this.workBookCollection = null;
                }

                if (this.taskProvider != null)
                {
                    this.taskProvider.Dispose();
                    this.taskProvider = null;
                }

                if (this.monitorProvider != null)
                {
                    this.monitorProvider.Dispose();
                    this.monitorProvider = null;
                }
            }

            //Dispose Excel process (a runtime reference is released only where Excel is a COM object)
            if (this.application != null && Marshal.IsComObject(this.application))
            {
                // ReleaseComObject returns the remaining reference count, so looping until it
                // reaches zero drops every reference this runtime wrapper holds on Excel.
                int iValue = 0;
                do
                {
                    iValue = Marshal.ReleaseComObject(this.application);
                }
                while (iValue > 0);

                // make sure all COM RCWs are reclaimed
                GC.Collect();
                // make sure all finalizers have run
                // when this method returns, we can actually trust that excel process is terminated.
                GC.WaitForPendingFinalizers();

                // Nulling the field makes a second Dispose skip the release loop.
                this.application = null;
            }
        }

        protected bool IsInteractive()
        {
            // Returns false only when the control found in the worksheet menu bar exists and is
            // disabled; when FindControl finds nothing the application counts as interactive.
            var commandBarControl = this.application.CommandBars["Worksheet Menu Bar"].FindControl(1, 18, Type.Missing, Type.Missing, true); //Insert Menu
            if (commandBarControl != null && !commandBarControl.Enabled)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps exceptions from the subclass's open handling inside the add-in: they are logged
        /// and the open event returns normally.
        /// </summary>
        protected void ExcelWorkbookOpen(Microsoft.Office.Interop.Excel.Workbook workBook)
        {
            try
            {
                this.ExcelWorkbookOpenCore(workBook);
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
        }

        /// <summary>
        /// A close already cancelled by someone else is left alone. Whether the active document is
        /// tracked as an LF document is read before the core handler runs, and for documents that
        /// are not, Excel alerts are switched back on afterwards; any exception is logged.
        /// </summary>
        protected void ExcelWorkbookBeforeClose(Microsoft.Office.Interop.Excel.Workbook workBook, ref bool cancel)
        {
            try
            {
                if (cancel)
                {
                    return;
                }

                var isFromLf = this.IsCurrentDocFromObnevio();
                this.ExcelWorkbookBeforeCloseCore(workBook, ref cancel);

                if (!isFromLf)
                {
                    workBook.Application.DisplayAlerts = true;
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.LogException(ex);
            }
        }

        /// <summary>
        /// Any save leaves silent mode. Alerts are turned off for LF documents and turned back on
        /// in MonitorProvider_AfterSave. For a save without the save dialog (SaveUI false) on a
        /// tracked workbook that is not inside an inner save, the DocIdentity is flagged as changed
        /// since its last successful save.
        /// </summary>
        protected void ExcelWorkbookBeforeSave(Microsoft.Office.Interop.Excel.Workbook oWB, bool SaveUI, ref bool Cancel)
        {
            this.LeaveSilentMode();

            if (this.IsCurrentDocFromObnevio())
            {
                oWB.Application.DisplayAlerts = false;
            }

            DocIdentity docId;
            if (!SaveUI && this.workBookCollection.TryGetExcelWorkbookId(oWB, out docId, true)
                && !docId.InnerSaveContext)
            {
                docId.HasChangesFromLastSuccessSave = true;
            }
        }

        protected void ExcelWindowActivate(Microsoft.Office.Interop.Excel.Workbook workBook, Microsoft.Office.Interop.Excel.Window wn)
        {
            try
            {
                // Activating a window leaves silent mode before the subclass reacts to the new
                // window.
                this.LeaveSilentMode();
                this.ExcelWindowActivateCore(workBook, wn);
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
        }

        protected void ExcelWorkbookBeforePrint(Microsoft.Office.Interop.Excel.Workbook workBook, ref bool Cancel)
        {
            // Printing turns silent mode on, and it stays on until a later save or window
            // activation calls LeaveSilentMode.
            this.EnterSilentMode();
        }

        protected IntPtr GetActiveWindowHandle()
        {
            try
            {
                // The window is looked up by class and by the application's current caption,
                // trying the first class and falling back to the second.
                IntPtr hWnd = SystemMethod.FindWindow("OMain", application.Caption); // hWnd for Office 2007
                if (hWnd != IntPtr.Zero)
                {
                    return hWnd;
                }
                return SystemMethod.FindWindow("XLMain", application.Caption); // hWnd for below Office 2007
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
            // Reached only when a lookup threw; the exception is logged and IntPtr.Zero is
            // returned, the same value as no window found.
            return IntPtr.Zero;
        }

        protected Microsoft.Office.Interop.Excel.Workbook GetActiveWorkbook()
        {
            try
            {
                // Any exception while reading ActiveWorkbook is swallowed and turned into null, so
                // callers pass null on to TryGetExcelWorkbookId instead of handling the error.
                return this.application.ActiveWorkbook;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A null workbook is skipped; after any close, when no workbooks remain open, Alt+F4 is
        /// sent and SendWait blocks until the keystroke is processed, closing the window that has
        /// focus.
        /// </summary>
        protected void CloseWorkbook(Microsoft.Office.Interop.Excel.Workbook workBook)
        {
            if (workBook != null)
            {
                workBook.Close();
            }

            if (application.Workbooks.Count == 0)
            {
                SendKeys.SendWait("%{F4}");
            }
        }

        /// <summary>
        /// Matches the subclass's format list by key case-insensitively; with no match Find returns
        /// a default pair, so the result is null.
        /// </summary>
        protected object GetFileFormatByExtension(string extension)
        {
            var fileTypes = GetSupportedFileFormats();
            var fileFormat = fileTypes.Find(delegate(KeyValuePair<string, object> format)
            {
                return String.Compare(format.Key, extension, true) == 0;
            });

            return fileFormat.Value;
        }

        protected void DiscardExcelWorkbookChanges(Microsoft.Office.Interop.Excel.Workbook workBook)
        {
            // Only clears Excel's dirty flag: the content in memory stays as edited, and the file
            // on disk keeps its last saved state until another save.
            workBook.Saved = true;
        }

        protected bool IsExcelWorkbookChanged(Microsoft.Office.Interop.Excel.Workbook workBook)
        {
            // True when Excel reports unsaved changes; the inverse of the Saved flag that
            // DiscardExcelWorkbookChanges sets.
            return !workBook.Saved;
        }

        #region IBasePlugin Members

        /// <summary>
        /// Returns null while any window of class bosa_sdm_XL9 exists, when no workbook is active,
        /// or when the active workbook is untracked; otherwise pairs its DocIdentity with its
        /// FullName. The runtime reference to the workbook is released in finally on every path,
        /// and an exception is only traced.
        /// </summary>
        public MonitorInfo GetMonitorInfo()
        {
            var wnd = SystemMethod.FindWindow("bosa_sdm_XL9", null);
            if (wnd != IntPtr.Zero)
            {
                return null;
            }

            string fullPath = null;
            DocIdentity docId = null;
            Microsoft.Office.Interop.Excel.Workbook workBook = null;
            try
            {
                workBook = this.GetActiveWorkbook();

                if (workBookCollection.TryGetExcelWorkbookId(workBook, out docId, true))
                {
                    fullPath = workBook.FullName;
                }
            }
            catch (Exception ex)
            {
                EventLogger.TraceDebug(ex);
            }
            finally
            {
                if (workBook != null)
                {
                    Marshal.ReleaseComObject(workBook);
                    workBook = null;
                }
            }

            if (docId == null)
            {
                return null;
            }

            return new MonitorInfo() { DocumentId = docId, FullPath = fullPath };
        }

        /// <summary>
        /// Closes all workbooks with alerts off so no save prompt blocks shutdown, tracing any
        /// failure, then disposes the shared temp-file manager, the collaborators and the COM
        /// reference, and suppresses finalization so Dispose(false) never runs later.
        /// </summary>
        public void Dispose()
        {
            var displayAlert = application.DisplayAlerts;
            try
            {
                application.DisplayAlerts = false;
                application.Workbooks.Close();
            }
            catch (Exception ex)
            {
                EventLogger.TraceDebug(ex);
            }
            TempFileManager.Instance.Dispose();
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns null for an empty or nonexistent path. A workbook already open at the same path
        /// is activated and its window restored and brought to the foreground instead of being
        /// opened twice; otherwise the short path form is opened with UpdateLinks true and brought
        /// forward only when activate is set. Either way the path is returned as given, not its
        /// short form.
        /// </summary>
        public string OpenDocument(string path, bool activate)
        {
            if (string.IsNullOrEmpty(path) || !LongFile.Exists(path))
            {
                return null;
            }
            var shortPath = LongPath.ToShortPathName(path);
            foreach (_Workbook wb in this.application.Workbooks)
            {
                if (LongPath.AreTheSamePath(wb.FullName, path))
                {
                    wb.Activate();
                    IntPtr hwnd = new IntPtr(this.application.Hwnd);
                    if (hwnd != IntPtr.Zero)
                    {
                        // Set the status of windows to show not minimized
                        SystemMethod.ShowWindowAsync(hwnd, 3);

                        SystemMethod.SetForegroundWindow(hwnd);
                    }
                    // don't open the file again if it has been opened, just activate an exist instance
                    return path;
                }
            }
            var missing = Type.Missing;
            var updateLinks = true;
            var readOnly = false;

            // Excel receives the short form of the path while the comparison above used the long
            // path as given.
            var doc = this.application.Workbooks.Open(shortPath, updateLinks, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            if (activate)
            {
                doc.Activate();
                IntPtr hwnd = new IntPtr(this.application.Hwnd);
                if (hwnd != IntPtr.Zero)
                {
                    // Set the status of windows to show not minimized
                    SystemMethod.ShowWindowAsync(hwnd, 3);

                    SystemMethod.SetForegroundWindow(hwnd);
                }
            }

            return path;
        }

        public string GetSupportedFilter()
        {
            // Formats the subclass's open types into one filter string through
            // DocumentSaveType.Format.
            return DocumentSaveType.Format(this.GetSupportedOpenTypes());
        }

        #endregion

        public void EnterSilentMode()
        {
            // The null check turns this into a no-op once Dispose(true) has nulled the monitor.
            if (this.monitorProvider != null)
            {
                this.monitorProvider.SilentMode = true;
            }
        }

        public void LeaveSilentMode()
        {
            // Same guard as EnterSilentMode; called from the save and window-activation wrappers.
            if (this.monitorProvider != null)
            {
                this.monitorProvider.SilentMode = false;
            }
        }

        public void TryCloseApplication()
        {
            // Same tail as CloseWorkbook without closing anything: Alt+F4 is sent only when no
            // workbook remains open.
            if (this.application.Workbooks.Count == 0)
            {
                SendKeys.SendWait("%{F4}");
            }
        }
    }
}
