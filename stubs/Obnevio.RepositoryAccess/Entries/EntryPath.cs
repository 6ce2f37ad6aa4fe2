// Stand-in for the repository client SDK: repository paths, "\Folder\Sub\Entry" (root "\").
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryPath
    {
        public EntryPath(string path)
        {
            FullPath = Normalize(path);
        }

        public string FullPath { get; private set; }

        /// <summary>Backslashes only, one at the start, none doubled or at the end.</summary>
        public static string Normalize(string path)
        {
            string[] parts = (path ?? "").Replace('/', '\\').Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            return "\\" + string.Join("\\", parts);
        }

        public static string Merge(string parent, string name)
        {
            return Normalize(Normalize(parent) + "\\" + name);
        }

        /// <summary>The parent path and the last name of a path.</summary>
        public static void Split(string path, out string parent, out string name)
        {
            string normalized = Normalize(path);
            int last = normalized.LastIndexOf('\\');
            parent = last <= 0 ? "\\" : normalized.Substring(0, last);
            name = normalized.Substring(last + 1);
        }
    }
}
