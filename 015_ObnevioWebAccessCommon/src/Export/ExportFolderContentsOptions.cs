/*
 * Holds which outputs (edoc, image, text) to produce for each of three source kinds when a
 * folder's contents are exported. It moves these choices between URL parameters, user settings and
 * comma-separated strings. DocumentExportOptions parses a flag string into three booleans, and its
 * ToString writes them back. ExportFolderContentsOptions uses both to load from URL arguments or
 * stored settings and to save to the same settings keys.
 */
using Obnevio.WebAccess.Common.UserSettings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Export
{
    [Serializable]
    public class DocumentExportOptions
    {
        public bool exportEdoc = false;
        public bool exportImage = false;
        public bool exportText = false;

        /// <summary>
        /// Flags are found by substring match, so order and separators don't matter: "text,edoc"
        /// sets exportEdoc and exportText, while "none" or an empty string sets nothing. args must
        /// not be null.
        /// </summary>
        public DocumentExportOptions(string args)
        {
            if(args.Contains("edoc"))
            {
                this.exportEdoc = true;
            }
            if(args.Contains("image"))
            {
                this.exportImage = true;
            }
            if(args.Contains("text"))
            {
                this.exportText = true;
            }
        }

        public override string ToString()
        {
            List<string> output = new List<string>();
            if (exportEdoc)
            {
                output.Add("edoc");
            }
            if(exportImage)
            {
                output.Add("image");
            }
            if(exportText)
            {
                output.Add("text");
            }
            // An empty selection is written as "none" rather than an empty string, so
            // LoadFromUserSettings keeps it instead of replacing it with a default.
            if(output.Count == 0)
            {
                return "none";
            }
            return String.Join(",", output);
        }
    }

    [Serializable]
    public class ExportFolderContentsOptions
    {
        /// <summary>
        /// Options for each of the three source kinds; they stay null until one of the Load methods
        /// runs, and Save needs all three set.
        /// </summary>
        public DocumentExportOptions edocOptions;
        public DocumentExportOptions pdfOptions;
        public DocumentExportOptions imageOptions;

        //Read options from URL parameters
        public void LoadFromUrlParameters(string edocOptionsArg, string pdfOptionsArg, string imageOptionsArg)
        {
            this.edocOptions = new DocumentExportOptions(edocOptionsArg);
            this.pdfOptions = new DocumentExportOptions(pdfOptionsArg);
            this.imageOptions = new DocumentExportOptions(imageOptionsArg);
        }

        public void LoadFromUserSettings(WAUserSettings userSettingsObj)
        {
            string edocFlags = userSettingsObj["[Settings]ExportFolderEdocFlags"];
            // Missing or empty settings fall back to defaults: edoc and PDF sources export their
            // electronic file, and image sources export images.
            if (string.IsNullOrEmpty(edocFlags))
            {
                edocFlags = "edoc";
            }
            this.edocOptions = new DocumentExportOptions(edocFlags);

            string pdfFlags = userSettingsObj["[Settings]ExportFolderPdfFlags"];
            if (string.IsNullOrEmpty(pdfFlags))
            {
                pdfFlags = "edoc";
            }
            this.pdfOptions = new DocumentExportOptions(pdfFlags);

            string imageFlags = userSettingsObj["[Settings]ExportFolderImageFlags"];
            if (string.IsNullOrEmpty(imageFlags))
            {
                imageFlags = "image";
            }
            this.imageOptions = new DocumentExportOptions(imageFlags);
        }

        public void Save(WAUserSettings userSettingsObj)
        {
            userSettingsObj["[Settings]ExportFolderEdocFlags"] = edocOptions.ToString();
            userSettingsObj["[Settings]ExportFolderPdfFlags"] = pdfOptions.ToString();
            userSettingsObj["[Settings]ExportFolderImageFlags"] = imageOptions.ToString();
        }

    }
}
