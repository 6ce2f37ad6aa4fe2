// Stand-in for the repository client SDK: the briefcase importer. Reads a briefcase as BriefcaseExporter writes it (briefcase.json and the entries' files in a zip) into a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class BriefcaseImporter : IDisposable
    {
        private readonly Session m_session;
        private readonly List<string> m_passwords = new List<string>();

        public BriefcaseImporter(ISession session)
        {
            m_session = Entries.Of(session);
        }

        /// <summary>The volume the imported documents are kept in.</summary>
        public string VolumeName { get; set; }

        public FolderConflictStrategy FolderConflictStrategy { get; set; }

        /// <summary>A password to try on a briefcase that has one.</summary>
        public void AddPassword(string password)
        {
            m_passwords.Add(password ?? "");
        }

        /// <summary>
        /// Imports the briefcase's entries into the folder (its folders as they were kept, documents
        /// under free names, with their template and fields when the repository has the template);
        /// returns the ids of the entries made. A briefcase with a password none of the given ones
        /// opens fails with "Password needed" or "Invalid password"; a folder that exists already stops the import
        /// unless new folders are made.
        /// </summary>
        public List<int> Import(string path, FolderInfo folder)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                ZipArchiveEntry manifestEntry = zip.GetEntry("briefcase.json");
                if (manifestEntry == null)
                    throw new ObnevioRepositoryException("The file is not a briefcase.", 9001);
                JObject manifest;
                using (var reader = new StreamReader(manifestEntry.Open()))
                    manifest = JObject.Parse(reader.ReadToEnd());
                string hash = (string)manifest["PasswordHash"];
                if (!string.IsNullOrEmpty(hash) && !m_passwords.Any(p => Hash(p) == hash))
                    throw new ObnevioRepositoryException(m_passwords.Count == 0 ? "Password needed to open the briefcase." : "Invalid password for the briefcase.", 9002);

                var made = new List<int>();
                var folders = new Dictionary<string, FolderInfo> { { "", folder } };
                foreach (JObject item in (JArray)manifest["Entries"])
                {
                    FolderInfo parent = FolderFor(folders, folder, (string)item["Path"] ?? "");
                    string name = (string)item["Name"];
                    string type = (string)item["Type"];
                    if (type == EntryType.Folder.ToString() || type == EntryType.RecordSeries.ToString())
                    {
                        FolderInfo created = new FolderInfo(m_session);
                        created.Create(parent, name, FolderConflictStrategy == FolderConflictStrategy.CreateNewFolders ? EntryNameOption.AutoRename : EntryNameOption.None);
                        folders[((string)item["Path"] ?? "") + name + "/"] = created;
                        made.Add(created.Id);
                    }
                    else if (type == EntryType.Document.ToString())
                    {
                        made.Add(ImportDocument(zip, item, parent, name));
                    }
                }
                return made;
            }
        }

        private static FolderInfo FolderFor(Dictionary<string, FolderInfo> folders, FolderInfo root, string path)
        {
            FolderInfo found;
            return folders.TryGetValue(path, out found) ? found : root;
        }

        private int ImportDocument(ZipArchive zip, JObject item, FolderInfo parent, string name)
        {
            DocumentInfo doc = new DocumentInfo(m_session);
            doc.Create(parent, name, VolumeName, EntryNameOption.AutoRename);
            JArray pages = item["Pages"] as JArray;
            if (pages != null)
            {
                foreach (JObject page in pages)
                {
                    PageInfo added = doc.AppendPage();
                    byte[] image = Read(zip, (string)page["Image"]);
                    if (image != null)
                    {
                        using (Stream s = added.WritePagePart(PagePart.Normal, image.Length))
                            s.Write(image, 0, image.Length);
                    }
                    byte[] text = Read(zip, (string)page["Text"]);
                    if (text != null)
                        added.WriteTextPagePart(Encoding.UTF8.GetString(text));
                    added.Save();
                }
            }
            byte[] edoc = Read(zip, (string)item["ElectronicFile"]);
            if (edoc != null)
            {
                doc.Extension = Path.GetExtension((string)item["ElectronicFile"]).TrimStart('.');
                using (Stream s = doc.WriteEdoc((string)item["MimeType"] ?? "", edoc.Length))
                    s.Write(edoc, 0, edoc.Length);
            }
            doc.Save();
            string template = (string)item["Template"];
            JObject fields = item["Fields"] as JObject;
            int id = doc.Id;
            m_session.Store.Write(data =>
            {
                TemplateRecord t = data.Templates.FirstOrDefault(x => string.Equals(x.Name, template, StringComparison.OrdinalIgnoreCase));
                if (t == null)
                    return;
                EntryRecord e = Entries.Get(data, id);
                e.TemplateId = t.Id;
                if (fields != null)
                {
                    foreach (var field in fields)
                        e.Fields[field.Key] = ((JArray)field.Value).Select(v => ((JValue)v).Value).ToList();
                }
            });
            return id;
        }

        private static byte[] Read(ZipArchive zip, string name)
        {
            ZipArchiveEntry entry = string.IsNullOrEmpty(name) ? null : zip.GetEntry(name);
            if (entry == null)
                return null;
            using (Stream s = entry.Open())
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private static string Hash(string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
        }

        public void Dispose()
        {
        }
    }
}
