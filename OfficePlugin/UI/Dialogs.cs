using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common;
using Obnevio.OfficePlugin.Connector;
using Obnevio.OfficePlugin.Resource.Properties;

namespace Obnevio.OfficePlugin.UI
{
    /// <summary>
    /// A plain dialog: labelled rows above OK and Cancel.
    /// </summary>
    public class OPDialog : Form
    {
        private readonly FlowLayoutPanel rows = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(8) };

        public OPDialog(string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(rows);
            Controls.Add(buttons);
        }

        protected T AddRow<T>(string label, T control) where T : Control
        {
            if (!string.IsNullOrEmpty(label))
                rows.Controls.Add(new Label { Text = label, AutoSize = true });
            control.Width = 360;
            rows.Controls.Add(control);
            return control;
        }
    }

    /// <summary>One line of text.</summary>
    public class TextInputDialog : OPDialog
    {
        private readonly TextBox box;

        public TextInputDialog(string caption, string value) : base(caption)
        {
            box = AddRow(null, new TextBox { Text = value ?? string.Empty });
        }

        public string Value { get { return box.Text; } }
    }

    /// <summary>Picks one or several of a list.</summary>
    public class ListSelectionDialog : OPDialog
    {
        private readonly ListBox list;

        public ListSelectionDialog(string caption, IEnumerable<string> items, bool multiple) : base(caption)
        {
            list = AddRow(null, new ListBox { Height = 160, SelectionMode = multiple ? SelectionMode.MultiExtended : SelectionMode.One });
            list.Items.AddRange(items.Cast<object>().ToArray());
            if (list.Items.Count > 0)
                list.SelectedIndex = 0;
        }

        public List<int> SelectedIndices { get { return list.SelectedIndices.Cast<int>().ToList(); } }
    }

    /// <summary>
    /// The repository to work with: the one the settings name (ServiceUrl and Repository), or
    /// the service address and repository the user types.
    /// </summary>
    public class RepositorySelectionDialog : OPDialog
    {
        private readonly TextBox url;
        private readonly TextBox repository;

        public RepositorySelectionDialog() : base(Resources.Repository_Caption)
        {
            url = AddRow("Service", new TextBox { Text = OPSettings.ServiceUrl });
            repository = AddRow("Repository", new TextBox { Text = OPSettings.Repository });
        }

        public IOPConnector Connector { get; private set; }

        /// <summary>Chooses the repository of the settings without asking, when they name one.</summary>
        public bool TryPassThroughSelection()
        {
            if (string.IsNullOrEmpty(OPSettings.ServiceUrl) || string.IsNullOrEmpty(OPSettings.Repository))
                return false;
            Connector = new OPWebServiceConnector(OPSettings.ServiceUrl, OPSettings.Repository);
            return true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                Connector = new OPWebServiceConnector(url.Text, repository.Text);
            base.OnFormClosing(e);
        }
    }

    /// <summary>The cloud account's service address (CloudUrl) and repository.</summary>
    public class CloudURLDialog : OPDialog
    {
        private readonly TextBox url;
        private readonly TextBox repository;

        public CloudURLDialog() : base(Resources.Cloud_Caption)
        {
            url = AddRow("Address", new TextBox { Text = OPSettings.CloudUrl });
            repository = AddRow("Repository", new TextBox { Text = OPSettings.Repository });
        }

        public IOPConnector Connector { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                Connector = new OPWebServiceConnector(url.Text, repository.Text, true);
            base.OnFormClosing(e);
        }
    }

    /// <summary>Where and under which name a document goes.</summary>
    public class SaveDocumentDialog : OPDialog
    {
        private readonly TextBox folder;
        private readonly TextBox name;

        public SaveDocumentDialog(string folderPath, string documentName) : base(Resources.SaveDocument_Caption)
        {
            folder = AddRow(Resources.SaveDocument_Folder, new TextBox { Text = folderPath });
            name = AddRow(Resources.SaveDocument_Name, new TextBox { Text = documentName });
        }

        public string Folder { get { return folder.Text; } }
        public string DocumentName { get { return name.Text; } }
    }

    /// <summary>Which attachments to save, and whether to the folder open in the client.</summary>
    public class SaveAttachmentsDialog : OPDialog
    {
        private readonly List<Guid> ids;
        private readonly CheckedListBox list;
        private readonly CheckBox openFolder;

        public SaveAttachmentsDialog(Dictionary<Guid, string> attachments, bool openFolderAvailable, bool saveToOpenFolder) : base(Resources.Attachments_Caption)
        {
            ids = attachments.Keys.ToList();
            list = AddRow(null, new CheckedListBox { Height = 160, CheckOnClick = true });
            foreach (var id in ids)
                list.Items.Add(attachments[id], true);
            openFolder = AddRow(null, new CheckBox { Text = Resources.Attachments_OpenFolder, Enabled = openFolderAvailable, Checked = openFolderAvailable && saveToOpenFolder });
        }

        public bool SaveToOpenFolder { get { return openFolder.Checked; } }

        public List<Guid> SelectedAttachments { get { return list.CheckedIndices.Cast<int>().Select(i => ids[i]).ToList(); } }
    }

    /// <summary>The reason an export is audited with.</summary>
    public class AuditExportingDialog : OPDialog
    {
        private readonly ComboBox reasons;

        public AuditExportingDialog() : base(Resources.AuditReason_Caption)
        {
            reasons = AddRow(null, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        }

        public CommonAuditReason[] Reasons
        {
            get { return reasons.Items.Cast<CommonAuditReason>().ToArray(); }
            set { reasons.Items.Clear(); reasons.Items.AddRange(value); }
        }

        public int SelectedIndex
        {
            get { return reasons.SelectedIndex; }
            set { reasons.SelectedIndex = value; }
        }
    }

    /// <summary>The repository documents to attach, by path, and whether as shortcuts.</summary>
    public class AttachDocumentDialog : OPDialog
    {
        private readonly TextBox paths;
        private readonly CheckBox shortcut;

        public AttachDocumentDialog() : base(Resources.AttachDocument_Caption)
        {
            paths = AddRow(Resources.AttachDocument_Paths, new TextBox { Multiline = true, Height = 100 });
            shortcut = AddRow(null, new CheckBox { Text = Resources.AttachDocument_Shortcut });
        }

        public string[] Paths { get { return paths.Lines.Where(l => l.Trim().Length > 0).ToArray(); } }
        public bool AsShortcut { get { return shortcut.Checked; } }
    }

    public static class LFMessageBoxUtil
    {
        /// <summary>Logs the error and tells the user its message.</summary>
        public static void ShowException(string caption, Exception ex)
        {
            EventLogger.LogException(ex);
            MessageBoxUtil.ShowWarning(ex.Message, caption);
        }
    }
}
