using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Obnevio.OfficePlugin.Base;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common.Event;
using Obnevio.OfficePlugin.Connector;
using Obnevio.OfficePlugin.Connector.LFSOWrapper;
using Obnevio.OfficePlugin.Resource.Properties;
using Obnevio.OfficePlugin.UI;

namespace Obnevio.OfficePlugin.Common.ComponentModel
{
    /// <summary>
    /// The repository side of a document add-in (Excel): saving the open document as a new
    /// repository document, as a new version, over itself, checking it out and in. The document's
    /// content is asked of the add-in through BeforeSaveToLF.
    /// </summary>
    public class OfficePluginTaskProvider : PluginTaskProviderBase
    {
        public event EventHandler<DocIdentityEventArgs> OpenDocument;
        public event EventHandler<DocIdentityEventArgs> CloseDocument;
        public event EventHandler<DocIdentityEventArgs> OpenDocumentInNewWindow;
        public event EventHandler<BeforeSaveToLFEventArgs> BeforeSaveToLF;
        public event EventHandler<SaveAsLocalFileEventArgs> SaveAsLocalFile;
        public event EventHandler<CustomPropertyEventArgs> UpdateCustomProperty;
        public event EventHandler<CompareDocumentsEventArgs> CompareDocument;

        /// <summary>Local files of repository documents, so that reopening one finds its entry.</summary>
        private readonly Dictionary<string, DocIdentity> localFiles = new Dictionary<string, DocIdentity>(StringComparer.OrdinalIgnoreCase);

        #region State

        public bool IsObnevioDoc(DocIdentity docId)
        {
            return docId != null && docId.EntryId > 0;
        }

        public bool CanBeCheckedOut(DocIdentity docId)
        {
            return IsObnevioDoc(docId) && !docId.IsCheckedOut;
        }

        public bool CanBeCheckedIn(DocIdentity docId)
        {
            return IsObnevioDoc(docId) && docId.IsCheckedOut;
        }

        public bool CanCheckOutBeUndone(DocIdentity docId)
        {
            return IsObnevioDoc(docId) && docId.IsCheckedOut;
        }

        public bool CanVersionCommentBeEdited(DocIdentity docId)
        {
            return IsObnevioDoc(docId) && docId.IsCheckedOut;
        }

        public bool CanMetadataBeModified(DocIdentity docId)
        {
            return IsObnevioDoc(docId);
        }

        public bool CanBeSavedAsNewDocument(DocIdentity docId)
        {
            return docId != null;
        }

        public bool CanBeSavedAsNewInLinkGroup(DocIdentity docId)
        {
            return IsObnevioDoc(docId) && docId.LinkGroupId > 0;
        }

        /// <summary>A versioned document takes changes only while checked out.</summary>
        public bool CanBeSavedAsOverwrite(DocIdentity docId)
        {
            return IsObnevioDoc(docId) && (!docId.IsVersioned || docId.IsCheckedOut);
        }

        public bool CanBeSavedAsNewVersion(DocIdentity docId)
        {
            return IsObnevioDoc(docId);
        }

        #endregion

        #region Host documents

        /// <summary>
        /// A document opened in the host: the repository document it is the local file of, or a
        /// plain one.
        /// </summary>
        public DocIdentity OpenOfficeDoc(DocIdentity docId, string fullName, bool readOnly)
        {
            lock (localFiles)
            {
                DocIdentity known;
                if (!string.IsNullOrEmpty(fullName) && localFiles.TryGetValue(Path.GetFullPath(fullName), out known))
                    return known;
            }
            return docId ?? new DocIdentity();
        }

        /// <summary>
        /// The document may always close; one still checked out stays checked out for later.
        /// </summary>
        public bool CloseOfficeDoc(DocIdentity docId, string fullName, List<DocumentSaveType> saveTypes, bool changed)
        {
            if (IsObnevioDoc(docId) && docId.IsCheckedOut)
                EventLogger.LogWarning(docId.EntryPath + " stays checked out.");
            return true;
        }

        /// <summary>The user saved the repository document locally: the saved file goes up too.</summary>
        public void AfterSave(DocIdentity docId, string fullPath, List<DocumentSaveType> saveTypes, bool upload)
        {
            if (upload && docId.HasChangesFromLastSuccessSave && CanBeSavedAsOverwrite(docId))
            {
                GetConnector(docId).ImportDocument(docId.EntryId, fullPath, LongPath.GetExtension(fullPath));
                docId.HasChangesFromLastSuccessSave = false;
            }
        }

        public void AfterSaveAs(DocIdentity docId, string fullPath)
        {
            Remember(docId, fullPath);
        }

        /// <summary>A scheduled save of local changes; true when it went to the repository.</summary>
        public bool Schedule(DocIdentity docId, string fullPath, List<DocumentSaveType> saveTypes)
        {
            if (!docId.HasChangesFromLastSuccessSave || !CanBeSavedAsOverwrite(docId))
                return false;
            AfterSave(docId, fullPath, saveTypes, true);
            return true;
        }

        private void Remember(DocIdentity docId, string fullPath)
        {
            if (!IsObnevioDoc(docId) || string.IsNullOrEmpty(fullPath) || !Path.IsPathRooted(fullPath))
                return;
            lock (localFiles)
                localFiles[Path.GetFullPath(fullPath)] = docId;
        }

        #endregion

        #region Saving

        /// <summary>
        /// Has the add-in save the document and hand over the file. A failure of the add-in after
        /// the file was handed over is logged, and the file is used.
        /// </summary>
        private string GetContent(DocIdentity docId, List<DocumentSaveType> saveTypes, string saveName, out string extension)
        {
            var type = saveTypes != null && docId.FilterIndex >= 0 && docId.FilterIndex < saveTypes.Count ? saveTypes[docId.FilterIndex] : null;
            var args = new BeforeSaveToLFEventArgs
            {
                DocId = docId,
                ExtraSave = true,
                SaveName = saveName,
                SaveAsExtension = type != null ? type.Extension : null,
                DocDestination = Path.Combine(IOUtil.GetTempFolder(), "content"),
            };
            docId.InnerSaveContext = true;
            try
            {
                if (BeforeSaveToLF != null)
                    BeforeSaveToLF(this, args);
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
            finally
            {
                docId.InnerSaveContext = false;
            }
            if (!File.Exists(args.DocDestination))
                throw new IOException(Resources.Error_LocalCopyMissing);
            extension = args.SaveAsExtension;
            return args.DocDestination;
        }

        private void SaveAsNew(DocIdentity docId, string fullPath, List<DocumentSaveType> saveTypes, int linkGroupId)
        {
            var connector = IsObnevioDoc(docId) ? GetConnector(docId) : SelectConnector();
            if (connector == null)
                return;
            var options = connector.GetOptions();
            var folder = options.RecentImportFolder;
            var name = Path.GetFileNameWithoutExtension(fullPath);
            if (App.Instance.StartedInUI)
            {
                using (var dialog = new SaveDocumentDialog(folder, name))
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;
                    folder = dialog.Folder;
                    name = dialog.DocumentName;
                }
            }
            string extension;
            var file = GetContent(docId, saveTypes, null, out extension);
            var entry = connector.CreateDocument(folder, name, extension, DocumentSaveType.GetFromExtension(extension, false).Application, options.DefaultVolume, linkGroupId);
            connector.ImportDocument(entry.Id, file, extension);
            IOUtil.DeleteFileWithFolder(file);

            docId.ServiceUrl = connector.RepositoryAdapter.GetWebServer();
            docId.Repository = connector.Name;
            docId.EntryId = entry.Id;
            docId.EntryPath = entry.Path;
            docId.IsVersioned = entry.IsVersioned;
            docId.IsCheckedOut = false;
            docId.LinkGroupId = entry.LinkGroupId;
            docId.HasChangesFromLastSuccessSave = false;
            Remember(docId, fullPath);
            EventLogger.LogInformation("Saved as {0} (entry {1}) in {2}.", entry.Path, entry.Id, connector.Name);
        }

        /// <summary>Saves the document as a new repository document; the host closes it after when asked.</summary>
        public void SaveAsNewToLF(DocIdentity docId, string fullPath, List<DocumentSaveType> saveTypes, bool closeAfterSave)
        {
            SaveAsNew(docId, fullPath, saveTypes, 0);
            docId.PendingClose = closeAfterSave && IsObnevioDoc(docId);
        }

        public void SaveAsNewLFDoc(DocIdentity docId, string fullPath, List<DocumentSaveType> saveTypes)
        {
            SaveAsNew(docId, fullPath, saveTypes, 0);
        }

        public void SaveAsNewInLFLinkGroup(DocIdentity docId, string fullPath, List<DocumentSaveType> saveTypes)
        {
            SaveAsNew(docId, fullPath, saveTypes, docId.LinkGroupId);
        }

        /// <summary>Replaces the repository document's file with the document as it is now.</summary>
        public void Overwrite(DocIdentity docId)
        {
            string extension;
            var file = GetContent(docId, null, null, out extension);
            GetConnector(docId).ImportDocument(docId.EntryId, file, extension);
            IOUtil.DeleteFileWithFolder(file);
            docId.HasChangesFromLastSuccessSave = false;
        }

        /// <summary>
        /// Makes the document as it is now a new version: a document not yet under version control
        /// is put under it first (its repository contents become version 1); then it is checked out
        /// (if it isn't), gets the document and is checked in.
        /// </summary>
        public void SaveAsNewLFVersion(DocIdentity docId)
        {
            var connector = GetConnector(docId);
            string extension;
            var file = GetContent(docId, null, null, out extension);
            if (!docId.IsVersioned)
            {
                connector.PutUnderVersionControl(docId.EntryId, null);
                docId.IsVersioned = true;
            }
            if (!docId.IsCheckedOut)
                connector.CheckOut(docId.EntryId);
            connector.ImportDocument(docId.EntryId, file, extension);
            connector.CheckIn(docId.EntryId, docId.VersionComment);
            docId.IsCheckedOut = false;
            IOUtil.DeleteFileWithFolder(file);
            docId.VersionComment = null;
            docId.HasChangesFromLastSuccessSave = false;
        }

        public void CheckOutOfficeDoc(DocIdentity docId, string fullPath)
        {
            GetConnector(docId).CheckOut(docId.EntryId);
            docId.IsCheckedOut = true;
        }

        /// <summary>Sends the document as it is now and checks it in with the version comment.</summary>
        public void CheckInOfficeDoc(DocIdentity docId, string fullPath, List<DocumentSaveType> saveTypes)
        {
            var connector = GetConnector(docId);
            string extension;
            var file = GetContent(docId, saveTypes, null, out extension);
            connector.ImportDocument(docId.EntryId, file, extension);
            connector.CheckIn(docId.EntryId, docId.VersionComment);
            IOUtil.DeleteFileWithFolder(file);
            docId.IsCheckedOut = false;
            docId.VersionComment = null;
            docId.HasChangesFromLastSuccessSave = false;
        }

        public void UndoCheckOutOfficeDoc(DocIdentity docId, string fullPath)
        {
            GetConnector(docId).UndoCheckOut(docId.EntryId);
            docId.IsCheckedOut = false;
        }

        #endregion

        #region Metadata

        public void ShowLFMetadata(int hwnd, DocIdentity docId, string fullPath)
        {
            var metadata = GetConnector(docId).GetEntryMetadata(docId.EntryId);
            var text = string.Format(Resources.Metadata_Format, metadata.TemplateName) + Environment.NewLine
                + string.Join(Environment.NewLine, metadata.Fields.Select(f => f.Key + ": " + f.Value));
            MessageBoxUtil.ShowMessage(text, Resources.RES13505);
        }

        /// <summary>Asks for the comment the next version gets (kept on the checked-out document too).</summary>
        public void ShowVersionComment(DocIdentity docId)
        {
            if (!App.Instance.StartedInUI)
                return;
            using (var dialog = new TextInputDialog(Resources.VersionComment_Caption, docId.VersionComment))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                docId.VersionComment = dialog.Value;
            }
            GetConnector(docId).SetVersionComment(docId.EntryId, docId.VersionComment);
        }

        public string GetAdditionalInformation(DocIdentity docId)
        {
            return IsObnevioDoc(docId) ? string.Format(Resources.Document_Format, docId.Repository, docId.EntryId, docId.EntryPath) : string.Empty;
        }

        /// <summary>The document's field values, to show in the document.</summary>
        public List<CustomPropertyItem> GetAvailableCustomProperties(DocIdentity docId, bool withValues)
        {
            if (!IsObnevioDoc(docId))
                return new List<CustomPropertyItem>();
            return GetConnector(docId).GetEntryMetadata(docId.EntryId).Fields
                .Select(f => new CustomPropertyItem { Id = f.Key, Name = f.Key, Description = withValues ? f.Value : string.Empty }).ToList();
        }

        /// <summary>
        /// Puts a field value into the document: the field named propertyId, or, with none, the
        /// one the user picks.
        /// </summary>
        public void InsertCustomProperty(DocIdentity docId, string propertyId)
        {
            var fields = GetConnector(docId).GetEntryMetadata(docId.EntryId).Fields;
            if (propertyId == null)
            {
                if (!App.Instance.StartedInUI)
                    return;
                using (var dialog = new ListSelectionDialog(Resources.CustomProperty_Captain, fields.Select(f => f.Key), false))
                {
                    if (dialog.ShowDialog() != DialogResult.OK || dialog.SelectedIndices.Count == 0)
                        return;
                    propertyId = fields[dialog.SelectedIndices[0]].Key;
                }
            }
            var field = fields.FirstOrDefault(f => f.Key == propertyId);
            if (field.Key == null || UpdateCustomProperty == null)
                return;
            UpdateCustomProperty(this, new CustomPropertyEventArgs
            {
                DocId = docId,
                InsertMode = true,
                Handler = name => new CustomPropertyDefinition { InvariableName = field.Key, Value = field.Value },
            });
        }

        #endregion
    }
}
