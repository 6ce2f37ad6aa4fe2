// Stand-in for the repository client SDK: the briefcase exporter. A briefcase here is a zip file: briefcase.json (name, options, a password hash, and per entry its path, type, template, fields and files) beside the entries' page images, page text and electronic files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class BriefcaseExporter : IDisposable
    {
        private readonly Session m_session;
        private readonly List<KeyValuePair<int, bool>> m_entries = new List<KeyValuePair<int, bool>>();
        private readonly List<KeyValuePair<Search, bool>> m_searches = new List<KeyValuePair<Search, bool>>();
        private string m_passwordHash;
        private LongOperation m_operation;

        public BriefcaseExporter(ISession session)
        {
            m_session = Entries.Of(session);
            AuditReasonId = -1;
        }

        public string BriefcaseName { get; set; }
        public int AuditReasonId { get; set; }
        public bool ExcludeAnnotations { get; set; }
        public bool ExcludeShortcuts { get; set; }
        public bool ExcludeElectronicDocuments { get; set; }
        public bool ExcludeImages { get; set; }
        public bool ExcludeText { get; set; }
        public bool ExcludeRecordsManagementData { get; set; }
        public bool IncludeWorkingCopy { get; set; }
        public bool PrepareForClientSignature { get; set; }
        public bool IncludeDocumentSignatures { get; set; }
        public bool IncludeVersionHistory { get; set; }
        public bool RecordsForAccession { get; set; }
        public int RecordTransferId { get; set; }
        public bool RedactDocuments { get; set; }
        public bool PreserveFolderStructure { get; set; }

        /// <summary>The briefcase can be opened only with this password.</summary>
        public void AddPassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                m_passwordHash = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
            }
        }

        public void AddEntry(EntryInfo entry)
        {
            m_entries.Add(new KeyValuePair<int, bool>(entry.Id, false));
        }

        public void AddEntry(FolderInfo folder, BriefcaseSourceOptions options)
        {
            m_entries.Add(new KeyValuePair<int, bool>(folder.Id, options == BriefcaseSourceOptions.Recurse));
        }

        public void AddSearch(Search search, BriefcaseSourceOptions options)
        {
            m_searches.Add(new KeyValuePair<Search, bool>(search, options == BriefcaseSourceOptions.Recurse));
        }

        /// <summary>Writes the briefcase to the path; the work is done before this returns, and EndExport gives its failure.</summary>
        public IAsyncResult BeginExport(string path, AsyncCallback callback, object state)
        {
            var done = new TaskCompletionSource<object>(state);
            try
            {
                Export(path);
                done.SetResult(null);
            }
            catch (Exception e)
            {
                done.SetException(e);
            }
            callback?.Invoke(done.Task);
            return done.Task;
        }

        public void EndExport(IAsyncResult result)
        {
            Task task = (Task)result;
            if (task.IsFaulted)
                throw task.Exception.InnerException;
        }

        public LongOperation GetLongOperation()
        {
            return m_operation;
        }

        public void Close()
        {
            if (m_operation != null)
                m_operation.Close();
        }

        public void Dispose()
        {
            Close();
        }

        private void Export(string path)
        {
            var warnings = new List<string>();
            var exported = new List<int>();
            using (FileStream file = File.Create(path))
            using (ZipArchive zip = new ZipArchive(file, ZipArchiveMode.Create))
            {
                var manifest = m_session.Store.Read(data =>
                {
                    HashSet<string> sids = m_session.GetSids(data);
                    var chosen = new List<KeyValuePair<EntryRecord, string>>();
                    var seen = new HashSet<int>();
                    foreach (var source in m_entries)
                        Collect(data, sids, Entries.GetVisible(data, m_session, source.Key), "", source.Value, chosen, seen);
                    foreach (var search in m_searches)
                    {
                        SearchRecord r;
                        if (!data.Searches.TryGetValue(search.Key.Id.ToString(), out r))
                            throw new InvalidOperationException("The search has not been run.");
                        foreach (int id in r.Results.Where(data.Entries.ContainsKey))
                            Collect(data, sids, data.Entries[id], "", search.Value, chosen, seen);
                    }

                    var items = new List<Dictionary<string, object>>();
                    foreach (var pair in chosen)
                    {
                        EntryRecord e = pair.Key;
                        var item = new Dictionary<string, object>
                        {
                            { "Id", e.Id }, { "Name", e.Name }, { "Type", e.Type.ToString() }, { "Path", pair.Value },
                            { "Template", data.Templates.Where(t => t.Id == e.TemplateId).Select(t => t.Name).FirstOrDefault() },
                            { "Fields", e.Fields },
                        };
                        if (e.Type == EntryType.Document)
                        {
                            if ((Security.EffectiveRights(data, e, sids) & (int)EntryRights.Rea) == 0)
                            {
                                warnings.Add(Entries.PathOf(data, e) + ": no right to read the document; left out.");
                                continue;
                            }
                            string folder = "content/" + e.Id + "/";
                            var pages = new List<Dictionary<string, object>>();
                            foreach (PageRecord p in e.Pages.OrderBy(p => p.PageNumber))
                            {
                                var page = new Dictionary<string, object> { { "Number", p.PageNumber } };
                                if (!ExcludeImages && p.HasImage)
                                    page["Image"] = AddFile(zip, m_session.Store.ContentFolder(e.Id), "p" + p.PageId + ".img", folder + "p" + p.PageNumber + "." + (string.IsNullOrEmpty(p.ImageExtension) ? "img" : p.ImageExtension));
                                if (!ExcludeText && p.HasText)
                                    page["Text"] = AddFile(zip, m_session.Store.ContentFolder(e.Id), "p" + p.PageId + ".txt", folder + "p" + p.PageNumber + ".txt");
                                pages.Add(page);
                            }
                            item["Pages"] = pages;
                            if (!ExcludeElectronicDocuments && e.Edoc != null)
                            {
                                item["ElectronicFile"] = AddFile(zip, m_session.Store.ContentFolder(e.Id), "edoc.bin", folder + "edoc." + e.Edoc.Extension);
                                item["MimeType"] = e.Edoc.MimeType;
                            }
                            exported.Add(e.Id);
                        }
                        items.Add(item);
                    }
                    return new Dictionary<string, object>
                    {
                        { "Name", BriefcaseName }, { "Repository", m_session.Store.Name }, { "PasswordHash", m_passwordHash },
                        { "RecordsForAccession", RecordsForAccession }, { "RecordTransferId", RecordTransferId }, { "Entries", items },
                    };
                });
                ZipArchiveEntry json = zip.CreateEntry("briefcase.json");
                using (var writer = new StreamWriter(json.Open()))
                    writer.Write(JsonConvert.SerializeObject(manifest, Formatting.Indented));
            }
            foreach (int id in exported)
                m_session.Store.Audit(m_session.UserName, "ExportDocument", id, "briefcase " + BriefcaseName);
            m_operation = new LongOperation(warnings);
        }

        /// <summary>
        /// The entry and, for a folder, what it holds (all levels with recurse, else the first);
        /// path is the folder path inside the briefcase, kept only with PreserveFolderStructure.
        /// </summary>
        private void Collect(StoreData data, HashSet<string> sids, EntryRecord e, string path, bool recurse, List<KeyValuePair<EntryRecord, string>> chosen, HashSet<int> seen)
        {
            if (e.Type == EntryType.Shortcut)
            {
                if (ExcludeShortcuts || !data.Entries.ContainsKey(e.TargetId))
                    return;
                e = data.Entries[e.TargetId];
            }
            if (!seen.Add(e.Id) || (Security.EffectiveRights(data, e, sids) & (int)EntryRights.Browse) == 0)
                return;
            bool isFolder = e.Type == EntryType.Folder || e.Type == EntryType.RecordSeries;
            if (!isFolder || e.Id != RepositoryStore.RootFolderId)
                chosen.Add(new KeyValuePair<EntryRecord, string>(e, path));
            if (isFolder)
            {
                string inner = PreserveFolderStructure && e.Id != RepositoryStore.RootFolderId ? path + e.Name + "/" : path;
                foreach (EntryRecord child in Entries.Children(data, e.Id).OrderBy(c => c.Name).ToList())
                {
                    bool childIsFolder = child.Type == EntryType.Folder || child.Type == EntryType.RecordSeries;
                    if (recurse || !childIsFolder)
                        Collect(data, sids, child, inner, recurse, chosen, seen);
                }
            }
        }

        private static string AddFile(ZipArchive zip, string folder, string storedName, string name)
        {
            string stored = Path.Combine(folder, storedName);
            if (!File.Exists(stored))
                return null;
            zip.CreateEntryFromFile(stored, name);
            return name;
        }
    }
}
