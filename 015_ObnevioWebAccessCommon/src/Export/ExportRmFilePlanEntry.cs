/*
 * Builds a records-management file plan for a set of repository entries and writes it to a
 * temporary CSV or Excel file. StartExportFunc sets the state, picks the permanence column key,
 * fixes the list of column keys, stores the chosen format and then calls ExportReport.
 * ExportReport checks for cancellation and export rights, then walks each requested folder through
 * the recursive ExtractFolders into one shared RMInfo list. It turns each entry into a row with
 * GetRowData, keyed by the same column keys. Progress is saved after each step, and any exception
 * ends in a FAILED state recorded by StartExportFunc.
 */
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using OpenXmlPowerTools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Obnevio.WebAccess.Common.Export
{
	/// <summary>
	/// Instance fields carry state between the steps of one run: the column keys set in
	/// StartExportFunc, the delimiter set in ExportReport, and the RMInfo list that ExtractFolders
	/// fills and both writers read.
	/// </summary>
	[Serializable]
	internal class ExportRmFilePlanEntry : ExportEntry
	{
		/// <summary>
		/// Every RMInfo the walk collects, in the order visited and across all requested ids; each
		/// becomes at most one output row.
		/// </summary>
		private List<RMInfo> m_rmInfoList;
		/// <summary>
		/// Column keys in output order; each key is translated for the header and also used to look
		/// up the cell in the dictionary GetRowData returns, so both must name the same keys.
		/// </summary>
		private List<string> m_colHeaders;
		/// <summary>
		/// Rows seen so far in a root listing; it is reset before each requested id and drives the
		/// 0 to 90 percent progress.
		/// </summary>
		private int m_seriesCount;

		public string RepositoryName { get; set; }

		public int EntryID { get; set; }

		/// <summary>
		/// Key of the permanence column, chosen in StartExportFunc; it serves as both a header key
		/// and a row-dictionary key, so it must be set before GetRowData runs.
		/// </summary>
		private string m_permanentLabel = "";

		/// <summary>
		/// Field separator for CSV output, either a tab or a comma, chosen from user settings in
		/// ExportReport.
		/// </summary>
		private string m_sepChar = string.Empty;

		public ExportRmFilePlanEntry(WARepository repo, Token token)
			: base(repo, token)
		{
			m_rmInfoList = new List<RMInfo>();
		}

		/// <summary>
		/// Writes the string with StreamWriter's default encoding (UTF-8 without a byte order mark)
		/// into a MemoryStream, then rewinds it so a copy starts at the first byte. The writer is
		/// not disposed, because disposing it would also close the returned stream; the caller owns
		/// and disposes the stream.
		/// </summary>
		public Stream GenerateStreamFromString(string s)
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(s);
			writer.Flush();
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Runs one export end to end inside a worker task, which the loops keep alive with
		/// PingTask. Any exception from setup or from ExportReport is caught here and turned into a
		/// FAILED state with a standardized message, so callers learn of failure only through
		/// Status.
		/// </summary>
		public override void StartExportFunc(ExportEntryArgs arguments)
		{
			using (WAWorkerTask workerTask = new WAWorkerTask("ExportRmFilePlan", m_aspSessionId, Token, 30))
			{
				try
				{
					Status.State = ExportState.EXPORTING;
					SaveState();

					m_repo = arguments.WARepository;

                    // If reading the repository options throws, the label falls back to PERMANENT
                    // and the export goes on.
                    try
                    {
                        if (m_repo.RepositoryOptions.TransferOrAccessionToNARA)
                        {
                            m_permanentLabel = "TRANSFER_ACCESSION_TO_NARA";
                        }
                        else
                        {
                            m_permanentLabel = "PERMANENT";
                        }
                    }
                    catch (Exception)
                    {
                        m_permanentLabel = "PERMANENT";
                    }
				


					//Column headers + Translation keys
					m_colHeaders = new List<string>();
					// This order is the column order in both CSV and Excel output. A new column
					// needs a matching key in GetRowData's dictionary, or every valid row throws
					// "not found".
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_ENTRYTYPE");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_DETAILS_PATH");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_SERIESCODE");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_SERIESDESC");
					m_colHeaders.Add(m_permanentLabel);
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_AUTHORITY");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_FILINGDATE");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_VITALCYCLE");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_ISFROZEN");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_CUTOFFCRITERION");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_CUTOFFTYPE");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_CUTOFFPERIOD");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_CUTOFFEVENTSREQUIRED");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_CUTOFFEVENTS");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_CUTOFFDOCUMENTRELATION");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_CUTOFFLINKEDDOCUMENTACTION");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_CUTOFFLOCATION");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_RETSCHED");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_RETAINFOR");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_TRANSFERSCHED");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_FINALDISP");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_FINALLOCATION");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_RETAINMETADATA");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_ALTRETSCHED");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_ALTRETSCHEDEVENT");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_RETROACTIVESCHED");
					m_colHeaders.Add("RM_EXPORT_FILEPLAN_INTERVAL");

					// The format is stored before ExportReport runs, so it is saved even if the
					// export later fails.
					WAUserSettings userSettings = m_repo.SettingsCache.GetUserSettings(m_repo, true);
					userSettings["[Settings]ExportFilePlanDownloadType"] = arguments.ReportFormat;
					
					ExportReport(arguments, workerTask);
				}
				catch (Exception e)
				{
					Status.State = ExportState.FAILED;
					Status.FailMsg = ErrorHandler.Standardize(e).Message;
					SaveState();
				}
			}
		}

		/// <summary>
		/// Collects RMInfo entries for all requested ids, writes them in the requested format to a
		/// temp file and hands that file to DataStore. A format other than CSV or EXCEL writes no
		/// file but still ends in EXPORTED at 100 percent.
		/// </summary>
		private void ExportReport(ExportEntryArgs arguments, WAWorkerTask workerTask)
		{
			string[] ids = arguments.Ids;
			ISessionLocale locale = m_repo.SessionAdapter.GetSessionLocale();
			WAUserSettings userSettings = m_repo.SettingsCache.GetUserSettings(m_repo, true);

			// Only the setting value "9" selects a tab; any other value, including an unset one,
			// gives a comma.
			m_sepChar = userSettings["[Settings]RMFilePlanExportDelimiter"] == "9" ? "\t" : ",";

			// Cancellation is checked once, before any entry is read, and it is reported as
			// FAILED.
			if (IsCanceled())
			{
				Status.State = ExportState.FAILED;
				SaveState();
				return;
			}

			// Rights are checked for the whole id set before any traversal, so one denied id stops
			// the entire export with an exception that StartExportFunc records.
			if (!SecurityUtil.CalculateAllowExport(m_repo, ids))
			{
				throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
			}

			for (int x = 0; x < ids.Length; x++)
			{
				workerTask.PingTask();

				// A parsed id is stored in EntryID, and the entry opened below is whichever one
				// EntryID holds.
				int idInt = -1;
				int.TryParse(ids[x], out idInt);
				if (idInt != -1)
				{
					EntryID = idInt;
				}

				// The cast requires a folder; any other entry type throws here and fails the
				// export.
				FolderInfo info = (FolderInfo)m_repo.OpenEntries.GetEntry(EntryID, OpenOption.UseCached, ShortcutOption.FollowShortcut);

				// The reset makes each id's root listing count progress from zero. Rows from every
				// id go into the same list, so overlapping ids yield repeated rows.
				m_seriesCount = 0;
				ExtractFolders(info, arguments.WARepository);
			}

			//CSV report generation region
			if (arguments.ReportFormat == "CSV")
			{
				string csvContentToReturn = "";

				// Header cells are translated keys joined by the separator; they are not passed
				// through GetEscapedString.
				for (int i = 0; i < m_colHeaders.Count; i++)
				{
					if (i > 0)
					{
						csvContentToReturn += m_sepChar;
					}
					csvContentToReturn += StringTable.GetString(m_colHeaders[i]);
				}
				csvContentToReturn += "\n";


				for (int j = 0; j < m_rmInfoList.Count; j++)
				{
					workerTask.PingTask();
					// A null row, from an invalid RMInfo, is skipped, but progress still advances
					// for it.
					Dictionary<string, string> rowData = GetRowData(m_rmInfoList[j], locale, m_colHeaders);
					if (rowData != null)
					{
						for (int k = 0; k < m_colHeaders.Count; k++)
						{
							if (k > 0)
							{
								csvContentToReturn += m_sepChar;
							}
							string val = "";
							// Every column key must be present in the row dictionary; a missing
							// one throws and fails the whole export.
							if (!rowData.TryGetValue(m_colHeaders[k], out val))
							{
								throw new Exception(m_colHeaders[k] + " not found");
							}
							// A null or empty value leaves the field empty, so each row keeps
							// exactly one separator between neighbouring columns.
							if (!string.IsNullOrEmpty(val))
							{
								csvContentToReturn += GetEscapedString(val, m_sepChar);
							}
						}
						csvContentToReturn += "\n"; //eol
					}
					//90% to 100% progress completion based on the number of total RM entries we'll have to explore.
					Status.Completion = 90 + Convert.ToInt32(10.0 * (j + 1) / m_rmInfoList.Count);
					SaveState();
				}

				// The temp file name combines the session id and the export token, tying the file
				// to this session and this run.
				string resultTempFile = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Exports", "filePlan_" + m_repo.SafeSessionID + "_" + Token + ".csv");

				// The whole CSV is built in memory as one string and then copied to disk;
				// FileMode.Create overwrites any existing file with the same name.
				using (Stream data = GenerateStreamFromString(csvContentToReturn))
				using (FileStream f = System.IO.File.Open(resultTempFile, FileMode.Create))
				{
					data.CopyTo(f);
				}

				m_name = "My Exported File Plan.csv";
				Extension = "csv";
				MimeType = "text/csv";

				// The using block has already closed the file when DataStore receives its path.
				DataStore.SetFileContents(this, resultTempFile);
			}
			//Excel generation
			else if (arguments.ReportFormat == "EXCEL")
			{
				// Header cells are bold and hold the translated column names; the Select is
				// deferred, so the translation runs when the workbook is written.
				var rows = m_colHeaders.Select(key => new CellDfn
				{
					Value = StringTable.GetString(key),
					Bold = true
				});

				var spreadSheetRows = new List<RowDfn>();

				//Add header row
				spreadSheetRows.Add(
					new RowDfn
					{
						Cells = rows
					}
				);

				for (int j = 0; j < m_rmInfoList.Count; j++)
				{
					workerTask.PingTask();
					Dictionary<string, string> rowData = GetRowData(m_rmInfoList[j], locale, m_colHeaders);
					if (rowData != null)
					{
						var cellDfnList = new List<CellDfn>();
						for (int i = 0; i < m_colHeaders.Count; i++)
						{
							string val = "";
							if (!rowData.TryGetValue(m_colHeaders[i], out val))
							{
								throw new Exception(m_colHeaders[i] + " not found");
							}

							// Unlike in CSV, no escaping is applied, and a null value becomes an
							// empty cell.
							cellDfnList.Add(new CellDfn
							{
								Value = val ?? ""
							});
						}

						spreadSheetRows.Add(
								new RowDfn
								{
									Cells = cellDfnList
								}
							);
					}
					//90% to 100% progress completion based on the number of total RM entries we'll have to explore.
					Status.Completion = 90 + Convert.ToInt32(10.0 * (j + 1) / m_rmInfoList.Count);
					SaveState();
				}

				// A single worksheet holds the header row, then one row for each valid RMInfo.
				WorkbookDfn spreadsheetContents = new WorkbookDfn
				{
					Worksheets = new[]
					{
						new WorksheetDfn
						{
							Name = "Obnevio Report",
							Rows = spreadSheetRows
						}
						}
				};

				string resultTempFile = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Exports", "filePlan_" + m_repo.SafeSessionID + "_" + Token + ".xlsx");
				// SpreadsheetWriter builds the .xlsx file from the row definitions and writes it
				// to the temp path.
				SpreadsheetWriter.Write(resultTempFile, spreadsheetContents);

				m_name = "My Exported File Plan.xlsx";
				Extension = "xlsx";
				MimeType = "application/vnd.ms-excel";
				DataStore.SetFileContents(this, resultTempFile);
			}

			// This is reached only without an exception, and it leaves the state final at 100
			// percent.
			Status.State = ExportState.EXPORTED;
			Status.Completion = 100;
			SaveState();
		}

		/// <summary>
		/// Recursively appends RMInfo to m_rmInfoList. For the root folder (id 1), only child
		/// record series are descended. A record series adds itself, then descends into child
		/// folders and series. A record folder adds itself and its independent records and stops
		/// there. Any other folder adds nothing and is not descended.
		/// </summary>
		private void ExtractFolders(FolderInfo folder, WARepository repo)
		{
			if (folder.Id == 1)
			{
				EntryListingSettings entryListingSettings = new EntryListingSettings();
				entryListingSettings.AddColumn(SystemColumn.EntryId);
				entryListingSettings.AddColumn(SystemColumn.EntryType);
				// The listing is limited to folders and carries only the id and type columns,
				// which is enough to decide whether to recurse.
				entryListingSettings.EntryFilter = EntryTypeFilter.FilterFolder;

				using (FolderListing folderListing = folder.OpenFolderListing(entryListingSettings))
				{
					foreach (EntryListingRow row in folderListing)
					{
						if ((EntryType)row[SystemColumn.EntryType] == EntryType.RecordSeries)
						{
							// Each child is opened and disposed around its recursive call, so its
							// handle is released once its subtree is done.
							using (FolderInfo childInfo = Folder.GetFolderInfo((int)row[SystemColumn.EntryId], folder.Session))
							{
								ExtractFolders(childInfo, repo);
							}
						}

						// Every root row is counted, not only series, so root progress reaches 90
						// percent at the last row; with 3 rows it goes 30, 60, 90.
						m_seriesCount++;
						Status.Completion = Convert.ToInt32(90.0 * m_seriesCount / folderListing.RowCount);
						SaveState();
					}
				}
			}
			else if (folder.EntryType == EntryType.RecordSeries)
			{
				// A series is added before its children, so rows come out in pre-order: the series
				// first, then what it contains.
				RMInfo temp = RMHelper.GetRMInfo(folder, true, repo);
				m_rmInfoList.Add(temp);

				EntryListingSettings entryListingSettings = new EntryListingSettings();
				entryListingSettings.AddColumn(SystemColumn.EntryId);
				entryListingSettings.AddColumn(SystemColumn.EntryType);
				entryListingSettings.EntryFilter = EntryTypeFilter.FilterFolder;

				using (FolderListing folderListing = folder.OpenFolderListing(entryListingSettings))
				{
					foreach (EntryListingRow row in folderListing)
					{
						EntryType entryType = (EntryType)row[SystemColumn.EntryType];
						// Folder rows include record folders, which the last branch collects; a
						// plain folder passed down adds nothing and is not listed.
						if (entryType == EntryType.Folder || entryType == EntryType.RecordSeries)
						{
							using (FolderInfo childInfo = Folder.GetFolderInfo((int)row[SystemColumn.EntryId], folder.Session))
							{
								ExtractFolders(childInfo, repo);
							}
						}
					}
				}
			}
			else if (folder.IsRecordFolder)
			{
				RMInfo temp = RMHelper.GetRMInfo(folder, true, repo);
				m_rmInfoList.Add(temp);

				// Independent records follow their record folder directly in the list, each as its
				// own row.
				if (temp.IndependentRecords != null)
				{
					foreach (var independentRecord in temp.IndependentRecords)
					{
						m_rmInfoList.Add(independentRecord);
					}
				}
			}
		}

		/// <summary>
		/// Flattens one RMInfo into a dictionary keyed by column key, or returns null for an
		/// invalid entry so that the writers skip it. Every field starts with a default, either
		/// NOT_APPLICABLE or empty, and only the sections present on the entry overwrite their own
		/// fields.
		/// </summary>
		private Dictionary<string, string> GetRowData(RMInfo rmInfo, ISessionLocale locale, List<string> colHeaders)
		{
			if (!rmInfo.IsValid)
			{
				return null;
			}

			string entryType = rmInfo.EntryTypeString;
			// The repository name is prefixed directly to the entry path, with no separator added.
			string entryPath = m_repo.Name + rmInfo.EntryPath;
			string seriesCode = StringTable.GetString("NOT_APPLICABLE");
			string seriesDesc = StringTable.GetString("NOT_APPLICABLE");
			string permanent = string.Empty;
			string authority = string.Empty;
			string filingDate = string.Empty;
			string vitalCycleCode = string.Empty;
			string isFrozen = string.Empty;
			string cutoffCriterion = string.Empty;
			string cutoffName = StringTable.GetString("NOT_APPLICABLE");
			string cutoffDescription = StringTable.GetString("NOT_APPLICABLE");
			string cutoffTriggerWithAnyEvent = StringTable.GetString("NOT_APPLICABLE");
			string cutoffCriterionEvents = StringTable.GetString("NOT_APPLICABLE");
			string cutoffDocumentRelation = StringTable.GetString("NOT_APPLICABLE");
			string cutoffLinkedDocumentAction = StringTable.GetString("NOT_APPLICABLE");
			string cutoffLocation = StringTable.GetString("NOT_APPLICABLE");
			string retentionName = string.Empty;
			string retentionHoldDuration = string.Empty;
			string transferRetentionSchedule = string.Empty;
			string finalDispAction = string.Empty;
			string finalDispLocation = string.Empty;
			string retainMetadata = string.Empty;
			string altRetentionScheduleName = string.Empty;
			string altRetentionScheduleEventName = string.Empty;
			string retroactiveSchedule = string.Empty;
			string interval = string.Empty;

			if (rmInfo.HasCutoffCriterion)
			{
				cutoffCriterion = rmInfo.CutoffName;
				// The cutoff type's enum name, upper-cased, is used as a translation key.
				cutoffName = StringTable.GetString(rmInfo.CutoffDispositionType.ToString().ToUpper());
				RetentionType cutoffType = rmInfo.CutoffDispositionType;

				// Each cutoff type fills only its own columns; any type not listed keeps the
				// defaults set above.
				switch (cutoffType)
				{
					// Triggered cutoffs fill the period, the ANY/ALL text and the events joined by
					// "; "; with no events, the events column stays NOT_APPLICABLE.
					case RetentionType.TriggeredOnCreation:
					case RetentionType.TriggeredOnModification:
					case RetentionType.TriggeredOnClosing:
						cutoffDescription = string.IsNullOrEmpty(rmInfo.CutoffCycleDescription) ? string.Empty : rmInfo.CutoffCycleDescription;
						cutoffTriggerWithAnyEvent = StringTable.GetString(rmInfo.CutoffTriggerWithAnyEvent ? "ANY" : "ALL");
						if (rmInfo.CutoffCriterionEvents.Count > 0)
						{
							cutoffCriterionEvents = string.Join("; ", rmInfo.CutoffCriterionEvents.ToArray());
						}
						break;
					case RetentionType.MonthsAfterCreation:
						// An interval of 1 uses the singular text; any other value, such as 6,
						// goes through the X-months format string with 6 as its argument.
						interval = rmInfo.Interval == 1
							? StringTable.GetString("ONE_MONTH")
							: string.Format(StringTable.GetString("X_MONTHS_FORMATTER"), rmInfo.Interval);
						break;
					case RetentionType.MonthsAfterModification:
						interval = rmInfo.Interval == 1
							? StringTable.GetString("ONE_MONTH")
							: string.Format(StringTable.GetString("X_MONTHS_FORMATTER"), rmInfo.Interval);
						cutoffTriggerWithAnyEvent = StringTable.GetString(rmInfo.CutoffTriggerWithAnyEvent ? "ANY" : "ALL");
						if (rmInfo.CutoffCriterionEvents.Count > 0)
						{
							cutoffCriterionEvents = string.Join("; ", rmInfo.CutoffCriterionEvents.ToArray());
						}
						break;
					case RetentionType.AfterDocumentsAreLinked:
						cutoffDocumentRelation = rmInfo.CutoffTriggerDocumentRelationship;
						cutoffLinkedDocumentAction = StringTable.GetString(rmInfo.CutoffTriggerAction == RetentionTriggerAction.FinalDispositionAction ? "FINAL_DISPOSITION" : "TRANSFER");
						// A null trigger location shows the translated any-location text in
						// parentheses.
						if (rmInfo.CutoffTriggerLocation == null)
						{
							cutoffLocation = "(" + StringTable.GetString("ANY_LOCATION") + ")";
						}
						else
						{
							RMLocation cutoffLocationInfo = rmInfo.CutoffTriggerLocation;
							// Location fields are joined with ';' and each empty field is skipped;
							// an empty Location with a Description gives a value that starts with
							// ';'.
							cutoffLocation = string.IsNullOrEmpty(cutoffLocationInfo.Location) ? string.Empty : cutoffLocationInfo.Location;

							if (!string.IsNullOrEmpty(cutoffLocationInfo.Description))
							{
								cutoffLocation += ';' + cutoffLocationInfo.Description;
							}

							if (!string.IsNullOrEmpty(cutoffLocationInfo.Address))
							{
								cutoffLocation += ';' + cutoffLocationInfo.Address;
							}

							if (!string.IsNullOrEmpty(cutoffLocationInfo.Contact1))
							{
								cutoffLocation += ';' + cutoffLocationInfo.Contact1;
							}

							if (!string.IsNullOrEmpty(cutoffLocationInfo.Phone1))
							{
								cutoffLocation += ';' + cutoffLocationInfo.Phone1;
							}

							if (!string.IsNullOrEmpty(cutoffLocationInfo.Email1))
							{
								cutoffLocation += ';' + cutoffLocationInfo.Email1;
							}

							if (!string.IsNullOrEmpty(cutoffLocationInfo.Contact2))
							{
								cutoffLocation += ';' + cutoffLocationInfo.Contact2;
							}

							if (!string.IsNullOrEmpty(cutoffLocationInfo.Phone2))
							{
								cutoffLocation += ';' + cutoffLocationInfo.Phone2;
							}

							if (!string.IsNullOrEmpty(cutoffLocationInfo.Email2))
							{
								cutoffLocation += ';' + cutoffLocationInfo.Email2;
							}

							if (!string.IsNullOrEmpty(cutoffLocationInfo.Fax))
							{
								cutoffLocation += ';' + cutoffLocationInfo.Fax;
							}

						}
						break;
				}
			}


			// The retention columns stay empty when the entry has no schedule.
			if (rmInfo.HasRetentionSchedule)
			{
				retentionName = rmInfo.RetentionName == null ? string.Empty : rmInfo.RetentionName;
				// A hold duration of 1 gives "1 " plus the singular month word; 0 or 12 use the
				// plural.
				retentionHoldDuration = rmInfo.RetentionHoldDuration + " " + StringTable.GetString((rmInfo.RetentionHoldDuration == 1 ? "MONTH_LOWER" : "MONTHS_LOWER"));

				if (rmInfo.RMTransfers.Count > 0)
				{
					// Each transfer becomes its location text, then ", N months, instructions" and
					// "; ". The trailing spaces and semicolons are trimmed after the loop, so two
					// transfers read like "A, 12 months, X; B, 24 months, Y", with the words
					// translated.
					for (int i = 0; i < rmInfo.RMTransfers.Count; i++)
					{
						RMTransfer temp = rmInfo.RMTransfers[i];
						RMLocation tempLocation = temp.RMLocation;
						transferRetentionSchedule += string.IsNullOrEmpty(tempLocation.Location) ? string.Empty : tempLocation.Location;

						if (!string.IsNullOrEmpty(tempLocation.Description))
						{
							transferRetentionSchedule += ';' + tempLocation.Description;
						}

						if (!string.IsNullOrEmpty(tempLocation.Address))
						{
							transferRetentionSchedule += ';' + tempLocation.Address;
						}

						if (!string.IsNullOrEmpty(tempLocation.Contact1))
						{
							transferRetentionSchedule += ';' + tempLocation.Contact1;
						}

						if (!string.IsNullOrEmpty(tempLocation.Phone1))
						{
							transferRetentionSchedule += ';' + tempLocation.Phone1;
						}

						if (!string.IsNullOrEmpty(tempLocation.Email1))
						{
							transferRetentionSchedule += ';' + tempLocation.Email1;
						}

						if (!string.IsNullOrEmpty(tempLocation.Contact2))
						{
							transferRetentionSchedule += ';' + tempLocation.Contact2;
						}

						if (!string.IsNullOrEmpty(tempLocation.Phone2))
						{
							transferRetentionSchedule += ';' + tempLocation.Phone2;
						}

						if (!string.IsNullOrEmpty(tempLocation.Email2))
						{
							transferRetentionSchedule += ';' + tempLocation.Email2;
						}

						if (!string.IsNullOrEmpty(tempLocation.Fax))
						{
							transferRetentionSchedule += ';' + tempLocation.Fax;
						}

						transferRetentionSchedule += ", " + temp.Duration + " " + StringTable.GetString((temp.Duration == 1 ? "MONTH_LOWER" : "MONTHS_LOWER"));
						transferRetentionSchedule += ", " + RecordManagementHelper.GetRetentionInstructionsString(temp.RetentionInstruction);
						transferRetentionSchedule += "; ";
					}
					transferRetentionSchedule = transferRetentionSchedule.TrimEnd(new[] { ' ', ';' });
				}

				// The final disposition action's enum name, upper-cased, is used as a translation
				// key.
				finalDispAction = StringTable.GetString(rmInfo.FinalDispositionAction.ToString().ToUpperInvariant());
				// Without a final disposition location this column shows NOT_APPLICABLE, whereas
				// the other retention columns default to empty.
				if (rmInfo.FinalDispositionLocation == null)
				{
					finalDispLocation = StringTable.GetString("NOT_APPLICABLE");
				}
				else
				{
					RMLocation tempLocation = rmInfo.FinalDispositionLocation;
					finalDispLocation = string.IsNullOrEmpty(tempLocation.Location) ? string.Empty : tempLocation.Location;

					if (!string.IsNullOrEmpty(tempLocation.Description))
					{
						finalDispLocation += ';' + tempLocation.Description;
					}

					if (!string.IsNullOrEmpty(tempLocation.Address))
					{
						finalDispLocation += ';' + tempLocation.Address;
					}

					if (!string.IsNullOrEmpty(tempLocation.Contact1))
					{
						finalDispLocation += ';' + tempLocation.Contact1;
					}

					if (!string.IsNullOrEmpty(tempLocation.Phone1))
					{
						finalDispLocation += ';' + tempLocation.Phone1;
					}

					if (!string.IsNullOrEmpty(tempLocation.Email1))
					{
						finalDispLocation += ';' + tempLocation.Email1;
					}

					if (!string.IsNullOrEmpty(tempLocation.Contact2))
					{
						finalDispLocation += ';' + tempLocation.Contact2;
					}

					if (!string.IsNullOrEmpty(tempLocation.Phone2))
					{
						finalDispLocation += ';' + tempLocation.Phone2;
					}

					if (!string.IsNullOrEmpty(tempLocation.Email2))
					{
						finalDispLocation += ';' + tempLocation.Email2;
					}

					if (!string.IsNullOrEmpty(tempLocation.Fax))
					{
						finalDispLocation += ';' + tempLocation.Fax;
					}
				}

				retainMetadata = StringTable.GetString(rmInfo.KeepMetadata ? "YES" : "NO");
				// The alternate event is filled only when an alternate schedule name exists.
				if (!string.IsNullOrEmpty(rmInfo.AlternateScheduleName))
				{
					altRetentionScheduleName = rmInfo.AlternateScheduleName;

					if (!string.IsNullOrEmpty(rmInfo.AltTriggerEventName))
					{
						altRetentionScheduleEventName = rmInfo.AltTriggerEventName;
					}
				}
			}

			if (rmInfo.HasRetroRetentionSchedule)
			{
				retroactiveSchedule = rmInfo.RetroScheduleName;
			}

			// Independent records leave the permanence, authority, review cycle, frozen, series
			// and filing date columns at their defaults.
			if (!rmInfo.IsIndependentRecord)
			{
				permanent = StringTable.GetString(rmInfo.IsPermanent ? "YES" : "NO");
				authority = rmInfo.Authority;
				vitalCycleCode = rmInfo.HasReviewCycle ? string.Format("{0} ({1})", rmInfo.ReviewCycleCode, rmInfo.ReviewCycleDescription) : string.Empty;
				isFrozen = StringTable.GetString(rmInfo.IsFrozen ? "YES" : "NO");
				// The frozen text is YES or NO; when freezes exist, it continues with ';' and
				// then, for each freeze, the origin entry's name, reason and short date, each
				// followed by ';'.
				if (rmInfo.FreezeInfo.Count > 0)
				{
					isFrozen += ';';
				}
				for (int i = 0; i < rmInfo.FreezeInfo.Count; i++)
				{
					FreezeInfo tempFreeze = rmInfo.FreezeInfo[i];
					// Each freeze opens its origin entry only to read its name, using the cached
					// entry option.
					EntryInfo freezeInfo = m_repo.OpenEntries.GetEntry(tempFreeze.OriginEntryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
					isFrozen += freezeInfo.Name + ";" + tempFreeze.Reason + ";" + DateTimeUtil.GetShortDateString(tempFreeze.FreezeDate, locale) + ";";
				}
				// A series shows its code and description, with NOT_APPLICABLE as filing date;
				// other entries keep NOT_APPLICABLE series columns and show a filing date only
				// when one is set.
				if (rmInfo.IsSeries)
				{
					seriesCode = rmInfo.Code;
					seriesDesc = rmInfo.SeriesDescription;
					filingDate = StringTable.GetString("NOT_APPLICABLE");
				}
				else if (rmInfo.FilingDate.HasValue)
				{
					filingDate = DateTimeUtil.GetShortDateString(rmInfo.FilingDate.Value, locale);
				}
			}

			// These keys must match m_colHeaders exactly, m_permanentLabel included; a duplicate
			// key would throw while the dictionary is built.
			return new Dictionary<string, string>
			{
				                {"RM_EXPORT_FILEPLAN_ENTRYTYPE", entryType},
				                {"RM_EXPORT_FILEPLAN_DETAILS_PATH", entryPath},
				                {"RM_EXPORT_FILEPLAN_SERIESCODE", seriesCode},
				                {"RM_EXPORT_FILEPLAN_SERIESDESC", seriesDesc},
				                {m_permanentLabel, permanent},
				                {"RM_EXPORT_FILEPLAN_AUTHORITY", authority},
				                {"RM_EXPORT_FILEPLAN_FILINGDATE", filingDate},
				                {"RM_EXPORT_FILEPLAN_VITALCYCLE", vitalCycleCode},
				                {"RM_EXPORT_FILEPLAN_ISFROZEN", isFrozen},
				                {"RM_EXPORT_FILEPLAN_CUTOFFCRITERION", cutoffCriterion},
				                {"RM_EXPORT_FILEPLAN_CUTOFFTYPE", cutoffName},
				                {"RM_EXPORT_FILEPLAN_CUTOFFPERIOD", cutoffDescription},
				                {"RM_EXPORT_FILEPLAN_CUTOFFEVENTSREQUIRED", cutoffTriggerWithAnyEvent},
				                {"RM_EXPORT_FILEPLAN_CUTOFFEVENTS", cutoffCriterionEvents},
				                {"RM_EXPORT_FILEPLAN_CUTOFFDOCUMENTRELATION", cutoffDocumentRelation},
				                {"RM_EXPORT_FILEPLAN_CUTOFFLINKEDDOCUMENTACTION", cutoffLinkedDocumentAction},
				                {"RM_EXPORT_FILEPLAN_CUTOFFLOCATION", cutoffLocation},
				                {"RM_EXPORT_FILEPLAN_RETSCHED", retentionName},
				                {"RM_EXPORT_FILEPLAN_RETAINFOR", retentionHoldDuration},
				                {"RM_EXPORT_FILEPLAN_TRANSFERSCHED", transferRetentionSchedule},
				                {"RM_EXPORT_FILEPLAN_FINALDISP", finalDispAction},
				                {"RM_EXPORT_FILEPLAN_FINALLOCATION", finalDispLocation},
				                {"RM_EXPORT_FILEPLAN_RETAINMETADATA", retainMetadata},
				                {"RM_EXPORT_FILEPLAN_ALTRETSCHED", altRetentionScheduleName},
				                {"RM_EXPORT_FILEPLAN_ALTRETSCHEDEVENT", altRetentionScheduleEventName},
				                {"RM_EXPORT_FILEPLAN_RETROACTIVESCHED", retroactiveSchedule},
				                {"RM_EXPORT_FILEPLAN_INTERVAL", interval}
			};
		}

		/// <summary>
		/// Returns the value unchanged when no quoting is needed. With a comma separator, a,b
		/// becomes "a,b" and say "hi" becomes "say ""hi"""; with a tab separator, a comma alone
		/// does not trigger quoting.
		/// </summary>
		private string GetEscapedString(string strSource, string sepChar)
		{
			// A value holding the separator, a quote or a line break is quoted, so that it stays
			// one field of one row.
			if (strSource.IndexOf(sepChar) != -1 || strSource.IndexOfAny(new[] { '"', '\r', '\n' }) != -1)
			{
				strSource = strSource.Replace("\"", "\"\""); //CSV escaping for quotes
				strSource = "\"" + strSource + "\"";
			}
			return strSource;
		}
	}
}
