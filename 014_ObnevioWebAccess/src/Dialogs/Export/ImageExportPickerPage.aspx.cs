/*
 * Supports an image export dialog page by exposing format codes and helpers that decide defaults:
 * whether the user's repository settings request PDF/A, and whether a document's first page is in
 * color. DialogOptions groups the format, named option values, page count, color and PDF/A flags
 * and page range into one serializable object.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Controls91;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Dialogs.Export
{
    public class ImageExportPickerPage : AngularDialog
    {
        protected HtmlForm form1;
        protected HtmlGenericControl ErrorMessage;
        protected HtmlGenericControl MainForm;
        protected HtmlGenericControl WatermarkPanel;
        protected WatermarkSelection Watermarks;
        protected HtmlGenericControl PasswordSection;
        protected HiddenField PageCount;

        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog) base.Master;
            }
        }

        /// <summary>
        /// The black-and-white TIFF and PNG format codes are exposed as integers so markup or
        /// script can compare them with chosen format values.
        /// </summary>
        public readonly int TIFF_BW = (int)WA_Document_Format.DOCUMENT_FORMAT_TIFFG4;
        public readonly int PNG_BW = (int)WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG;

        [Serializable]
        private class DialogOptions
        {
            public KeyValuePair<string, int> exportFormat { get; set; }
            public KeyValuePair<string, int>[] exportOptions { get; set; }
            public int pageCount { get; set; }
            public bool isColorImage { get; set; }
            public bool isPdfA { get; set; }
            public string pageRange { get; set; }
            public string pageRangeOption { get; set; }
        }

        /// <summary>
        /// Looks up the repository by name in the current session's connection manager and reads
        /// the export PDF/A flag from that user's settings.
        /// </summary>
        private bool IsPDFA(string repositoryName)
        {
            var repo = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repositoryName, false);
            var evSettings = repo.SettingsCache.GetUserSettings(repo, true);
            return evSettings.ExportImagePdfA;
        }
        
        /// <summary>
        /// Returns the PDF format code as its decimal string, not as the enum name.
        /// </summary>
        public static string GetPDFValue()
        {
            return ((int)WA_Document_Format.DOCUMENT_FORMAT_PDF).ToString();
        }

        /// <summary>
        /// Only page 1 is checked. A document with no pages, or whose first page has no image data,
        /// counts as not color. An image depth of 1 counts as black and white, and 8 or 24 count as
        /// color.
        /// </summary>
        private static bool isColorImage(DocumentInfo docPages)
        {
            var colorImage = false;
            if (docPages.PageCount >= 1)
            {
                var pageInfo = docPages.GetPageInfo(1);
                if (pageInfo.ImageDataSize > 0)
                {
                    colorImage = pageInfo.ImageDepth > 1;
                }
            }
            return colorImage;
        }
    }
}
