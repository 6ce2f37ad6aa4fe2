// Stand-in for the audit service's own configuration file: everything the service keeps, in one XML file in the store folder.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;

namespace AuditRemoting
{
    public class AuditStore
    {
        public List<RepositoryRecord> Repositories = new List<RepositoryRecord>();
        public List<string> DataSources = new List<string>();
        public ConnectionInfo Connection = new ConnectionInfo();
        public LfdsSettings Lfds = new LfdsSettings();

        private static readonly object s_lock = new object();
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(AuditStore));

        /// <summary>
        /// The store folder: the environment variable AUDIT_SERVICE_STORE, else the appSettings value
        /// "AuditServiceStore", else App_Data; a relative folder is taken from the application's base folder.
        /// </summary>
        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("AUDIT_SERVICE_STORE");
                if (string.IsNullOrEmpty(folder)) folder = ConfigurationManager.AppSettings["AuditServiceStore"];
                if (string.IsNullOrEmpty(folder)) folder = "App_Data";
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Folder, "auditservice.xml"); }
        }

        public static AuditStore Load()
        {
            lock (s_lock)
            {
                if (!File.Exists(FilePath)) return new AuditStore();
                using (var stream = File.OpenRead(FilePath))
                    return (AuditStore)s_serializer.Deserialize(stream);
            }
        }

        /// <summary>Loads the store, lets the change run on it and saves it again.</summary>
        public static T Change<T>(Func<AuditStore, T> change)
        {
            lock (s_lock)
            {
                AuditStore store = Load();
                T result = change(store);
                Directory.CreateDirectory(Folder);
                string temp = FilePath + ".tmp";
                using (var stream = File.Create(temp))
                    s_serializer.Serialize(stream, store);
                if (File.Exists(FilePath)) File.Delete(FilePath);
                File.Move(temp, FilePath);
                return result;
            }
        }

        public RepositoryRecord Find(string repository)
        {
            RepositoryRecord found = Repositories.Find(r => string.Equals(r.Info.RepositoryName, repository, StringComparison.OrdinalIgnoreCase));
            if (found == null) throw new ArgumentException("The repository " + repository + " is not configured.");
            return found;
        }
    }
}
