using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Data;
using System.IO;

namespace Obnevio.WebAccess.Common.Export
{
	/// <summary>
	/// ExportMsgEntry is derived from ExportEntry and handles printing or exporting 1 individual email, stored in
	/// the repository, and exporting for an individual email search hit.  The export can be to S3, filesystem, or
	/// SQLite DB.
	/// </summary>
	[Serializable]
	public class ExportMsgEntry : ExportEntry
	{
		/// <summary>
		/// Construct the Export email entry
		/// </summary>
		/// <param name="repo">The connection to the repository</param>
		/// <param name="token">The Authorization token, AuthInfo, needed to authenticate a session connection to a user
		/// through WebAccess, back-channel.</param>
		public ExportMsgEntry(WARepository repo, Token token) : base(repo, token) { }

		/// <summary>
		/// Starts the export function.
		/// </summary>
		/// <param name="arguments"></param>
		/// <param name="outlookWriter"></param>
		/// <param name="scratchFolderPath"></param>
		public void StartExportFunc(ExportEntryArgs arguments, IEmailWriter outlookWriter, string scratchFolderPath)
		{
			// The worker task spans the whole job, including the scratch-folder cleanup after the
			// try block.
			using (var workerTask = new WAWorkerTask("ExportMsgEntry", this.m_aspSessionId, this.Token, 30))
			{
				try
				{
					this.Status.State = ExportState.EXPORTING;
					// Save that we're about to start processing this entry
					SaveState();
					var ids = arguments.Ids;

					// Rights are checked before any message file is created. A refusal throws into
					// the catch below, so the job ends FAILED with the standardized message.
					var allowExport = SecurityUtil.CalculateAllowExport(arguments.WARepository, ids);
					if (!allowExport)
						throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));

					// A cancel seen here ends the job as FAILED. The finally block still disposes
					// the writer, and the scratch folder is still removed.
					if (this.IsCanceled())
					{
						this.Status.State = ExportState.FAILED;
						SaveState();
					}
					else
					{
						workerTask.PingTask();
						if (!outlookWriter.Created)
						{
							// A writer that has already created its file is reused as it is.
							outlookWriter.CreateMsgFile();
						}

						// Save file with name without extension.
						m_name = StringTable.GetString("MSG_FILENAME");
						this.Extension = outlookWriter.Extension;
						this.MimeType = outlookWriter.MimeType;
						outlookWriter.SetContents(this, this.DataStore);

						this.Status.State = ExportState.EXPORTED;
						this.Status.Completion = 100;
						SaveState();
					}
				}
				catch (Exception e)
				{
					this.Status.State = ExportState.FAILED;
					this.Status.FailMsg = ErrorHandler.Standardize(e).Message;
					SaveState();
				}
				finally
				{
					// Release the email writer's resources
					outlookWriter.Dispose();
				}

				// Cleanup runs after success or failure because the catch does not rethrow. Delete
				// errors are only logged, and RemovePath runs even if the folder could not be
				// deleted.
				if (!string.IsNullOrEmpty(scratchFolderPath))
				{
					if (Directory.Exists(scratchFolderPath))
					{
						try
						{
							Directory.Delete(scratchFolderPath, true);
						}
						catch (Exception exc)
						{
							Logger.LogInformationalException(exc);
						}
					}

					TempFileManager.RemovePath(scratchFolderPath);
				}
			}
		}
	}
}
