using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Obnevio.OfficePlugin.Base.Utility
{
    public static class LongPath
    {
        public static string GetExtension(string path)
        {
            return Path.GetExtension(path);
        }

        public static string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public static string ToLongPathName(string path)
        {
            return Path.GetFullPath(path);
        }

        /// <summary>
        /// The 8.3 form on Windows, where old APIs limit path length; the path itself elsewhere.
        /// </summary>
        public static string ToShortPathName(string path)
        {
            if (!SystemMethod.IsWindows)
                return path;
            var buffer = new StringBuilder(1024);
            int length = GetShortPathName(path, buffer, buffer.Capacity);
            return length > 0 ? buffer.ToString() : path;
        }

        public static bool AreTheSamePath(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path1) || string.IsNullOrEmpty(path2))
                return false;
            var comparison = SystemMethod.IsWindows ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return string.Equals(Path.GetFullPath(path1).TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(path2).TrimEnd(Path.DirectorySeparatorChar), comparison);
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer);
    }

    public static class LongFile
    {
        public static bool Exists(string path)
        {
            return File.Exists(path);
        }

        public static bool IsReadOnly(string path)
        {
            return (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0;
        }

        public static long GetLength(string path)
        {
            return new FileInfo(path).Length;
        }

        public static FileStream Create(string path)
        {
            return File.Create(path);
        }

        public static void Move(string source, string destination)
        {
            File.Move(source, destination);
        }
    }
}
