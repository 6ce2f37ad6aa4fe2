using System;

using System.IO;
using DocumentProcessor91;

namespace Obnevio.WebAccess.Common
{
    public static class FileImportType
    {
        /// <summary>
        /// A null list falls back to the built-in image/text extension set; a given list is split
        /// on commas with no trimming, so "tif, jpg" would not match ".jpg".
        /// </summary>
        public static string getDocumentType(String fullPath, String list)
        {
            string[] impTypes = (list == null) ? new string[] { "tif", "tiff", "bmp", "pcx", "jpg", "jpeg", "txt", "gif", "png" } : list.Split(new char[] { ',' });

            DocumentImporter imp = new DocumentImporter();

            string extension = Path.GetExtension(fullPath);
            if (string.IsNullOrEmpty(extension))
                return "Electronic";

            extension = extension.ToLower();

            // Checked before the list, so ".lfb" is always "Briefcase" even if it appears in the
            // list.
            if (extension.Equals(".lfb"))
                return "Briefcase";

            for (int i = 0; i < impTypes.Length; i++)
            {
                String cmpExt = "." + impTypes[i].ToLower();
                if (extension.Equals(cmpExt))
                    try
                    {
                        // If the importer throws, a listed extension is treated as "Text".
                        return imp.IsAnImageFile(fullPath) ? "Image" : "Text";
                    }
                    catch (Exception)
                    {
                        return "Text";
                    }
            }
            return "Electronic";
        }

    }
}
