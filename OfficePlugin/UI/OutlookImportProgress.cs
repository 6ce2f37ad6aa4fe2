using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common;
using Obnevio.OfficePlugin.Operation.ComponentModel;
using Obnevio.OfficePlugin.Resource.Properties;
using Obnevio.OfficePlugin.UI.Event;

namespace Obnevio.OfficePlugin.UI
{
    /// <summary>
    /// The progress of an Outlook import: a small window while the add-in runs with its user
    /// interface, and a summary (saved items, errors) at the end. Double-clicking an error opens
    /// its item (OpenImportMail).
    /// </summary>
    public sealed class OutlookImportProgress : IUpdateImportProgress, IDisposable
    {
        private readonly Form form;
        private readonly ProgressBar bar;
        private readonly ListBox errors;
        private readonly List<Guid> errorItems = new List<Guid>();
        private int count;
        private int done;

        public OutlookImportProgress(IntPtr owner)
        {
            if (!App.Instance.StartedInUI)
                return;
            form = new Form { Text = Resources.RES13607, Width = 420, Height = 220, StartPosition = FormStartPosition.CenterScreen };
            bar = new ProgressBar { Dock = DockStyle.Top };
            errors = new ListBox { Dock = DockStyle.Fill };
            errors.DoubleClick += (s, e) =>
            {
                if (errors.SelectedIndex >= 0 && OpenImportMail != null)
                    OpenImportMail(new OpenImportDocumentEventArgs { ItemId = errorItems[errors.SelectedIndex] });
            };
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            cancel.Click += (s, e) => CancelImport();
            form.Controls.Add(errors);
            form.Controls.Add(bar);
            form.Controls.Add(cancel);
        }

        public event OpenImportMailHandler OpenImportMail;

        public bool Cancelled { get; private set; }

        public int ErrorCount { get { return errorItems.Count; } }

        public void StartImport(int count)
        {
            this.count = count;
            if (form == null)
                return;
            bar.Maximum = Math.Max(count, 1);
            form.Show(new SystemMethod.OPWindowOwner(IntPtr.Zero));
            Application.DoEvents();
        }

        public void BeforeImportDocument()
        {
            EventLogger.TraceDebug(Resources.Import_Progress, done + 1, count);
            if (form == null)
                return;
            form.Text = string.Format(Resources.Import_Progress, done + 1, count);
            Application.DoEvents();
        }

        public void AfterImportDocument()
        {
            done++;
            if (form == null)
                return;
            bar.Value = Math.Min(done, bar.Maximum);
            Application.DoEvents();
        }

        public void ReportError(ImportError error, Guid itemId)
        {
            errorItems.Add(itemId);
            var text = (error.ItemName ?? string.Empty) + ": " + (error.Exception != null ? error.Exception.Message : string.Empty);
            EventLogger.LogWarning(text);
            if (errors != null)
                errors.Items.Add(text);
        }

        public void CancelImport()
        {
            Cancelled = true;
        }

        public void StopImport()
        {
            if (errorItems.Count > 0)
                MessageBoxUtil.ShowWarning(string.Format(Resources.Import_Errors, errorItems.Count), Resources.RES13607);
            if (form != null)
                form.Hide();
        }

        public void Dispose()
        {
            if (form != null)
                form.Dispose();
        }
    }
}
