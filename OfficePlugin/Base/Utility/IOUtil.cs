using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obnevio.OfficePlugin.Base.Utility
{
    public static class IOUtil
    {
        private static string Root
        {
            get { return Path.Combine(Path.GetTempPath(), "Obnevio.OfficePlugin"); }
        }

        /// <summary>
        /// A new, empty folder of this process's own, deleted when the add-in shuts down.
        /// </summary>
        public static string GetTempFolder()
        {
            var folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            TempFileManager.Instance.Track(folder);
            return folder;
        }

        /// <summary>
        /// A path named fileName in a new temp folder, so that the name itself is kept.
        /// </summary>
        public static string GetTempFilePath(string fileName)
        {
            return Path.Combine(GetTempFolder(), fileName);
        }

        public static void CopyFile(string source, string destination, bool failIfExists)
        {
            File.Copy(source, destination, !failIfExists);
        }

        public static void DeleteFile(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    File.Delete(path);
            }
            catch (Exception ex)
            {
                EventLogger.TraceDebug(ex);
            }
        }

        /// <summary>
        /// Deletes the file and then its folder when that is one of the temp folders and empty.
        /// </summary>
        public static void DeleteFileWithFolder(string path)
        {
            DeleteFile(path);
            try
            {
                var folder = Path.GetDirectoryName(path);
                if (folder != null && folder.StartsWith(Root) && Directory.Exists(folder) && !Directory.EnumerateFileSystemEntries(folder).Any())
                    Directory.Delete(folder);
            }
            catch (Exception ex)
            {
                EventLogger.TraceDebug(ex);
            }
        }

        public static string RemoveIllegalFileNameChar(string name)
        {
            var illegal = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string((name ?? string.Empty).Where(c => !illegal.Contains(c)).ToArray());
        }

        /// <summary>
        /// Cuts name to at most length characters, keeping a short extension: with 10,
        /// "quarterly-report.xlsx" gives "quart.xlsx".
        /// </summary>
        public static string GetShortName(string name, int length)
        {
            if (string.IsNullOrEmpty(name) || name.Length <= length)
                return name;
            var extension = Path.GetExtension(name);
            if (extension.Length >= length / 2)
                extension = string.Empty;
            return name.Substring(0, length - extension.Length) + extension;
        }
    }

    /// <summary>
    /// The temp folders the add-in made; Dispose deletes them.
    /// </summary>
    public sealed class TempFileManager : IDisposable
    {
        public static readonly TempFileManager Instance = new TempFileManager();

        private readonly List<string> folders = new List<string>();

        public void Track(string folder)
        {
            lock (folders)
                folders.Add(folder);
        }

        public void Dispose()
        {
            lock (folders)
            {
                foreach (var folder in folders)
                {
                    try
                    {
                        if (Directory.Exists(folder))
                            Directory.Delete(folder, true);
                    }
                    catch (Exception ex)
                    {
                        EventLogger.TraceDebug(ex);
                    }
                }
                folders.Clear();
            }
        }
    }
}
