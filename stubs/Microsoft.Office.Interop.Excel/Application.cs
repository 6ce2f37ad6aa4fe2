// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): the Excel application; it raises the events the add-in listens to.
namespace Microsoft.Office.Interop.Excel
{
    using Microsoft.Office.Core;

    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
            CommandBars = new CommandBars();
            CommandBars.Add(new CommandBar("Worksheet Menu Bar", 265));
            Caption = "Microsoft Excel";
            DisplayAlerts = true;
        }

        public Workbooks Workbooks { get; private set; }
        public Workbook ActiveWorkbook { get; private set; }
        public CommandBars CommandBars { get; private set; }
        public string Caption { get; set; }
        public int Hwnd { get { return 0; } }
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }

        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        public event AppEvents_WorkbookBeforePrintEventHandler WorkbookBeforePrint;
        public event AppEvents_WindowActivateEventHandler WindowActivate;

        /// <summary>
        /// There is no keyboard to send keys to.
        /// </summary>
        public void SendKeys(object Keys, object Wait = null)
        {
        }

        internal void Activate(Workbook workbook)
        {
            ActiveWorkbook = workbook;
            if (WindowActivate != null)
                WindowActivate(workbook, workbook.Window);
        }

        internal void Deactivate(Workbook closed, Workbook next)
        {
            if (ActiveWorkbook == closed)
                ActiveWorkbook = null;
            if (next != null && ActiveWorkbook == null)
                Activate(next);
        }

        internal void RaiseWorkbookOpen(Workbook workbook)
        {
            if (WorkbookOpen != null)
                WorkbookOpen(workbook);
        }

        internal bool RaiseBeforeSave(Workbook workbook, bool saveAsUI)
        {
            bool cancel = false;
            if (WorkbookBeforeSave != null)
                WorkbookBeforeSave(workbook, saveAsUI, ref cancel);
            return !cancel;
        }

        internal bool RaiseBeforeClose(Workbook workbook)
        {
            bool cancel = false;
            if (WorkbookBeforeClose != null)
                WorkbookBeforeClose(workbook, ref cancel);
            return !cancel;
        }
    }
}
