using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Export
{
    /// <summary>
    /// Exports the contents of the chosen folders (or the search results) as one zip: each folder
    /// as a directory of its name holding what is in it, subfolders below it, and of each document
    /// what the user's folder contents options ask for its kind (electronic documents, PDFs, image
    /// documents): the electronic file, the page images and the text. A listing report of the
    /// entries goes beside them when the export asks for one.
    /// </summary>
    [Serializable]
    public class ExportFolderContentsJob : ExportEntry
    {
        private readonly ExportFolderContentsOptions m_options;
        private readonly bool m_includeSubfolders;
        private readonly string m_parentFolderName;
        private string m_tempDir;
        private int m_documentCount;

        public ExportFolderContentsJob(WARepository repo, Token token, ExportFolderContentsOptions options, bool includeSubfolders, string parentFolderName)
            : base(repo, token)
        {
            m_options = options;
            m_includeSubfolders = includeSubfolders;
            m_parentFolderName = parentFolderName;
        }

        protected override void StartExportFunc(SingleExportEntryArgs arguments)
        {
            using (WAWorkerTask task = new WAWorkerTask("ExportFolderContentsJob", m_aspSessionId, Token, 30))
            {
                try
                {
                    WARepository repo = arguments.WARepository;
                    m_tempDir = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Exports", "folderContents_" + repo.SafeSessionID + "_" + Token);
                    Directory.CreateDirectory(m_tempDir);
                    TempFileManager.AddPath(m_tempDir);

                    if (NeedsAuditReason(repo, AuditClasses.Export, AuditEventType.Export))
                    {
                        WaitOnAuditReason(repo);
                    }
                    if (IsCanceled()) { Status.State = ExportState.FAILED; SaveState(); return; }
                    Status.Completion = 0;
                    Status.State = ExportState.EXPORTING;
                    SaveState();

                    int[] ids = arguments.SearchObj != null ? Listings.GetResultIds(arguments.SearchObj)
                        : arguments.Ids.Select(int.Parse).Where(id => id > 0).ToArray();
                    // archive name (directory ones end with "/") -> file on disk, null for a directory
                    var files = new List<KeyValuePair<string, string>>();
                    for (int i = 0; i < ids.Length; i++)
                    {
                        if (IsCanceled()) { Status.State = ExportState.FAILED; SaveState(); return; }
                        task.PingTask();
                        EntryInfo entry = GetReferencedEntry(Entry.GetEntryInfo(ids[i], repo.Session));
                        if (entry is FolderInfo)
                        {
                            ExportFolder(repo, (FolderInfo)entry, StringUtil.RemoveIllegalFileNameChar(entry.Name) + "/", files);
                        }
                        else if (entry is DocumentInfo)
                        {
                            ExportDocument(repo, (DocumentInfo)entry, "", files);
                        }
                        Status.Completion = 100 * (i + 1) / ids.Length;
                        SaveState();
                    }

                    if (arguments.ReportOptions != null)
                    {
                        string report = new ReportExporter().ExportWorker(arguments, Token, this);
                        files.Add(new KeyValuePair<string, string>(StringTable.GetString("DEFAULT_PRINTABLE_LIST_FILENAME") + Path.GetExtension(report), report));
                    }

                    string zipPath = Path.Combine(m_tempDir, "contents.zip");
                    using (ZipFile zip = new ZipFile())
                    {
                        zip.UseUnicodeAsNecessary = true;
                        zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                        foreach (var file in files)
                        {
                            if (file.Value == null)
                            {
                                zip.AddDirectoryByName(file.Key);
                            }
                            else
                            {
                                zip.AddEntry(file.Key, File.ReadAllBytes(file.Value));
                            }
                        }
                        zip.Save(zipPath);
                    }
                    foreach (var file in files.Where(f => f.Value != null))
                    {
                        File.Delete(file.Value);
                    }

                    m_name = string.IsNullOrEmpty(m_parentFolderName) ? "ExportedFolderContents" : StringUtil.RemoveIllegalFileNameChar(m_parentFolderName);
                    m_name = m_name.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) ? m_name : m_name + ".zip";
                    Extension = "zip";
                    MimeType = "application/zip";
                    Status.EntriesExported = m_documentCount;
                    DataStore.SetFileContents(this, zipPath);
                    Status.Completion = 100;
                    Status.State = ExportState.EXPORTED;
                    SaveState();
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                    Status.State = ExportState.FAILED;
                    Status.FailMsg = ErrorHandler.Standardize(e).Message;
                    SaveState();
                }
            }
        }

        /// <summary>What is in the folder, under its directory; an empty folder is kept as a directory.</summary>
        private void ExportFolder(WARepository repo, FolderInfo folder, string directory, List<KeyValuePair<string, string>> files)
        {
            int before = files.Count;
            EntryListingSettings settings = new EntryListingSettings();
            settings.AddColumn(SystemColumn.EntryID);
            settings.AddColumn(SystemColumn.EntryType);
            settings.EntryFilter = EntryTypeFilter.None;
            var children = new List<int>();
            using (FolderListing listing = folder.OpenFolderListing(settings))
            {
                foreach (EntryListingRow row in listing)
                {
                    children.Add((int)row[SystemColumn.EntryID]);
                }
            }
            foreach (int childId in children)
            {
                EntryInfo child = Entry.GetEntryInfo(childId, repo.Session);
                if (child is DocumentInfo)
                {
                    ExportDocument(repo, (DocumentInfo)child, directory, files);
                }
                else if (child is FolderInfo && m_includeSubfolders)
                {
                    ExportFolder(repo, (FolderInfo)child, directory + StringUtil.RemoveIllegalFileNameChar(child.Name) + "/", files);
                }
            }
            if (files.Count == before)
            {
                files.Add(new KeyValuePair<string, string>(directory, null));
            }
        }

        /// <summary>The document's electronic file, page images and text, as the options of its kind ask.</summary>
        private void ExportDocument(WARepository repo, DocumentInfo doc, string directory, List<KeyValuePair<string, string>> files)
        {
            m_curEntryPath = doc.Path;
            DocumentExportOptions options = !doc.IsElectronicDocument ? m_options.imageOptions
                : string.Equals(doc.Extension, "pdf", StringComparison.OrdinalIgnoreCase) ? m_options.pdfOptions : m_options.edocOptions;
            string name = StringUtil.RemoveIllegalFileNameChar(doc.Name);
            bool exported = false;

            if (options.exportEdoc && doc.IsElectronicDocument && doc.ElecDocumentSize > 0)
            {
                string fileName = string.IsNullOrEmpty(doc.Extension) || name.EndsWith("." + doc.Extension) ? name : name + "." + doc.Extension;
                string mimeType;
                using (ObnevioReadStream contents = (ObnevioReadStream)doc.ReadEdoc(out mimeType))
                {
                    AddFile(directory + fileName, contents, files);
                    contents.Close();
                    if (!string.IsNullOrEmpty(contents.StoredChecksum) && !string.Equals(contents.StoredChecksum, contents.ComputedChecksum))
                    {
                        electronicFile_InvalidChecksum(this, new ChecksumMismatchEventArgs());
                    }
                }
                exported = true;
            }

            List<PageInfo> pages = doc.GetPageInfos().ToList();
            if (options.exportImage)
            {
                foreach (PageInfo page in pages.Where(p => p.HasImage))
                {
                    using (Stream image = page.ReadPagePart(PagePart.Normal))
                    {
                        AddFile(directory + name + StringTable.GetString("ExportImagePagePrefix_DEFAULT") + page.PageNumber.ToString().PadLeft(4, '0') + "." + page.ImageExtension, image, files);
                    }
                    exported = true;
                }
            }
            if (options.exportText && pages.Any(p => p.HasText))
            {
                // the pages' text in one file, a form feed after each page
                StringBuilder text = new StringBuilder();
                foreach (PageInfo page in pages.Where(p => p.HasText))
                {
                    text.Append(page.ReadTextData()).Append((char)12);
                }
                using (Stream stream = new MemoryStream(Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes(text.ToString())).ToArray()))
                {
                    AddFile(directory + name + ".txt", stream, files);
                }
                exported = true;
            }

            if (exported)
            {
                m_documentCount++;
                if (repo.SessionAdapter.SuccessAuditMask.HasFlag(AuditClasses.Export))
                {
                    CreateExportAuditEvent(repo, doc);
                }
            }
        }

        /// <summary>Writes the contents to a file of the job's folder, under an archive name no other file has yet ("Name (2).ext", ...).</summary>
        private void AddFile(string archiveName, Stream contents, List<KeyValuePair<string, string>> files)
        {
            string unique = archiveName;
            for (int n = 2; files.Any(f => string.Equals(f.Key, unique, StringComparison.OrdinalIgnoreCase)); n++)
            {
                unique = Path.GetDirectoryName(archiveName).Replace('\\', '/') + (archiveName.Contains("/") ? "/" : "")
                    + string.Format("{0} ({1}){2}", Path.GetFileNameWithoutExtension(archiveName), n, Path.GetExtension(archiveName));
            }
            string path = Path.Combine(m_tempDir, files.Count.ToString());
            using (FileStream output = File.Create(path))
            {
                contents.CopyTo(output);
            }
            files.Add(new KeyValuePair<string, string>(unique, path));
        }
    }
}
