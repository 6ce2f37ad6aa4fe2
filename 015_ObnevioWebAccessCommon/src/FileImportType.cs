/*
 * Classifies a file for import by its extension. No extension is Electronic, .lfb is Briefcase, an
 * extension in the conversion list is Image or Text, and any other is Electronic. The list is a
 * comma-separated string of extensions without dots, and null selects the built-in list. Image
 * versus Text is decided by DocumentImporter.IsAnImageFile on a file path, and any failure there
 * counts as Text.
 */
using System;

using System.IO;
using DocumentProcessor91;

namespace Obnevio.WebAccess.Common
{
    public static class FileImportType
    {
        public static string getDocumentType(String fullPath, String list)
        {
            // List items are compared as given, so an item with a leading space never matches
            // here, unlike in GetDocumentType.
            string[] impTypes = (list == null) ? new string[] { "tif", "tiff", "bmp", "pcx", "jpg", "jpeg", "txt", "gif", "png" } : list.Split(new char[] { ',' });

            DocumentImporter imp = new DocumentImporter();

            string extension = Path.GetExtension(fullPath);
            if (string.IsNullOrEmpty(extension))
                return "Electronic";

            extension = extension.ToLower();

            if (extension.Equals(".lfb"))
                return "Briefcase";

            for (int i = 0; i < impTypes.Length; i++)
            {
                String cmpExt = "." + impTypes[i].ToLower();
                if (extension.Equals(cmpExt))
                    try
                    {
                        return imp.IsAnImageFile(fullPath) ? "Image" : "Text";
                    }
                    catch (Exception)
                    {
                        return "Text";
                    }
            }
            return "Electronic";
        }

        /// <summary>How the import takes an uploaded file, by the extension of its name (see the other overloads).</summary>
        public static string GetDocumentType(Util.Token uploadToken, String list)
        {
            // The lambda opens the stored copy only if the extension makes a content check
            // necessary.
            string path = UploadManager.GetReadOnlyFilePath(uploadToken);
            return GetDocumentType(UploadManager.GetFileName(uploadToken), () => File.OpenRead(path), list);
        }

        /// <summary>
        /// How the import takes a file of that name or extension: "Briefcase" for .lfb, "Image" or
        /// "Text" for an extension of the conversion list (by the content, when open gives it; else
        /// by the extension), "Electronic" for any other.
        /// </summary>
        public static string GetDocumentType(String nameOrExtension, Func<Stream> open, String list)
        {
            string[] impTypes = (list == null) ? new string[] { "tif", "tiff", "bmp", "pcx", "jpg", "jpeg", "txt", "gif", "png" } : list.Split(new char[] { ',' });
            string extension = Path.GetExtension(nameOrExtension ?? "");
            if (string.IsNullOrEmpty(extension))
                return "Electronic";
            extension = extension.ToLower();
            if (extension.Equals(".lfb"))
                return "Briefcase";
            // Items are trimmed and lowered, so a list of "TIF, jpg" matches .tif and .jpg.
            if (!Array.Exists(impTypes, t => extension.Equals("." + t.Trim().ToLower())))
                return "Electronic";
            if (open == null)
                return Array.IndexOf(new[] { ".tif", ".tiff", ".bmp", ".pcx", ".jpg", ".jpeg", ".gif", ".png" }, extension) >= 0 ? "Image" : "Text";
            // IsAnImageFile takes a path, so the content goes to a temporary file that the finally
            // block deletes whatever the outcome.
            string copyPath = Path.GetTempFileName();
            try
            {
                using (Stream content = open())
                using (FileStream copy = File.Create(copyPath))
                {
                    content.CopyTo(copy);
                }
                return new DocumentImporter().IsAnImageFile(copyPath) ? "Image" : "Text";
            }
            catch (Exception)
            {
                return "Text";
            }
            finally
            {
                File.Delete(copyPath);
            }
        }
    }
}
