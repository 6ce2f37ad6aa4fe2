/*
 * Sets the PDF viewer's CSS class from the CssClass query value, accepting only docViewPdfViewer,
 * previewPanePdfViewer or importDialogPdfViewer; any other value, or no value, leaves
 * PdfViewerCssClass empty.
 */
using System;

using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Viewer.Pdf
{
    public class PdfViewer : ConnectedPage
    {
        protected string ReleaseMode = "true";
        protected string PdfViewerCssClass = "";
       
        protected void Page_Load(object sender, EventArgs e)
        {
            string cssClassString = Request.QueryString["CssClass"];
            if (!string.IsNullOrEmpty(cssClassString))
            {
                if (cssClassString == "docViewPdfViewer" || cssClassString == "previewPanePdfViewer" || cssClassString == "importDialogPdfViewer")
                {
                    PdfViewerCssClass = cssClassString;
                }
            }
        }
    }
}
