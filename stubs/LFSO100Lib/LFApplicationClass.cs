// Stand-in for the repository server's COM client (LFSO100Lib): lists the repositories of the repository stand-in's store folder, all on the server "localhost".
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace LFSO100Lib
{
    public class LFApplicationClass : ILFApplication
    {
        /// <summary>
        /// The repository store (the same setting as the repository stand-in): the environment
        /// variable OBNEVIO_REPOSITORY_STORE, else the appSettings value "ObnevioRepositoryStore",
        /// else "obnevio-repository" in the temp folder. Each sub folder with a repository.json is a repository.
        /// </summary>
        public static string StoreRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE");
                if (string.IsNullOrEmpty(root)) root = ConfigurationManager.AppSettings["ObnevioRepositoryStore"];
                if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "obnevio-repository");
                return root;
            }
        }

        public ILFCollection GetAllDatabases(bool refresh)
        {
            var server = new LFServer("localhost");
            var databases = new List<object>();
            if (Directory.Exists(StoreRoot))
            {
                foreach (string folder in Directory.GetDirectories(StoreRoot))
                {
                    if (File.Exists(Path.Combine(folder, "repository.json")))
                        databases.Add(new LFDatabase(Path.GetFileName(folder), server));
                }
            }
            return new LFCollection(databases);
        }
    }
}
