/*
 * Exports or prints one repository document as a PDF and stores the result through the entry's
 * DataStore. StartExportFunc reads the arguments, saves state, waits for an audit reason when one
 * is required, checks for cancellation and then calls ExportAsPdf. ExportAsPdf checks rights,
 * resolves shortcuts, picks a version and writes a temp PDF, either through PdfExportHelper or
 * through a DocumentExporter set up by ConfigurePdfExport. Progress is kept in Status and
 * persisted with SaveState after each change; any exception ends in FAILED with a standardized
 * message.
 */
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Security;
using Web.Util.Collections;
using CollectionUtil = Obnevio.WebAccess.Common.Util.CollectionUtil;

namespace Obnevio.WebAccess.Common.Export
{
	/// <summary>
	/// ExportPdfEntry is a container class for the PDF export function.  This class is derived from ExportEntry,
	/// which is intended to work in either a BackgroundProcess via a socket, or manually
	/// "out-of-process".  The export can be to S3, filesystem, or SQLite DB.
	/// </summary>
	[Serializable]
	public class ExportPdfEntry : ExportEntry
	{
		/// <summary>
		/// Construct a PDF Export Entry
		/// </summary>
		/// <param name="repo">The connection to the repository</param>
		/// <param name="token">The Authorization token, AuthInfo, needed to authenticate a session connection to a user
		/// through WebAccess, back-channel.</param>
		public ExportPdfEntry(WARepository repo, Token token) : base(repo, token)
		{ }

		/// <summary>
		/// Override of ExportEntry.StartExportFunc - called when this thread is resourced.
		/// </summary>
		/// <param name="arguments">The SingleExportEntryArgs wrapper for this thread</param>
		protected override void StartExportFunc(SingleExportEntryArgs arguments)
		{
			// The worker task is pinged by ExportAsPdf before rendering and is disposed when this
			// method leaves, including on the early cancel return.
			using (var workerTask = new WAWorkerTask("ExportPdfEntry", this.m_aspSessionId, this.Token, 30))
			{
				try
				{
					var type = arguments.ExportType;
					var ids = arguments.Ids;
					// Records how many ids were passed, although ExportAsPdf exports only the
					// first one.
					this.m_numFiles = ids.Length;
					WARepository repo = arguments.WARepository;
					var pages = arguments.Pages;
					var watermark = arguments.Watermark;
					// Save that we're about to start processing this entry
					SaveState();

					// The Printing flag picks the audit event type here and also picks the print
					// or export rights check in ExportAsPdf.
					var auditEventType = this.Printing ? AuditEventType.Print : AuditEventType.Export;

					if (NeedsAuditReason(repo, AuditClasses.Export, auditEventType))
					{
						// The wait comes before the cancel check, so a cancel issued while waiting
						// for the reason is still seen below.
						WaitOnAuditReason(repo);
					}

					if (this.IsCanceled())
					{
						// A canceled entry is marked FAILED without setting FailMsg.
						this.Status.State = ExportState.FAILED;
						SaveState();
						return;
					}

					var options = arguments.Options;

					this.ExportAsPdf(ids, this.Token, workerTask, repo, options);
				}
				catch (Exception e)
				{
					// Every exception from ExportAsPdf ends here, including its rights errors and
					// rethrown exceptions. This may overwrite a FailMsg that ExportAsPdf has
					// already saved.
					this.Status.State = ExportState.FAILED;
					this.Status.FailMsg = ErrorHandler.Standardize(e).Message;
					SaveState();
				}
			}
		}

		/// <summary>
		/// A helper function that can be used to enable PDF supercompression
		/// by attaching a PDF compression engine to the document exporter.
		/// </summary>
		/// <param name="docExp">The document exporter.</param>
		private static void EnablePdfSupercompression(Obnevio.DocumentServices.DocumentExporter docExp)
		{
			// Used only on the DocumentExporter path, and only when the user's PdfSuperCompression
			// setting is on.
			docExp.SetImageDecompositionHelper(new PdfServices.PdfCompressionEngine());
		}

		/// <summary>
		/// Given a list of document ids export as PDF
		/// </summary>
		/// <param name="EntryIDArray">provides the Ids of documents</param>
		/// <param name="token">token</param>
		/// <param name="workerTask"></param>
		/// <param name="repo">the repository the document is from</param>
		/// <param name="options">options</param>
		private void ExportAsPdf(string[] EntryIDArray, Token token, WAWorkerTask workerTask, WARepository repo, Dictionary<string, object> options)
		{
			this.Status.State = ExportState.EXPORTING;
			// Save that we're about to start processing this entry
			SaveState();

			// Only the first id is used. A non-numeric id makes int.Parse throw, and an empty
			// array throws on indexing; both reach the catch in StartExportFunc.
			var id = int.Parse(EntryIDArray[0]);

			if (this.Printing)
			{
				var allowPrint = SecurityUtil.CalculateAllowPrint(repo, new string[] { EntryIDArray[0] });
				if (!allowPrint)
					throw new Exception(StringTable.GetString("NO_PRINT_RIGHTS_EXCEPTION"));
			}
			else
			{
				var allowExport = SecurityUtil.CalculateAllowExport(repo, new string[] { EntryIDArray[0] });
				if (!allowExport)
					throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
			}

			// The rights check above runs against the id as passed, before any shortcut is
			// resolved.
			var selectedEntry = Entry.GetEntryInfo(id, repo.Session);

			selectedEntry = ExportEntry.GetReferencedEntry(selectedEntry);


			// A missing entry, or one that is not a document after shortcut resolution, saves
			// FAILED and then throws, so the caller saves the state a second time.
			if (selectedEntry == null || selectedEntry.EntryType != EntryType.Document)
			{
				this.Status.State = ExportState.FAILED;
				string failMsg = StringTable.GetString("SELECTED_ENTRY_NEITHER_DOCUMENT_NOR_SHORTCUT_ERROR");
				this.Status.FailMsg = failMsg;
				SaveState();
				throw new DataException(failMsg);
			}

			var doc = (DocumentInfo)selectedEntry;
			DocumentVersion version = null;
			// A version is used only when exactly one version number was requested and the
			// document is under version control; First throws if no version in the history
			// matches.
			if (this.VersionNumbers != null && this.VersionNumbers.Length == 1 && doc.IsUnderVersionControl)
			{
				var history = doc.GetVersionHistory();
				version = (DocumentVersion)(doc.GetVersionHistory().Where(v => v.Version == this.VersionNumbers[0])).First();
			}

			if (this.IsCanceled())
			{
				this.Status.State = ExportState.FAILED;
				SaveState();
				return;
			}

			workerTask.PingTask();

			// The same user settings drive both export paths below.
			var settings = repo.SettingsCache.GetUserSettings(repo, true);
			try
			{
				// The temp path is registered with TempFileManager, filled by whichever path runs,
				// then handed to the DataStore.
				String fileName = TempFileManager.GetLocalTempFilePath();
				TempFileManager.AddPath(fileName);

				bool superCompress = settings.PdfSuperCompression;
				// If true, burn annotations onto page image. Default is true
				bool resolveAnnotationsOnPrintJob = StringUtil.GetBooleanValue(settings["[Settings]BurnAnnotationsOnImageWhenPrinting"], true);
				// Only the exact value "No" selects the in-process DocumentExporter path; any
				// other value uses PdfExportHelper.
				if (settings["[WebAccess]UseWebAccessHelperForPdfExport"] != "No")
				{
					bool resolveJbig2Pdf = false;
					// Annotations are burned in when PDF-annotation conversion is off, or when
					// printing with the burn setting on. For example, with conversion on, printing
					// and burn on, this is true and the helper gets false for keeping them as PDF
					// annotations.
					bool resolveAnnotations = !settings.ExportImageConvertPdfAnnotations || (this.Printing && resolveAnnotationsOnPrintJob);
					var processIfRedacted = settings.ExportIncludeRedacts;
					var includeAnnotations = settings.ExportImageIncludeAnnotations;
					var convertToPdfA = settings.ExportImagePdfA;
					var forceJpeg = false;
					int jpegCompressionQuality = settings.JpegPdfCompressionQuality;
					var watermarkId = 0;
					var ownerPw = "";
					var watermarkText = "";
					var preferredImageSource = "";
					var pageRange = new List<int>();

					// The page count comes from the chosen version's statistics when there is one,
					// otherwise from the document's.
					var pageCount = (version == null ? doc.GetStatistics() : version.GetStatistics()).PageCount;
					if (options != null)
					{
						// A supplied range is cut to pageCount entries by dropping trailing items,
						// so 12 entries for a 10-page document lose the last 2; with no range,
						// pages 1 to pageCount are used.
						if (CollectionUtil.TryGetValue(options as IDictionary<string, object>, "PageRange", out pageRange) && pageRange != null)
						{
							if (pageRange.Count > pageCount)
							{
								pageRange.RemoveRange(pageCount, pageRange.Count - pageCount);
							}
						}
						else
						{
							pageRange = new List<int>();
							for (int i = 1; i <= pageCount; ++i) { pageRange.Add(i); }
						}

						var forceTextOnly = CollectionUtil.IsValueSet(options as IDictionary<string, object>, "ForceTextOnly");

						var useSecurity = CollectionUtil.IsValueSet(options as IDictionary<string, object>, "UseSecurity");
						if (useSecurity)
						{
							// This path passes only an owner password; UserPassword is not read
							// here.
							ownerPw = (string)options["OwnerPassword"];
						}

						CollectionUtil.TryGetValue(options as IDictionary<string, object>, "Watermark", out watermarkText);

						CollectionUtil.TryGetValue(options as IDictionary<string, object>, "PreferredSource", out preferredImageSource);
					}
					else
					{
						pageRange = new List<int>();
						for (int i = 1; i <= pageCount; ++i) { pageRange.Add(i); }
					}

					Dictionary<string, string> docExporterOptions = PdfExportHelper.ConfigurePdfExporterOptions(repo, superCompress,
						includeAnnotations, true, processIfRedacted, !resolveAnnotations, convertToPdfA, resolveJbig2Pdf,
						jpegCompressionQuality, watermarkId, ownerPw, watermarkText, pageRange);
					// PreferredSource is added after configuration, so it travels in the options
					// dictionary alongside the configured keys.
					docExporterOptions["PreferredSource"] = preferredImageSource;

					// A version number of 0 is passed when no specific version was chosen.
					PdfExportHelper.ExportPdfHelper(repo, null, doc.Id, version == null ? 0 : version.Version, fileName, docExporterOptions, docExportRef_PdfPageExported, this, ref forceJpeg);
				}
				else
				{
					DocumentExporter docExporter = new DocumentExporter();

					var builder = settings["[Settings]ExportTextRedactChar"];
					// An empty redaction-character setting falls back to X, and only its first
					// character is used.
					if (string.IsNullOrEmpty(builder)) builder = "X";

					docExporter.RedactionCharacter = builder[0];

					string userPW, ownerPW;
					List<int> pageRange;

					Obnevio.DocumentServices.PdfExportOptions pdfExportOptions = ConfigurePdfExport(docExporter, doc, version, doc.Id, options, repo, out ownerPW, out userPW, out pageRange);
					PageSet pageSet = new PageSet(pageRange);

					IDocumentContents content = doc;
					if (version != null)
					{
						// With a version, the page set becomes every page of that version in place
						// of the range built by ConfigurePdfExport.
						pageSet = new PageSet(new PageRange(1, version.GetStatistics().PageCount));
						content = version;
					}

					if (superCompress)
					{
						EnablePdfSupercompression(docExporter);
					}

					using (FileStream fileStream = File.Open(fileName, FileMode.Create))
					{
						// An empty owner password gives a plain PDF; otherwise the file is RC4
						// 128-bit encrypted with the owner and user passwords.
						if (string.IsNullOrEmpty(ownerPW))
						{
							docExporter.ExportPdf(content, pageSet, pdfExportOptions, fileStream);
						}
						else
						{
							docExporter.ExportEncryptedPdf(content, pageSet, pdfExportOptions, null, ownerPW, userPW, PdfEncryption.Rc4_128Enc, fileStream);
						}
					}
				}

				// The file is stored before EXPORTED is saved, so a storage failure leaves the
				// entry unexported and goes to the catch below.
				this.DataStore.SetFileContents(this, fileName);

				// Save that we're finished processing this entry
				this.Status.State = ExportState.EXPORTED;
				m_name = doc.Name;
				this.Extension = ".pdf";
				this.MimeType = "application/pdf";
				SaveState();

				// The export audit event is written only when the session's success audit mask
				// includes Export, using the PageRange and Watermark taken from the options.
				if (repo.SessionAdapter.SuccessAuditMask.HasFlag(AuditClasses.Export))
				{
					List<int> lPageRange;
					CollectionUtil.TryGetValue(options as IDictionary<string, object>, "PageRange", out lPageRange);

					string watermark = CollectionUtil.GetValueOrDefault(options as IDictionary<string, object>, "Watermark", string.Empty);

					this.CreateExportAuditEvent(repo, doc, version, lPageRange, watermark);
				}
			}
			catch (Exception exc)
			{
				Logger.LogInformationalException(exc);
				// This one exporter message, matched case-insensitively, is turned into the
				// localized no-image error; every other exception is logged and rethrown
				// unchanged.
				if ("The document has no pages.".Equals(exc.Message, StringComparison.InvariantCultureIgnoreCase))
				{
					throw new Exception(StringTable.GetString("DOCUMENT_NO_IMAGE_ERROR"));
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Sets the exporter's annotation, redaction, bit-depth and watermark properties, returns
		/// the PDF option flags, and reports the passwords and page range through out parameters.
		/// </summary>
		private static Obnevio.DocumentServices.PdfExportOptions ConfigurePdfExport(Obnevio.DocumentServices.DocumentExporter docExp, DocumentInfo doc, DocumentVersion version, int entryId, Dictionary<string, object> options, WARepository repo, out string ownerPW, out string userPW, out List<int> lPageRange)
		{
			// Both passwords stay null unless UseSecurity is set, which makes the caller write an
			// unencrypted PDF.
			ownerPW = userPW = null;

			var pageCount = (version == null ? doc.GetStatistics() : version.GetStatistics()).PageCount;
			var useSecurity = false;
			var forceTextOnly = false;
			var userPassword = string.Empty;
			var ownerPassword = string.Empty;
			string watermarkText = null;

			if (options != null)
			{
				if (CollectionUtil.TryGetValue(options as IDictionary<string, object>, "PageRange", out lPageRange) && lPageRange != null)
				{
					if (lPageRange.Count > pageCount)
					{
						lPageRange.RemoveRange(pageCount, lPageRange.Count - pageCount);
					}
				}
				else
				{
					lPageRange = new List<int>();
					for (int i = 1; i <= pageCount; ++i) { lPageRange.Add(i); }
				}

				forceTextOnly = CollectionUtil.IsValueSet(options as IDictionary<string, object>, "ForceTextOnly");

				useSecurity = CollectionUtil.IsValueSet(options as IDictionary<string, object>, "UseSecurity");
				if (useSecurity)
				{
					// When UseSecurity is set, both password keys are read and cast to string.
					ownerPassword = (string)options["OwnerPassword"];
					userPassword = (string)options["UserPassword"];
				}

				CollectionUtil.TryGetValue(options as IDictionary<string, object>, "Watermark", out watermarkText);
			}
			else
			{
				lPageRange = new List<int>();
				for (int i = 1; i <= pageCount; ++i) { lPageRange.Add(i); }
			}


			if (useSecurity)
			{
				userPW = userPassword;
				ownerPW = ownerPassword;
			}

			var settings = repo.SettingsCache.GetUserSettings(repo, true);

			var resolveAnnotations = !settings.ExportImageConvertPdfAnnotations;
			var processIfRedacted = settings.ExportIncludeRedacts;
			var includeAnnotations = settings.ExportImageIncludeAnnotations;
			int maxBitDepth = 0; // maximum bit depth to export. (0 = all bit depths). 

			// The page text goes with the page images, as the helper path's IncludeText does.
			Obnevio.DocumentServices.PdfExportOptions exportOptions = Obnevio.DocumentServices.PdfExportOptions.IncludeText;
			if (forceTextOnly)
			{
				exportOptions = exportOptions | Obnevio.DocumentServices.PdfExportOptions.ExportTextOnly;
			}


			docExp.IncludeAnnotations = includeAnnotations;
			docExp.BlackoutRedactions = processIfRedacted;

			// When annotations are excluded, every type in AnnTypeOrder goes into the exclusion
			// list, except Redaction when redactions are to be blacked out, so those still appear.
			if (!includeAnnotations)
			{
				List<AnnotationType> elements = new List<AnnotationType>();
				foreach (AnnotationType annotationType in AnnotationUtil.AnnTypeOrder)
				{
					if ((annotationType != AnnotationType.Redaction || !processIfRedacted))
					{
						elements.Add(annotationType);
					}
				}

				AnnotationType[] arr = new AnnotationType[elements.Count];
				elements.CopyTo(arr);

				// Call an operation that specifies the array of annotation types to be excluded from the output.
				docExp.ExcludedAnnotationTypes = arr;
			}
			docExp.BitsPerPixel = maxBitDepth;

			if (!resolveAnnotations)
			{
				// Adds the flag that keeps annotations as PDF annotations, used when the
				// conversion setting is on.
				exportOptions = exportOptions | Obnevio.DocumentServices.PdfExportOptions.ExportAnnotationsAsPdfAnnotations;
			}

			if (settings.ExportImagePdfA)
			{
				exportOptions = exportOptions | Obnevio.DocumentServices.PdfExportOptions.PdfALevelB;
			}

			if (!string.IsNullOrEmpty(watermarkText))
			{
				// The group watermark's header and footer tokens are filled in for this entry id.
				var spec = WatermarkSpecHelper.CreateGroupWatermark(watermarkText, repo);
				spec.FooterText = SystemTokenReplacer.ReplaceTokensInGroupWatermark(repo, entryId, spec.FooterText);
				spec.HeaderText = SystemTokenReplacer.ReplaceTokensInGroupWatermark(repo, entryId, spec.HeaderText);
				docExp.Watermarks.Add(spec);
			}
			else if (repo.HasWatermarks)
			{
				// With no watermark text in the options, a repository that has watermarks and a
				// non-empty session watermark list rejects the export.
				var requiredWmCount = repo.SessionAdapter.GetWatermarks().Count();
				if (requiredWmCount > 0) // Only want to throw if the repo license has watermarking available, which is indicated by a non-zero length watermark list.
					throw new Exception("ERR_SELECT_GROUP_WATERMARK/" + repo.Name);
			}

			TagWatermarkCollection watermarks = null;
			if (repo.HasWatermarks)
			{
				// The document's tag watermarks are added in addition to any group watermark.
				watermarks = doc.GetTagWatermarks();

				var tags = watermarks.Select(wm => wm.TagId);
				foreach (var tag in tags)
				{
					WatermarkSpecification spec = WatermarkSpecHelper.CreateTagWatermark(tag, repo);
					docExp.Watermarks.Add(spec);
				}
			}

			if (string.IsNullOrEmpty(watermarkText))
			{
				// when watermarks is null or empty, the options still can contain a group watermark.
				// in this case we want to load the valid watermark in options.
				if (watermarks == null || watermarks.Count == 0)
				{
					// The optional watermark from the settings is tried only when there is neither
					// option text nor any tag watermark.
					var success = ExportEntry.GetOptionalExportWatermark(settings, repo, out var spec);
					if (success)
					{
						docExp.Watermarks.Add(spec);
					}
				}
			}


			var hasDemoLicense = false;
			if (WatermarkSpecHelper.HasDemoLicense(repo) | hasDemoLicense)
			{
				// When the repository has a demo license, the demo watermark is added after all
				// the others.
				WatermarkSpecification spec = WatermarkSpecHelper.CreateDemoWatermark();
				docExp.Watermarks.Add(spec);
			}
			return exportOptions;
		}
	}
}
