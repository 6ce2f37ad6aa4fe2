/*
 * Moves a set of repository entries to another volume on a background thread and exposes its
 * progress for polling. The constructor parses the ';'-separated entry ids and prepares the
 * thread, StartMigration starts it, and DoMigration walks the ids. Documents are moved directly,
 * while folders are moved through a polled progress object. The worker and the callers share the
 * state, percent, error message and parent folder fields. CancelMigrate only sets the state to
 * ABORTED, which the worker checks before each entry and while a folder migrates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Obnevio.WebAccess.Common.Util;
using LFSO91Lib;
using System.Web;
using System.EnterpriseServices;
using System.Runtime.InteropServices;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Snapshot sent to the client, in which the parent folder id becomes a string and the state
	/// becomes its integer value.
	/// </summary>
	public class MigrateReturnInfo
	{
		public string ErrorMessage;
		public string ParentFolderID;
		public int Percent;
		public int State;

		public MigrateReturnInfo(String errorMessage, int parentFolderID, int percent, MigrateState state)
		{
			this.ErrorMessage = errorMessage;
			this.ParentFolderID = parentFolderID.ToString();
			this.Percent = percent;
			this.State = (int)state;
		}
	}

	public class MigrateEntriesManager
	{
		private const char DELIMITER = ';';
		private const int MAX_MIGRATE_ERRORS = 20;
        private int m_parentFolderID = 1;
        private String m_errorMessage = "";

		private Thread m_thread = null;
		private string m_repository;
		private List<int> m_entries;
		private int m_entryCount;
		private int m_volID;
		private int m_percent = 0;
		private MigrateState m_state = MigrateState.NOT_STARTED;
		private WebAccessSession WASession = null;
		private int m_errorCount = 0;
		private DateTime m_datetime;

		public string ErrorMessage { get { return m_errorMessage; } }

		public int ErrorCount { get { return m_errorCount; } }
		public int ParentFolderID { get { return m_parentFolderID; } }
		public MigrateState State { get { return m_state; } }
		public int Percent { get { return m_percent; } }
		public MigrateReturnInfo MigrateReturnInfo { get { return new MigrateReturnInfo(m_errorMessage, m_parentFolderID, m_percent, m_state); } }
		public DateTime DateTime { get { return m_datetime; } }

		/// <summary>
		/// HttpContext.Current is only set on the request thread, so the session object is captured
		/// here for the worker thread to use later.
		/// </summary>
		public MigrateEntriesManager()
		{
			this.m_datetime = DateTime.Now;
			this.m_state = MigrateState.NOT_STARTED;
			this.WASession = WebAccessSession.GetSessionObject(HttpContext.Current.Session);
		}

		public MigrateEntriesManager(string repository, string entries, int entryCount, int volID)
			: this()
		{
			// With null or empty entries no thread is created, and StartMigration treats that as a
			// job that has already finished.
			if (entries != null && entries.Length > 0)
			{
				m_repository = repository;
				// Each part must parse as an int, so "4;;9" throws at the empty part.
				m_entries = entries.Split(DELIMITER).Select(str => int.Parse(str)).ToList();

				m_thread = new Thread(new ThreadStart(DoMigration));
				// The worker copies the request's cultures, so resource strings it loads come out
				// in the caller's language.
				m_thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
				m_thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
				m_entryCount = entryCount;
				m_volID = volID;
			}
		}

		/// <summary>
		/// Appends one line per error. The first error also adds the localized prompt as a header,
		/// and each error adds "name: message". When ErrorsCount equals MAX_MIGRATE_ERRORS a single
		/// "..." line is added instead, and above that nothing is appended.
		/// </summary>
		private void MigrationError(string EntryName, string errstring, ref String ErrorMessage, ref int ErrorsCount)
		{
			if (ErrorsCount < MAX_MIGRATE_ERRORS)
			{
				if (ErrorMessage.Length == 0)
				{
					ErrorMessage = Obnevio.WebAccess.Resources.StringTable.GetString("MIGRATE_ERROR_PROMPT");
				}
				ErrorMessage += "\n" + EntryName + ": " + errstring;
			}
			else if (ErrorsCount == MAX_MIGRATE_ERRORS)
			{
				ErrorMessage += "\n" + "...";
			}
		}

		private void DoMigration()
		{
			// Failure to open the repository or the volume ends the job as FAILED. Failures of
			// single entries are caught inside the loop, and the loop moves on to the next entry.
			try
			{
				LFDatabase datasource = WASession.ConnectionManager.GetRepositoryByName(m_repository);
				LFVolume vol = datasource.GetVolumeByID(m_volID);

				int totalMigrations = m_entries.Count;
				int numMigrations = 0;
				m_state = MigrateState.MIGRATING;
				for (int i = 0; i < m_entries.Count; i++)
				{
					Int64 hr = 0;
					string currId = "Unknown Entry";
					LFSO91Lib.ILFEntry entry = null;

					try
					{
						if (m_state == MigrateState.ABORTED)
						{
							AbortOperation();
							return;
						}

						// A shortcut is first opened as itself, so its own display name and parent
						// folder are recorded; it is then reopened following the link for the
						// move.
						entry = WASession.OpenEntries.GetEntry(m_repository, m_entries[i], OpenOption.UseCached, ShortcutOption.ReturnShortcut);
						currId = entry.DisplayName;

						// for now, keep track of the highest-level parent due to the way jscript will go to the folder (all entries should come from
						// the same folder, even across multiple picks on the client)
						if (m_parentFolderID == 1 && entry.ID != 1)
						{
							m_parentFolderID = entry.ParentFolder.ID;
						}

						// handle target as shortcut
						if (entry.IsShortcut)
						{
							entry = WASession.OpenEntries.GetEntry(m_repository, m_entries[i], OpenOption.UseCached, ShortcutOption.FollowShortcut);
						}

						if (entry.EntryType == EntryType.eEntryTypeDocument)
						{
							LFDocument settingDoc = (LFDocument)entry;

							// The write lock is held across the volume change and Update, and
							// released afterwards.
							entry.LockObject(Lock_Type.WriteLock);
							settingDoc.Volume = vol;
							settingDoc.Update();
							settingDoc.UnlockObject();
						}
						else
						{
							LFFolder settingFolder = (LFFolder)entry;
							LFProgress progress = settingFolder.Migrate(vol);
							while (!progress.IsComplete)
							{
								if (m_state == MigrateState.ABORTED)
								{
									progress.Cancel();
									AbortOperation();
									progress.Dispose();
									return;
								}

								progress.Refresh();

								// Adds the folder's share to the entries already done: with 4
								// entries, 1 done and the folder at 40 percent, 25 + 10 gives 35.
								m_percent = Math.Min(100, Convert.ToInt32(numMigrations * 100.0 / totalMigrations + (progress.Percentage / totalMigrations)));

								Thread.Sleep(250);
							}
							if (progress.Errors != null && progress.Errors.Count > 0)
							{
								// Progress errors are rethrown so the catch blocks below record
								// them against this entry.
								progress.ThrowLastError();
							}

							progress.Dispose();
						}
					}
					catch (COMException ce)
					{
						Exception ex = ErrorHandler.Standardize(ce);

						hr = ce.ErrorCode;
                        String errStr = ex.Message;

                        if (hr == -1073470641)	// This document or folder is locked.
                        {
                            errStr = String.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MIGRATE_ERROR_9039_FORMATTER"), 9039);
                        }
                        
                        MigrationError(currId, errStr, ref m_errorMessage, ref m_errorCount);
					}
					catch (Exception ex)
					{
						MigrationError(currId, ex.Message, ref m_errorMessage, ref m_errorCount);
					}
					finally
					{
						// Runs for every entry, failed or not, so progress advances by one entry
						// each time: 2 of 8 gives 25.
						numMigrations++;
						if (entry != null)
						{
							entry.Dispose();
						}

						m_percent = Math.Min(100, Convert.ToInt32(numMigrations * 100.0 / totalMigrations));
					}
				}

				m_percent = 100;
				m_state = MigrateState.FINISHED;
			}
			catch (Exception ex)
			{
				m_errorMessage = ErrorHandler.Standardize(ex).Message;

				m_state = MigrateState.FAILED;
			}
		}

		/// <summary>
		/// A cancelled job ends as FINISHED, so pollers treat it like a completed job.
		/// </summary>
		private void AbortOperation()
		{
			m_state = MigrateState.FINISHED;
		}

		public void StartMigration()
		{
            if (m_thread == null)
            {
                // There were no entries to migrate so just finish.
                m_percent = 100;
                m_state = MigrateState.FINISHED;
			}
			else
			{
				m_state = MigrateState.MIGRATING;
				m_thread.Start();
			}
		}

		public void CancelMigrate()
		{
			m_state = MigrateState.ABORTED;
		}
	}
}
