/*
 * Saves an Excel workbook for upload and ties this Excel 2007 plug-in to Excel's application
 * events. SaveWorkbookLocally takes one of two paths. If no new name is requested and the workbook
 * already lives at an existing rooted path, it saves the file in place and returns that path.
 * Otherwise it writes a copy, or a PDF export, to a temp file and returns the temp path.
 * RegisterEventHandlers connects the event sink to the application and routes its events to the
 * base class handlers. Dispose releases the sink before the base class is disposed.
 */
using System;
using System.Reflection;
using System.IO;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Base;
using Microsoft.Office.Interop.Excel;

namespace Obnevio.OfficePlugin
{
    internal sealed class Excel2007DocumentSaver : ExcelOperationBaseEx
    {
        /// <summary>
        /// Used by the base class for labels, for example the ribbon tab caption check in GetLabel.
        /// "Excel 2007" contains no "2013", so the tab reads "Obnevio".
        /// </summary>
        protected override string ApplicationCaption
        {
            get { return "Excel 2007"; }
        }

        /// <summary>
        /// Created with the saver and disposed and set to null in Dispose. RegisterEventHandlers
        /// and UnregisterEventHandlers depend on it being present.
        /// </summary>
        private Excel2007EventsSink eventSink = new Excel2007EventsSink();

        internal Excel2007DocumentSaver(Application application) : base(application)
        {
            // Turns on visual styles for Windows Forms UI that the plug-in shows after this point.
            System.Windows.Forms.Application.EnableVisualStyles();
        }

        /// <summary>
        /// hasChanges is false on the in-place path until the Saved flag is read, and true on every
        /// copy or export path.
        /// </summary>
        protected override string SaveWorkbookLocally(Workbook workBook, string saveName, string saveAsExtension, out bool hasChanges)
        {
            var saveAsPath = workBook.FullName;
            hasChanges = false;
            // The in-place path needs all three conditions. A workbook never written to disk has a
            // FullName that is not a rooted path, so it falls through to the temp-file path below.
            if (string.IsNullOrEmpty(saveName) && Path.IsPathRooted(saveAsPath) && LongFile.Exists(saveAsPath))
            {
                // This is read before Save, because Save sets Saved back to true. For example,
                // Saved false gives hasChanges true.
                hasChanges = !workBook.Saved;
                if (!LongFile.IsReadOnly(saveAsPath))
                {
                    var beforeSave = LongFile.GetLength(saveAsPath);
                    try
                    {
                        // call api force to save if partial local will be saved
                        workBook.Save();
                        workBook.Saved = true;
                    }
                    catch
                    {
                        // if save failed, don't need to save locally
                    }
                }
                // The existing path is returned even when the file is read-only or Save failed, so
                // the caller works with whatever is on disk.
                return saveAsPath;
            }
            hasChanges = true;

            // Missing parts are taken from the current FullName. Example: saveName "Report" with
            // an empty extension on "C:\x\Budget.xlsx" becomes "Report" + ".xlsx" in a temp
            // folder.
            if (string.IsNullOrEmpty(saveName))
                saveName = Path.GetFileNameWithoutExtension(saveAsPath);
            if (string.IsNullOrEmpty(saveAsExtension))
                saveAsExtension = LongPath.GetExtension(saveAsPath);

            var missed = Type.Missing;
            var saveAsFormat = GetFileFormatByExtension(saveAsExtension);
            // When no format matches the extension, Type.Missing leaves the format argument
            // omitted in the SaveAs call.
            if (saveAsFormat == null)
                saveAsFormat = missed;
            // save as another office file to local, it would throw exception when got file local dir which user may not have access to.
            saveAsPath = IOUtil.GetTempFilePath(saveName + saveAsExtension);
            // The comparison ignores case, so ".PDF" also takes the export branch.
            if (string.Compare(saveAsExtension, ".pdf", true) != 0)
            {
                // save as another office file to check in
                object saveAsName = saveAsPath;
                // Alerts are switched off so overwrite and compatibility prompts do not block
                // SaveAs; they are switched back on even if SaveAs throws.
                application.DisplayAlerts = false;
                try
                {
                    workBook.SaveAs(saveAsName, saveAsFormat, missed, missed, missed, missed, XlSaveAsAccessMode.xlExclusive, missed, missed, missed, missed, missed);
                    // This extension match is case-sensitive, unlike the PDF check above. If the
                    // matching type is not a copy, the workbook is marked saved so Excel does not
                    // prompt again.
                    var saveType = GetSupportedSaveTypes().Find((r) => string.Compare(r.Extension, saveAsExtension) == 0);
                    if (saveType != null && saveType.MakeCopy == false)
                        workBook.Saved = true;
                }
                finally
                {
                    application.DisplayAlerts = true;
                }
            }
            else
            {
                // generate pdf file
                workBook.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, saveAsPath, missed, missed, missed, missed, missed, missed, missed);
            }

            return saveAsPath;
        }

        #region IDisposable Members

        /// <summary>
        /// The sink is disposed only on the disposing path, and nulled so a second Dispose skips
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // call overload in base
            if (disposing && eventSink != null)
            {
                eventSink.Dispose();
                eventSink = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        public void RegisterEventHandlers()
        {
            // The sink is connected to the application before the handlers are attached.
            eventSink.SetupConnection(application);
            eventSink.xlWorkbookOpen += new Excel2007EventsSink.DWorkbookOpen(ExcelWorkbookOpen);
            eventSink.xlWorkbookBeforeClose += new Excel2007EventsSink.DWorkbookBeforeClose(ExcelWorkbookBeforeClose);
            eventSink.xlWorkbookBeforeSave += new Excel2007EventsSink.DWorkbookBeforeSave(ExcelWorkbookBeforeSave);
            eventSink.xlWindowActivate += new Excel2007EventsSink.DWindowActivate(ExcelWindowActivate);
            eventSink.xlWorkbookBeforePrint += new Excel2007EventsSink.DWorkbookBeforePrint(ExcelWorkbookBeforePrint);
        }

        public void UnregisterEventHandlers()
        {
          // Only the sink's connection is removed; the delegates added in RegisterEventHandlers
          // stay attached to the sink.
          this.eventSink.RemoveConnection();
        }
    }
}
