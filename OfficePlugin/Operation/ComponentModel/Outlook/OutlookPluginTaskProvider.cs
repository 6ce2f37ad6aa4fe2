using System;
using System.Linq;
using System.Windows.Forms;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common;
using Obnevio.OfficePlugin.Common.ComponentModel;
using Obnevio.OfficePlugin.Connector;
using Obnevio.OfficePlugin.UI;

namespace Obnevio.OfficePlugin.Operation.ComponentModel.Outlook
{
    /// <summary>
    /// The repository side of the Outlook add-in: importing mails and attachments as repository
    /// documents, and choosing repository documents to attach to the open item.
    /// </summary>
    public class OutlookPluginTaskProvider : PluginTaskProviderBase
    {
        /// <summary>Raised with the chosen documents; the add-in attaches them and sets Success.</summary>
        public event EventHandler<AttachDocumentEventArgs> AttachDocument;

        /// <summary>Raised to let the user pick an Outlook folder (archive settings).</summary>
        public event EventHandler<PickupOutlookFolderArgs> PickupOutlookFolder;

        /// <summary>
        /// The folder an item goes to: the chosen one, or with DefaultFolder the user's default
        /// import folder when there is one.
        /// </summary>
        private static string GetFolder(ImporterParam param)
        {
            if ((param.ImportFlags & EmailImportFlags.DefaultFolder) == EmailImportFlags.DefaultFolder)
            {
                var folder = param.Connector.GetOptions().DefaultImportFolder;
                if (!string.IsNullOrEmpty(folder))
                    return folder;
            }
            return param.ParentEntryPath;
        }

        private static ImporterParam Import(ImporterParam param, string name, string extension, string file)
        {
            param.Error = null;
            try
            {
                var folder = GetFolder(param);
                var mimeType = Base.DocumentSaveType.GetFromExtension(extension, false).Application;
                var entry = param.Connector.CreateDocument(folder, name, extension, mimeType, param.VolumeId, 0);
                param.Connector.ImportDocument(entry.Id, file, extension);
                EventLogger.LogInformation("Imported {0} as {1} (entry {2}).", name, entry.Path, entry.Id);
            }
            catch (Exception ex)
            {
                param.Error = new ImportError { Exception = ex, ItemName = name };
            }
            return param;
        }

        /// <summary>Imports the saved mail as a message document named by its subject.</summary>
        public ImporterParam SaveMailItemToLF(ImporterParam param, MessageParser message, IUpdateImportProgress dialog, int? clientProcessId)
        {
            return Import(param, message.Name, message.Extension, message.FilePath);
        }

        /// <summary>Imports the saved attachment as a document of its own.</summary>
        public ImporterParam SaveAttachmentToLF(ImporterParam param, AttachmentParser attachment, OutlookStorageParser message, IUpdateImportProgress dialog, int? clientProcessId)
        {
            return Import(param, attachment.Name, attachment.Extension, attachment.FilePath);
        }

        /// <summary>
        /// Asks for repository documents (by path) and has the add-in attach them to the open
        /// item, as files or as shortcuts.
        /// </summary>
        public void HandleAttachLfDocument()
        {
            var connector = SelectConnector();
            if (connector == null)
                return;
            string[] paths;
            bool shortcut;
            using (var dialog = new AttachDocumentDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                paths = dialog.Paths;
                shortcut = dialog.AsShortcut;
            }
            var documents = paths.Select(path => connector.GetEntry(path.Trim())).Where(entry => !entry.IsFolder)
                .Select(entry => new AttachmentDocument { EntryId = entry.Id, Name = entry.Name, Extension = entry.Extension }).ToArray();
            var args = new AttachDocumentEventArgs { Connector = connector, SelectedEntries = documents, Format = shortcut ? ExportDocFormat.Shortcut : ExportDocFormat.Electronic };
            if (AttachDocument != null)
                AttachDocument(this, args);
            if (!args.Success)
                EventLogger.LogWarning("Not every document could be attached.");
        }
    }
}
