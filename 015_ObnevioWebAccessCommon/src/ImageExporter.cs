/*
 * Holds the ImageExporter helpers for exporting a document. Three checksum event handlers record a
 * failure in the shared ChecksumInvalid flag and let the export keep running. A size estimator
 * runs a full export into callbacks that only count bytes. Other helpers build the optional export
 * watermark from user settings, map each export format to a MIME type and file extension, and
 * decide whether pages are written as separate files.
 */
using System; 
using System.IO; 
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls; 
using System.Web.UI.HtmlControls; 
using DocumentProcessor91;
using PdfExporter91; 
using LFSO91Lib; 
using ObnevioImaging; 
using ImagerEventInterfaceLib;
using Obnevio.WebAccess.Common.UserSettings;
using ComponentArt.Web.UI;

namespace Obnevio.WebAccess.Common
{
	public partial class ImageExporter
	{
		/// <summary>
		/// Set to true by any of the three checksum handlers below, so after an export it shows
		/// whether a checksum failure was reported on this instance.
		/// </summary>
		public bool ChecksumInvalid = false;

		/// <summary>
		/// Setting bCancel to false lets the PDF export continue past the failed checksum item; the
		/// failure is only recorded in the flag.
		/// </summary>
		private void pdfExport_Checksum( System.IntPtr pContext, PdfExporter91.ChecksumItemType item, ref bool bCancel )
		{
			bCancel = false; 
			ChecksumInvalid = true;
		}

		private void waImageExporter_InvalidChecksum()
		{
			ChecksumInvalid = true; 
		} 

		/// <summary>
		/// Works like the PDF handler: the export keeps going and the failure is remembered in the
		/// flag.
		/// </summary>
		private void docExportRef_InvalidChecksum( ref bool Cancel )
		{
			Cancel = false;
			ChecksumInvalid = true;
		}

		public delegate void FillImageStream(Stream stream, string attachmentName, string extenstion);

		public static long GetImageAttachmentSize( LFDocument doc, 
			List<int> pages,
			LFDocumentPageStats dps,
			WA_Document_Format format,
			string password,
			Dictionary<string, object> watermarkSelection,
			HttpSessionState session, int verNum )
		{
			
			// Both lambdas below capture this running total and add the Length of each text and
			// image stream the export produces, so the result is the byte count the export would
			// deliver.
			long size = 0;

			TextExporter.FillTextStream fillTextStream = new TextExporter.FillTextStream((stream, name) => {
				size += stream.Length;
			});

			FillImageStream fillImageStream = new FillImageStream((stream, name, extension) => {
				size += stream.Length;
			});

			// A new instance is used, so checksum failures seen during the estimate set only this
			// object's flag.
			ImageExporter wa = new ImageExporter();

			// The full export runs here, and size is complete only after this call returns.
			wa.FillDocumentImageStream(doc, pages, dps, format, password, watermarkSelection, fillImageStream, fillTextStream, session, verNum);
			
			return size;
		}

		protected static DocumentProcessor91.WatermarkSpecification GetOptionalExportWatermark(UserSettings settings, LFDatabase db)
		{
			WatermarkSpecificationClass watermarkSpec = null;
			bool useOptionalWatermarkForExport = (StringUtil.IsYesTrueOrOne(settings["[SETTINGS]OptionalWatermarkUseExport"]));
			if (!useOptionalWatermarkForExport)
			{
				// optional watermark not selected to use for export
				return null;
			}
			// Both the export setting and the dynamic-watermark feature right are needed; if
			// either is missing the method returns null and no watermark is applied.
			if (!db.CurrentConnection.get_HasFeatureRight(LFSO91Lib.Feature_Right.FEATURE_RIGHT_SET_WATERMARKS_DYNAMICALLY))
			{
				// user with current login does not have right to apply watermarks
				return null;
			}
			int id = -1;
			// The setting holds a watermark number; for example, 3 reads the key
			// "[SETTINGS]OptionalWatermark3". If the value can't be parsed, the method returns
			// null.
			bool success = Int32.TryParse(settings["[SETTINGS]OptionalWatermarkExport"], out id);
			if (success)
			{
				string watermarkId = String.Format("[SETTINGS]OptionalWatermark{0}", id);
				string watermarkText = settings[watermarkId];
				// Any exception is swallowed. If it happens before the spec is created the result
				// is null; if it happens later, a partly filled spec is returned.
				try
				{
					WatermarkDefinition watermarkDef = new WatermarkDefinition(id, watermarkText);
					watermarkSpec = new WatermarkSpecificationClass();
					watermarkSpec.Text = watermarkDef.WatermarkText;
					watermarkSpec.XPosition = watermarkDef.HorizontalPosition;
					watermarkSpec.YPosition = watermarkDef.VerticalPosition;
					watermarkSpec.Rotation = watermarkDef.RotationAngle;
					watermarkSpec.Span = watermarkDef.SpanPercentage;
					// The header and footer are given empty text and zero scale.
					watermarkSpec.HeaderScale = 0;
					watermarkSpec.HeaderText = "";
					watermarkSpec.FooterScale = 0;
					watermarkSpec.FooterText = "";
				}
				catch (Exception)
				{
				}
			}
			return watermarkSpec;
		}

		/// <summary>
		/// Gets the MIME type and file extension for the given WA_Document_Format.
		/// </summary>
		private static void GetMimeType( WA_Document_Format format, out string mime, out string extension )
		{
			// These defaults apply to formats the switch doesn't list: a generic binary MIME type
			// and a null extension, which callers must be able to handle.
			mime = "application/octet-stream";
			extension = null;

			switch ( format )
			{
				case WA_Document_Format.DOCUMENT_FORMAT_PDF: 
					mime = "application/pdf";
					extension = "pdf";
					break;

				case WA_Document_Format.DOCUMENT_FORMAT_TIFF:
				case WA_Document_Format.DOCUMENT_FORMAT_TIFFG4:
				case WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW:
				case WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG:
					mime = "image/tiff";
					extension = "tif";
					break; 

				case WA_Document_Format.DOCUMENT_FORMAT_BMP:
					mime = "image/bmp";
					extension = "bmp";
					break; 

				case WA_Document_Format.DOCUMENT_FORMAT_DIB:
					mime = "image/dib";
					extension = "dib";
					break; 

				case WA_Document_Format.DOCUMENT_FORMAT_GIF:
					mime = "image/gif";
					extension = "gif";
					break; 

				case WA_Document_Format.DOCUMENT_FORMAT_PNG:
				case WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
					mime = "image/png";
					extension = "png";
					break; 

				case WA_Document_Format.DOCUMENT_FORMAT_JPEG:
					mime = "image/jpeg";
					extension = "jpg";
					break;
			}
		}

		/// <summary>
		/// Determines whether exported pages are written as separate files for multipage formats
		/// </summary>
		/// <param name="format">Export format for the file</param>
		/// <param name="multiplePages">True if exported image/text pages should be multipaged</param>
		/// <param name="multipageTiff">True if tiff images should be created as a single multipage tiff</param>
		/// <returns>True if exported pages should be written as separate files</returns>
		private static bool GetIsMultipage(WA_Document_Format format, bool multiplePages, bool multipageTiff)
		{
			// If multiplePages is false the result is false for every format. PDF always stays one
			// file. TIFF splits only when multipageTiff is false, so multiplePages true with
			// multipageTiff true gives false. The single-image formats always split, and unlisted
			// formats keep true.
			bool isMultipage = multiplePages;
			if (isMultipage)
			{
				switch (format)
				{
					case WA_Document_Format.DOCUMENT_FORMAT_PDF:
						isMultipage = false;
						break;
					case WA_Document_Format.DOCUMENT_FORMAT_TIFF:
					case WA_Document_Format.DOCUMENT_FORMAT_TIFFG4:
					case WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW:
					case WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG:
						isMultipage = !multipageTiff;
						break;
					case WA_Document_Format.DOCUMENT_FORMAT_PNG:
					case WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
					case WA_Document_Format.DOCUMENT_FORMAT_DIB:
					case WA_Document_Format.DOCUMENT_FORMAT_JPEG:
					case WA_Document_Format.DOCUMENT_FORMAT_GIF:
					case WA_Document_Format.DOCUMENT_FORMAT_BMP:
						isMultipage = true;
						break;
				}
			}
			return isMultipage;
		} 
	} 
} 
