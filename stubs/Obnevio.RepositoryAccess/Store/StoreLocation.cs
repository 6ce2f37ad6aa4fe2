// Stand-in for the repository server's storage: where the on-disk repository store lives.
using System;
using System.Configuration;
using System.IO;

namespace Obnevio.RepositoryAccess.Store
{
    /// <summary>
    /// The store root is taken from the environment variable OBNEVIO_REPOSITORY_STORE, else from the
    /// appSettings key "ObnevioRepositoryStore", else a folder "obnevio-repository" in the temp folder.
    /// Each repository is a sub folder named after the repository.
    /// </summary>
    internal static class StoreLocation
    {
        public const string EnvironmentVariable = "OBNEVIO_REPOSITORY_STORE";
        public const string AppSettingKey = "ObnevioRepositoryStore";

        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable(EnvironmentVariable);
                if (string.IsNullOrEmpty(root))
                {
                    try { root = ConfigurationManager.AppSettings[AppSettingKey]; }
                    catch (ConfigurationErrorsException) { root = null; }
                }
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Path.GetTempPath(), "obnevio-repository");
                return root;
            }
        }

        public static string RepositoryFolder(string repositoryName)
        {
            if (string.IsNullOrEmpty(repositoryName))
                throw new ArgumentException("Repository name not specified");
            foreach (char c in Path.GetInvalidFileNameChars())
                if (repositoryName.IndexOf(c) >= 0)
                    throw new ArgumentException("Invalid repository name: " + repositoryName);
            return Path.Combine(Root, repositoryName);
        }
    }
}
