using System.Collections.Generic;
using Obnevio.PdfServices;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Progress of a PDF import as GeneratePagesHelper reports it to its caller.
    /// </summary>
    public delegate void PdfImportProgressHandler(object context, string operation, int pagesProcessed, int totalPages, object a, object b, object c, object d, object e, object f);

    /// <summary>
    /// Imports PDF files into repository documents with the PDF services' extractor, on options
    /// given as "Yes"/"No" (and numbers) by name.
    /// </summary>
    public partial class PdfImporterManager
    {
        /// <summary>The PDF import options the user saved in the settings ("[PdfImport]Name"); none when none are saved.</summary>
        public static Dictionary<string, string> GetUserPdfImporterOptions(WARepository repo)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            foreach (string key in settings.GetKeysByPrefix("[PdfImport]", false))
            {
                options[key.Substring("[PdfImport]".Length)] = settings.GetUserAttribute(key);
            }
            return options;
        }

        /// <summary>
        /// Imports the PDF at path into the document ("ImportPDFFile" keeps the PDF as the
        /// electronic file as the options say, any other operation imports pages only);
        /// pagesPopulated is the number of pages written.
        /// </summary>
        public static void GeneratePagesHelper(object context, string operation, ref DocumentInfo target, string path, Dictionary<string, string> options,
            PdfImportProgressHandler progress, object progressContext, ref bool cancel, ref int pagesPopulated)
        {
            PdfExtractor extractor = new PdfExtractor("WebAccess");
            extractor.ImportPages = Option(options, "ImportPages", extractor.ImportPages);
            extractor.ImportImages = Option(options, "ImportImages", extractor.ImportImages);
            extractor.ImportEdoc = Option(options, "ImportEdoc", extractor.ImportEdoc);
            extractor.ImportAnnotations = Option(options, "ImportAnnotations", extractor.ImportAnnotations);
            extractor.ImportText = Option(options, "ImportText", extractor.ImportText);
            extractor.MonochromeImages = Option(options, "MonochromeImages", extractor.MonochromeImages);
            int resolution;
            string value;
            if (options.TryGetValue("ImageResolution", out value) && int.TryParse(value, out resolution))
                extractor.ImageResolution = resolution;
            if (options.TryGetValue("UserPassword", out value))
                extractor.UserPassword = value;
            if (options.TryGetValue("OwnerPassword", out value))
                extractor.OwnerPassword = value;

            int populated = 0;
            bool cancelled = cancel;
            extractor.SetPdfPageImportDelegate((object pContext, int processed, int total, ref bool bCancel) =>
            {
                populated = processed;
                if (progress != null)
                    progress(progressContext, operation, processed, total, null, null, null, null, null, null);
                bCancel = cancelled;
            }, context);
            if (operation == "ImportPDFFile")
                extractor.ImportPDFFile(path, target);
            else
                extractor.ImportPDFPages(path, target);
            pagesPopulated = populated;
        }

        private static bool Option(Dictionary<string, string> options, string name, bool defaultValue)
        {
            string value;
            return options.TryGetValue(name, out value) ? value == "Yes" : defaultValue;
        }
    }
}
