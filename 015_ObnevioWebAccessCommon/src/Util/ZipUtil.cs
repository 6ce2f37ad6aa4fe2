using System;
using System.Collections.Generic;
using Ionic.Zip;
using System.IO;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Used for zipping and encrypting one or multiple physical directories and/or files. Used to create one zip archive only.
    /// </summary>
    class ZipUtil
    {
        /// <summary>
        /// Each path in lFilesToZip goes in at its sanitized path minus the file name, so the entry
        /// keeps its folder layout; a path ending in "/" is added as a whole directory.
        /// </summary>
        public static void ZipFiles(List<string> lFilesToZip, string zipFullPath, string password)
        {
            using (ZipFile zipFile = new ZipFile())
            {
                zipFile.UseUnicodeAsNecessary = true;
                zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
                // A null or empty password leaves the archive unencrypted.
                if (!string.IsNullOrEmpty(password))
                {
                    zipFile.Password = password;
                }

                foreach (string file in lFilesToZip)
                {
                    // remove invalid filename characters accorfding to the zip specification
                    string archived = StringUtil.GetSanitizedZipName(file); // the original path of the file being archived

                    // properly encode the file name
                    var name = StringUtil.GetSanitizedZipName(Path.GetFileName(archived));

                    // Only a trailing forward slash marks a folder, so a directory path ending in
                    // a backslash is handled as a file.
                    if (!archived.EndsWith("/"))
                    {
                        // if the item is a file
                        zipFile.AddFile(file, archived.Replace(name, ""));
                    }
                    else 
                    {
                        // if the item being archived is a folder
                        zipFile.AddDirectory(file, archived);
                    }
                }
                // Nothing reaches disk until this single save, so an exception while adding
                // entries leaves no partial archive.
                zipFile.Save(zipFullPath);
            }
        }

        /// <summary>
        /// Entries are stored relative to zipRootPath; for example, with root "C:\a" the file
        /// "C:\a\b\c.txt" is stored under "b\c.txt".
        /// </summary>
        public static void ZipDirectoriesAndFiles(List<string> lFilesToZip, string zipRootPath, string zipFullPath, string password)
        {
            using (ZipFile zipFile = new ZipFile())
            {
                zipFile.UseUnicodeAsNecessary = true;
                zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
                if (!string.IsNullOrEmpty(password))
                {
                    zipFile.Password = password;
                }

                foreach (string file in lFilesToZip)
                {
                    // The root is stripped only when followed by a backslash, so a file outside
                    // zipRootPath keeps its full path inside the archive.
                    string archived = file.Replace(zipRootPath + "\\", "");

                    // properly encode the file name
                    var name = StringUtil.GetSanitizedZipName(Path.GetFileName(archived));
                    // The path is rebuilt only when sanitizing changed the file name, so unchanged
                    // names keep their exact directory text.
                    if (!string.Equals(name, Path.GetFileName(archived)))
                    {
                        archived = Path.Combine(Path.GetDirectoryName(archived), name);
                    }

                    if (!archived.EndsWith("/"))
                    {
                        // if the item being archived is a file
                        zipFile.AddFile(file, archived.Replace(name, ""));
                    }
                    else
                    {
                        // if the item being archived is a folder
                        zipFile.AddDirectory(file, archived);
                    }
                }
                zipFile.Save(zipFullPath);
            } 
        }

        /// <summary>
        /// lArchivedNames must have at least as many items as lFilesToZip, matched by index; a
        /// shorter list throws on the first missing index.
        /// </summary>
        public static void ZipAndRenameFiles(List<string> lFilesToZip, List<string> lArchivedNames, string zipFullPath, string password)
        {
            using (ZipFile zipFile = new ZipFile())
            {
                zipFile.UseUnicodeAsNecessary = true;
                zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
                if (!String.IsNullOrEmpty(password))
                {
                    zipFile.Password = password;
                }

                for (int i = 0; i < lFilesToZip.Count; i++)
                {
                    string file = lFilesToZip[i];
                    // remove invalid filename characters according to the MS Word zip specification
                    string archived = StringUtil.GetSanitizedZipName(lArchivedNames[i]); // the original path of the file being archived

                    // properly encode the file name
                    var name = StringUtil.GetSanitizedZipName(Path.GetFileName(archived));

                    // The stream is disposed after each pass, so the entry has to be written by
                    // the save inside this block while the stream is still open.
                    using (System.IO.Stream fileStream = System.IO.File.OpenRead(file))
                    {
                        zipFile.AddEntry(archived, fileStream);
                        // Saving inside the loop rewrites the whole archive once per file, so n
                        // files cost n saves.
                        zipFile.Save(zipFullPath);
                    }
                }
            }
        }
    }
}
