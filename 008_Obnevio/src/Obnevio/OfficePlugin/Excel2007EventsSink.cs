using System;
using Microsoft.Office.Interop.Excel;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// Passes the Excel application's workbook events on to the add-in while connected.
    /// </summary>
    internal sealed class Excel2007EventsSink : IDisposable
    {
        public delegate void DWorkbookOpen(Workbook workBook);
        public delegate void DWorkbookBeforeClose(Workbook workBook, ref bool cancel);
        public delegate void DWorkbookBeforeSave(Workbook workBook, bool saveAsUI, ref bool cancel);
        public delegate void DWindowActivate(Workbook workBook, Window window);
        public delegate void DWorkbookBeforePrint(Workbook workBook, ref bool cancel);

        public event DWorkbookOpen xlWorkbookOpen;
        public event DWorkbookBeforeClose xlWorkbookBeforeClose;
        public event DWorkbookBeforeSave xlWorkbookBeforeSave;
        public event DWindowActivate xlWindowActivate;
        public event DWorkbookBeforePrint xlWorkbookBeforePrint;

        private Application application;

        public void SetupConnection(Application application)
        {
            RemoveConnection();
            this.application = application;
            application.WorkbookOpen += OnWorkbookOpen;
            application.WorkbookBeforeClose += OnWorkbookBeforeClose;
            application.WorkbookBeforeSave += OnWorkbookBeforeSave;
            application.WindowActivate += OnWindowActivate;
            application.WorkbookBeforePrint += OnWorkbookBeforePrint;
        }

        public void RemoveConnection()
        {
            if (application == null)
                return;
            application.WorkbookOpen -= OnWorkbookOpen;
            application.WorkbookBeforeClose -= OnWorkbookBeforeClose;
            application.WorkbookBeforeSave -= OnWorkbookBeforeSave;
            application.WindowActivate -= OnWindowActivate;
            application.WorkbookBeforePrint -= OnWorkbookBeforePrint;
            application = null;
        }

        private void OnWorkbookOpen(Workbook wb)
        {
            if (xlWorkbookOpen != null)
                xlWorkbookOpen(wb);
        }

        private void OnWorkbookBeforeClose(Workbook wb, ref bool cancel)
        {
            if (xlWorkbookBeforeClose != null)
                xlWorkbookBeforeClose(wb, ref cancel);
        }

        private void OnWorkbookBeforeSave(Workbook wb, bool saveAsUI, ref bool cancel)
        {
            if (xlWorkbookBeforeSave != null)
                xlWorkbookBeforeSave(wb, saveAsUI, ref cancel);
        }

        private void OnWindowActivate(Workbook wb, Window wn)
        {
            if (xlWindowActivate != null)
                xlWindowActivate(wb, wn);
        }

        private void OnWorkbookBeforePrint(Workbook wb, ref bool cancel)
        {
            if (xlWorkbookBeforePrint != null)
                xlWorkbookBeforePrint(wb, ref cancel);
        }

        public void Dispose()
        {
            RemoveConnection();
        }
    }
}
