using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common.Export
{
	/// <summary>
	/// Options for exporting a report.
	/// </summary>
	public class ExportReportOptions
	{
		/// <summary>
		/// The  report listingtype.
		/// </summary>
		public GenerateReportListingType m_listingType;
		/// <summary>
		/// The repo's entry ids.
		/// </summary>
		public int[] m_ids;
		/// <summary>
		/// The parent folder entry id.
		/// </summary>
		public int m_parentFolderId;
		/// <summary>
		/// The search handle.
		/// </summary>
		public string m_searchHandle;
		/// <summary>
		/// The search string.
		/// </summary>
		public string m_searchString;
		/// <summary>
		/// The listing filter.
		/// </summary>
		public string m_listingFilter;
		/// <summary>
		/// Sort by this column.
		/// </summary>
		public string m_sortColumn;
		/// <summary>
		/// True ascending order.
		/// </summary>
		public bool m_sortIsAsc = false;
		/// <summary>
		/// The subview.
		/// </summary>
		public Listings.RecordsSubview m_subview;
		/// <summary>
		/// The format for how rows are displayed.
		/// </summary>
		public string m_listingRowFormatter;

		/// <summary>
		/// The format for how table cells are displayed.
		/// </summary>
		public string m_tableCellFormatter;

		/// <summary>
		/// True for including subfolders in folder results.
		/// </summary>
		public bool m_includeSubfolders = false;

		/// <summary>
		/// True to use a folder report listing.
		/// </summary>
		public bool m_useSingleListing;

		/// <summary>
		/// The configured columns.
		/// </summary>
		public List<NewXmlColumnInstance> m_columns;

		/// <summary>
		/// How aggregated values are separated.
		/// </summary>
		public string m_sepChar = string.Empty;

		/// <summary>
		/// List of aggregates.
		/// </summary>
		public List<Aggregate[]> Aggregates = new List<Aggregate[]>();
	}

	/// <summary>
	/// ExportReportEntry is derived from ExportEntry and handles printable listing export. 
	/// The export can be to S3, filesystem, or SQLite DB.
	/// </summary>
	[Serializable]
	public class ExportReportEntry : ExportEntry
	{
		/// <summary>
		/// The worker task. Provides sub-session authorization for out-of-process usage.
		/// </summary>
		[NonSerialized] private WAWorkerTask m_workerTask = null;

		/// <summary>
		/// Constructs an ExportReportEntry.
		/// </summary>
		/// <param name="repo">The repo connection.</param>
		/// <param name="token">The token from WebAccess.</param>
		public ExportReportEntry(WARepository repo, Token token)
			: base(repo, token)
		{
		}

		/// <summary>
		/// Handles exporting the printable listing and saving it to a file, S3, SQLite DB.
		/// </summary>
		/// <param name="arguments">Must be an instance of ExportReportOptions.</param>
		public override void StartExportFunc(ExportEntryArgs arguments)
		{
			using (var workerTask = new WAWorkerTask("ExportReportEntry", this.m_aspSessionId, this.Token, 30))
			{
				// PingTask reaches the worker task through this field. Because the field is
				// NonSerialized, a deserialized entry holds null here, and PingTask then does
				// nothing.
				m_workerTask = workerTask;
				try
				{
					this.Status.State = ExportState.EXPORTING;
					SaveState();
					ReportExporter re = new ReportExporter();
					// ExportWorker receives this entry and returns the path of the file it wrote.
					// That file is handed to the data store below.
					string fileName = re.ExportWorker(arguments, this.Token, this);

					// Only the name is set here. The extension and MIME type are not changed by
					// this job.
					m_name = StringTable.GetString("DEFAULT_PRINTABLE_LIST_FILENAME");
					this.DataStore.SetFileContents(this, fileName);

					this.Status.State = ExportState.EXPORTED;
					SaveState();
				}
				catch (Exception e)
				{
					// Failures are recorded on the status and not rethrown, so the background
					// process sees them only through the saved state.
					this.Status.State = ExportState.FAILED;
					this.Status.FailMsg = ErrorHandler.Standardize(e).Message;
					SaveState();
				}
			}
		}

		/// <summary>
		/// Periodically called to update sub-session authorization.
		/// </summary>
		public override void PingTask()
		{
			// The field is null before the job starts and after deserialization, so calls made
			// then have no effect.
			if (m_workerTask != null)
			{
				m_workerTask.PingTask();
			}
		}
	}
}
