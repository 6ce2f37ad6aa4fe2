using System;
using System.IO;

namespace Obnevio.WebAccess.Common
{
    public static partial class StringUtil
    {
        /// <summary>
        /// The full path of a directory, without a trailing separator; throws ArgumentException
        /// for an empty path or one with characters a path cannot hold.
        /// </summary>
        public static string ValidateDirectoryPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                throw new ArgumentException("Invalid directory path: " + path);
            }
            string full = Path.GetFullPath(path.Trim());
            string root = Path.GetPathRoot(full);
            return full.Length > root.Length ? full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) : full;
        }

        /// <summary>A document's name with the number of its version, as exported files of a version are named.</summary>
        public static string GetNameWithVersion(string name, int version)
        {
            return string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("DOC_NAME_AND_REV_FORMATTER"), name, version);
        }
    }
}
