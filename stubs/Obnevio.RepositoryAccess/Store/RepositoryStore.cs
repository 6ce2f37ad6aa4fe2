// Stand-in for the repository server: one repository kept in a folder on disk, shared safely by several processes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Obnevio.RepositoryAccess.Store
{
    /// <summary>
    /// Layout of a repository folder (see stubs/Obnevio.RepositoryAccess/README.md):
    /// settings.json (the store's own settings: AdminUser, AdminPassword), repository.json (all
    /// records), audit.log (one JSON audit event a line), content/&lt;entry id&gt;/ (page images and
    /// text, electronic files, kept versions) and store.lock (locked while a process reads or
    /// writes). Every read or change loads repository.json under the lock, so processes always see
    /// each other's changes.
    /// </summary>
    internal sealed partial class RepositoryStore
    {
        public const int RootFolderId = 1;
        public const string EveryoneSid = "S-1-1-0";
        /// <summary>SID prefixes of the store's own accounts: repository users and groups.</summary>
        public const string LocalSidPrefix = "S-1-9-1-";

        static readonly Dictionary<string, RepositoryStore> s_stores = new Dictionary<string, RepositoryStore>(StringComparer.OrdinalIgnoreCase);
        static readonly JsonSerializerSettings s_json = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None, DateTimeZoneHandling = DateTimeZoneHandling.Utc, Formatting = Formatting.Indented };

        readonly object m_sync = new object();
        int m_depth;
        FileStream m_lockFile;
        StoreData m_data;
        bool m_dirty;

        public string Name { get; private set; }
        public string Folder { get; private set; }
        public Dictionary<string, string> Settings { get; private set; }

        RepositoryStore(string name)
        {
            Name = name;
            Folder = StoreLocation.RepositoryFolder(name);
            Directory.CreateDirectory(Folder);
            Directory.CreateDirectory(Path.Combine(Folder, "content"));
            Write(data => { });
        }

        public static RepositoryStore Open(string repositoryName)
        {
            string key = StoreLocation.RepositoryFolder(repositoryName);
            lock (s_stores)
            {
                RepositoryStore store;
                if (!s_stores.TryGetValue(key, out store))
                {
                    store = new RepositoryStore(repositoryName);
                    s_stores[key] = store;
                }
                return store;
            }
        }

        public T Read<T>(Func<StoreData, T> reader)
        {
            return Locked(false, reader);
        }

        public T Write<T>(Func<StoreData, T> writer)
        {
            return Locked(true, writer);
        }

        public void Write(Action<StoreData> writer)
        {
            Locked(true, data => { writer(data); return 0; });
        }

        T Locked<T>(bool write, Func<StoreData, T> body)
        {
            lock (m_sync)
            {
                if (m_depth == 0)
                {
                    AcquireFileLock();
                    try
                    {
                        m_data = Load();
                    }
                    catch
                    {
                        ReleaseFileLock();
                        throw;
                    }
                    m_dirty = false;
                }
                m_depth++;
                try
                {
                    T result = body(m_data);
                    if (write)
                        m_dirty = true;
                    return result;
                }
                finally
                {
                    m_depth--;
                    if (m_depth == 0)
                    {
                        try
                        {
                            if (m_dirty)
                                Save(m_data);
                        }
                        finally
                        {
                            m_data = null;
                            ReleaseFileLock();
                        }
                    }
                }
            }
        }

        void AcquireFileLock()
        {
            m_lockFile = new FileStream(Path.Combine(Folder, "store.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            DateTime giveUp = DateTime.UtcNow.AddSeconds(60);
            while (true)
            {
                try
                {
                    m_lockFile.Lock(0, 1);
                    return;
                }
                catch (IOException)
                {
                    if (DateTime.UtcNow > giveUp)
                    {
                        m_lockFile.Dispose();
                        m_lockFile = null;
                        throw new TimeoutException("The repository store " + Folder + " stayed locked");
                    }
                    Thread.Sleep(5);
                }
            }
        }

        void ReleaseFileLock()
        {
            if (m_lockFile == null)
                return;
            try { m_lockFile.Unlock(0, 1); } catch (IOException) { }
            m_lockFile.Dispose();
            m_lockFile = null;
        }

        string DataPath { get { return Path.Combine(Folder, "repository.json"); } }
        string SettingsPath { get { return Path.Combine(Folder, "settings.json"); } }

        StoreData Load()
        {
            LoadSettings();
            if (File.Exists(DataPath))
                return JsonConvert.DeserializeObject<StoreData>(File.ReadAllText(DataPath, Encoding.UTF8), s_json);
            StoreData data = CreateEmpty();
            m_dirty = true;
            Save(data);
            return data;
        }

        void Save(StoreData data)
        {
            string tmp = DataPath + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(data, s_json), Encoding.UTF8);
            if (File.Exists(DataPath))
                File.Delete(DataPath);
            File.Move(tmp, DataPath);
        }

        void LoadSettings()
        {
            Dictionary<string, string> settings = null;
            if (File.Exists(SettingsPath))
                settings = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(SettingsPath, Encoding.UTF8));
            if (settings == null)
                settings = new Dictionary<string, string>();
            bool changed = false;
            if (!settings.ContainsKey("AdminUser"))
            {
                settings["AdminUser"] = "admin";
                changed = true;
            }
            if (!settings.ContainsKey("AdminPassword"))
            {
                // No password given before first use: make one and keep it in the settings file.
                byte[] bytes = new byte[12];
                using (var rng = RandomNumberGenerator.Create())
                    rng.GetBytes(bytes);
                settings["AdminPassword"] = Convert.ToBase64String(bytes).Replace('+', 'x').Replace('/', 'y');
                changed = true;
            }
            if (changed)
                File.WriteAllText(SettingsPath, JsonConvert.SerializeObject(settings, Formatting.Indented), Encoding.UTF8);
            Settings = settings;
        }

        StoreData CreateEmpty()
        {
            var data = new StoreData();
            data.Uuid = Guid.NewGuid().ToString();
            DateTime now = DateTime.UtcNow;
            var admin = new AccountRecord { Id = data.NextAccountId++, Name = Settings["AdminUser"], IsUser = true, FeatureRights = -1, Privileges = -1 };
            admin.Sid = LocalSidPrefix + admin.Id;
            SetPassword(admin, Settings["AdminPassword"]);
            data.Accounts.Add(admin);
            data.Accounts.Add(new AccountRecord { Id = 0, Name = "Everyone", Sid = EveryoneSid, IsUser = false });
            var root = new EntryRecord { Id = RootFolderId, Name = "", ParentId = 0, Type = EntryType.Folder, Created = now, Modified = now, CreatorSid = admin.Sid, ModifierSid = admin.Sid, Uuid = Guid.NewGuid().ToString() };
            root.Acl.Add(new AceRecord { Sid = admin.Sid, Allow = -1 });
            data.Entries[root.Id] = root;
            return data;
        }

        public static void SetPassword(AccountRecord account, string password)
        {
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            account.PasswordSalt = Convert.ToBase64String(salt);
            account.PasswordHash = HashPassword(password, salt);
        }

        public static bool CheckPassword(AccountRecord account, string password)
        {
            if (account.PasswordHash == null || password == null)
                return false;
            return HashPassword(password, Convert.FromBase64String(account.PasswordSalt)) == account.PasswordHash;
        }

        static string HashPassword(string password, byte[] salt)
        {
            using (var kdf = new Rfc2898DeriveBytes(password, salt, 10000))
                return Convert.ToBase64String(kdf.GetBytes(32));
        }

        public string ContentFolder(int entryId)
        {
            return Path.Combine(Folder, "content", entryId.ToString());
        }

        public string ContentPath(int entryId, string fileName)
        {
            string dir = ContentFolder(entryId);
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, fileName);
        }

        public void Audit(string userName, string eventType, int entryId, string detail)
        {
            var line = JsonConvert.SerializeObject(new AuditRecord { Time = DateTime.UtcNow, User = userName, Event = eventType, EntryId = entryId, Detail = detail ?? "" });
            lock (m_sync)
            {
                bool own = m_depth == 0;
                if (own) AcquireFileLock();
                try { File.AppendAllText(Path.Combine(Folder, "audit.log"), line + "\n", Encoding.UTF8); }
                finally { if (own) ReleaseFileLock(); }
            }
        }

        public List<AuditRecord> ReadAudit()
        {
            string path = Path.Combine(Folder, "audit.log");
            lock (m_sync)
            {
                bool own = m_depth == 0;
                if (own) AcquireFileLock();
                try
                {
                    if (!File.Exists(path))
                        return new List<AuditRecord>();
                    return File.ReadAllLines(path, Encoding.UTF8).Where(l => l.Length > 0).Select(l => JsonConvert.DeserializeObject<AuditRecord>(l)).ToList();
                }
                finally { if (own) ReleaseFileLock(); }
            }
        }
    }
}
