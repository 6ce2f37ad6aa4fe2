/*
 * Deletes a set of repository entries on a background pool thread and publishes progress, errors
 * and the outcome to session storage. The constructor captures the ids and options. StartDeletion
 * must then be called with a status cell, because DoDeletion writes to that cell as its first
 * step. DoDeletion walks the id list twice, folders in the first pass and all other entries in the
 * second, and overwrites handled slots with -999 so later passes skip them. Errors collect in a
 * per-token session dictionary, an undo event is pushed when the recycle bin applies, and cached
 * linked entries are refreshed at the end.
 */
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common
{
	public class DeleteEntriesJob
	{
		/// <summary>
		/// unique token across all Deletion instances, identifies all objects launched from this class
		/// </summary>
		public readonly Token Token = TokenFactory.NextToken();

		private ThreadPoolWrapper m_thread;
		private WARepository m_repo;
		/// <summary>
		/// Ids whose delete operation completed without error; copied into the status entryIds.
		/// </summary>
		private List<int> m_deletedIds;
		/// <summary>
		/// Working copy of the requested ids; a slot becomes -999 once the entry has been handled.
		/// </summary>
		private List<int> m_entriestoDelete;
		private int m_percent;
		private int m_auditReasonID;
		private string m_auditComment;
		private EntryNameOption m_deleteOption;
		private IStorageCell<DeleteStatus> deleteStatus;
		private int m_errorCount;
		private IDictionary<string, string> m_errors;
		/// <summary>
		/// Distinct ids at the other end of links from deleted entries, collected for the cache
		/// refresh at the end.
		/// </summary>
		private List<int> m_LinkedEntries;

		/// <summary>
		/// Creates the session dictionary on first use under "DeletionErrors/" plus the token, then
		/// stores messages under keys "1", "2", "3" and so on, in the order they occur.
		/// </summary>
		private void AddError(string msg)
		{
			if (m_errors == null)
			{
				IStateServer server = m_repo.WebStorage;
				m_errors = server.GetDictionary<string>("DeletionErrors/" + Token, true, WebStorageTech.Local, WebStorageType.Session);
			}
			m_errorCount++;
			m_errors[m_errorCount.ToString()] = msg;
		}

		public DeleteEntriesJob(WARepository repo, int[] entries, int reasonID, string comment, bool purge)
		{
			// A null or empty array is rejected here, so the 100.0 / count step in DoDeletion
			// never divides by zero.
			if (entries == null || entries.Length == 0)
			{
				throw new ArgumentException("no entries to delete");
			}
			m_LinkedEntries = new List<int>();
			m_deletedIds = new List<int>();
			m_repo = repo;
			m_entriestoDelete = entries.ToList();
			m_thread = new ThreadPoolWrapper(delegate
			{
				DoDeletion();
			}, "DeleteEntriesJob", Token, repo.ASPSessionID, ThreadPoolPriority.Normal);
			m_auditReasonID = reasonID;
			m_auditComment = comment;
			// Purge maps to DeleteEmptyVolumeFiles, and any option other than Default suppresses
			// the undo event in PushUndoEvent.
			m_deleteOption = purge ? EntryNameOption.DeleteEmptyVolumeFiles : EntryNameOption.Default;
		}

		private bool IsCancelled => WATaskManager.IsTaskCanceled(m_repo, Token);

		private void DoDeletion()
		{
			try
			{
				int totalItemsToProcess = m_entriestoDelete.Count;
				deleteStatus.Write(new DeleteStatus
				{
					State = DeleteState.DELETING,
					Percent = 0,
					entryIds = m_deletedIds.ToArray()
				});
				List<UndoEntry> undoList = new List<UndoEntry>(m_entriestoDelete.Count);
				// Each entry is worth an equal share of the bar: with 4 entries, each is worth 25
				// percent.
				double numItemsPercentOfTotal = 100.0 / (double)totalItemsToProcess;
				double VolumesPercentOfTotal = 0.0;
				for (int i = 0; i < 2; i++)
				{
					// Pass 0 handles only folders and pass 1 handles what remains, so folders are
					// deleted before loose documents.
					bool keepVolumes = i == 0;

					for (int j = 0; j < totalItemsToProcess; j++)
					{
						EntryInfo entryInfo = null;
						string name = "";
						bool syncPosition = false;
						try
						{
							if (IsCancelled)
							{
								AbortOperation(m_repo, undoList.ToArray());
								// syncPosition set to true keeps the finally block from marking
								// the slot handled or advancing progress.
								syncPosition = true;
								return;
							}
							var entryId = m_entriestoDelete[j];
							// Slots handled in an earlier pass are skipped here.
							if (entryId == -999)
							{
								syncPosition = true;
								continue;
							}
							entryInfo = Entry.GetEntryInfo(entryId, m_repo.Session);
							name = entryInfo.Name;
							if (keepVolumes && entryInfo.EntryType != EntryType.Folder)
							{
								syncPosition = true;
								continue; // skip processing this entry
							}

							// Must run before the lock checks below, since it can remove the
							// current user's own persistent lock.
							UndoCheckOutBySameUser(entryId);

							if (entryInfo.EntryType == EntryType.Document)
							{
								if (((DocumentInfo)entryInfo).IsPersistentlyLocked)
								{
									AddError(string.Format("{0}: {1}", name, ErrorHandler.GetErrorObjectMessage(new ObnevioRepositoryException(9167))));
									syncPosition = true;
									continue;
								}
							}
							else
							{
								if (entryInfo.IsLocked)
								{
									AddError(string.Format("{0}: {1}", name, ErrorHandler.GetErrorObjectMessage(new ObnevioRepositoryException(9014))));
									syncPosition = true;
									continue;
								}
							}
							// Entries linked to this one are recorded so their cached copies can
							// be refreshed after deletion.
							ReadOnlyCollection<IEntryLinkInfo> links = EntryLink.GetEntryLinks(entryInfo.Id, m_repo.Session);
							foreach (IEntryLinkInfo link in links)
							{
								int sourceId = link.SourceId;
								int targetId = link.TargetId;
								if (sourceId != entryInfo.Id)
								{
									if (!m_LinkedEntries.Contains(sourceId))
									{
										m_LinkedEntries.Add(sourceId);
									}
								}
								if (targetId != entryInfo.Id)
								{
									if (!m_LinkedEntries.Contains(targetId))
									{
										m_LinkedEntries.Add(targetId);
									}
								}
							}

							undoList.Add(new UndoEntry(entryInfo.Id, entryInfo.Path, entryInfo.Name));

							// A reason id of zero or less means no audit event is written.
							if (m_auditReasonID > 0)
							{
								ReportAuditEvent(m_repo, entryInfo, m_auditReasonID, m_auditComment, AuditEventType.DeleteEntry);
							}

							using (LongOperation op = Entry.DeleteAsync(entryInfo.Id, m_deleteOption, m_repo.Session))
							{
								while (op.IsOpen && !op.IsCompleted)
								{
									if (IsCancelled)
									{
										op.Cancel();
										AbortOperation(m_repo, undoList.ToArray());
										op.Close();
										syncPosition = true;
										return;
									}
									op.Refresh();
									// Progress equals completed entries plus the fraction of the
									// current one: with 2 of 4 done and the operation at 50, 50 +
									// 25 * 50 / 100 = 62.5, which Convert.ToInt32 rounds to 62.
									m_percent = Math.Min(100, Convert.ToInt32(VolumesPercentOfTotal + (numItemsPercentOfTotal * op.PercentComplete) / 100));
									deleteStatus.Write(new DeleteStatus
									{
										State = DeleteState.DELETING,
										Percent = m_percent
									});
									if (op.IsCompleted)
									{
										break;
									}
									System.Threading.Thread.Sleep(250);
								}
								// A positive error code turns into an exception, which the catch
								// below records as an error against this entry's name.
								if (op.ErrorCode > 0)
								{
									throw ErrorHandler.GetLongOperationException(op);
								}
							}
							m_deletedIds.Add(entryInfo.Id);
						}
						catch (ObjectNotFoundException)
						{
							// Previous delete operation deleted this entry
						}
						catch (Exception ex)
						{
							if (!string.IsNullOrEmpty(name))
							{
								AddError(string.Format("{0}: {1}", name, ErrorHandler.Standardize(ex).Message));
							}
							else
							{
								AddError(ErrorHandler.Standardize(ex).Message);
							}
						}
						finally
						{
							// Failed entries also reach this block with syncPosition false, so
							// they are marked handled and count toward progress.
							if (!syncPosition)
							{
								m_entriestoDelete[j] = -999;
								VolumesPercentOfTotal = VolumesPercentOfTotal + numItemsPercentOfTotal;
								m_percent = Math.Min(100, Convert.ToInt32(VolumesPercentOfTotal));
								deleteStatus.Write(new DeleteStatus
								{
									State = DeleteState.DELETING,
									Percent = m_percent
								});
							}
						}
					}
				}
				try
				{
					PushUndoEvent(m_repo, undoList.ToArray());
				}
				catch (ArgumentException e)
				{
					// Only this exact message adds the too-large error; any other
					// ArgumentException is caught without recording anything.
					if (e.Message == "The item is too large to add to the Dictionary.")
					{//Undo Event too big to store in the session.
						AddError(StringTable.GetString("DELETION_TOO_LARGE_TO_UNDO"));
					}
				}
				deleteStatus.Write(new DeleteStatus
				{
					State = DeleteState.FINISHED,
					Percent = 100,
					entryIds = m_deletedIds.ToArray()
				});
			}
			catch (Exception e)
			{
				// The outer catch reports FAILED together with the last percent reached and the
				// ids already deleted.
				deleteStatus.Write(new DeleteStatus
				{
					State = DeleteState.FAILED,
					Percent = m_percent,
					entryIds = m_deletedIds.ToArray()
				});
				ErrorHandler.Standardize(e);
				AddError(ErrorHandler.Standardize(e).Message);
			}
			finally
			{
				// Runs on success, failure and cancel returns alike.
				m_repo.RefreshCachedEntriesIfOpened(m_LinkedEntries.ToArray());
			}
		}

		/// <summary>
		/// If an entry is checked out by the delete user,
		/// then we undo check it in when we delete the entry to ease the modification of the undo checkout
		/// </summary>
		/// <param name="entryId"></param>
		private void UndoCheckOutBySameUser(int entryId)
		{
			EntryInfo entryInfo = m_repo.OpenEntries.GetEntry(entryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
			if (entryInfo.EntryType == EntryType.Document)
			{
				DocumentInfo docInfo = (DocumentInfo)entryInfo;
				// Only a document locked by the current user is touched; a second owner check
				// against the trustee SID gates the undo of the checkout and the removal of the
				// lock.
				if (docInfo.IsPersistentlyLocked && docInfo.PersistentLock.Owner == m_repo.SessionAdapter.UserIdentity)
				{
					docInfo.Refresh(true);

					PersistentLock pLock = docInfo.PersistentLock;
					MetadataSerializer.DeleteDocumentMetadataCache(docInfo, m_repo);
					if (pLock.Owner == m_repo.TrusteeInfo.Sid) // lock is same user
					{
						if (docInfo.IsCheckedOut)
						{
							docInfo.Comment = string.Empty;
							docInfo.Save();
							docInfo.UndoCheckOut();
						}

						pLock.Comment = string.Empty;
						pLock.Delete();
						pLock.Save();
					}

					docInfo.Refresh(true);
				}
			}
		}

		private static void ReportAuditEvent(WARepository repo, EntryInfo en, int auditReasonID, string auditComment, AuditEventType eventType)
		{
			var aev = new Obnevio.RepositoryAccess.Audit.AuditEvent(eventType, repo.Session);

			// The reason id is applied only if it matches one of the repository's reasons for this
			// event type; otherwise the event is reported without one.
			foreach (AuditReason ar in repo.GetAuditReasons(eventType))
			{
				if (ar.Id == auditReasonID)
				{
					aev.AuditReasonId = ar.Id;
					break;
				}
			}

			aev.EntryId = en.Id;
			if (auditComment != null)
			{
				aev.Comment = auditComment;
			}
			aev.ReportAuditEvent();
		}

		/// <summary>
		/// Called on cancel: entries deleted so far still get an undo event, and the state is
		/// FINISHED rather than FAILED.
		/// </summary>
		private void AbortOperation(WARepository repo, UndoEntry[] undoentries)
		{
			PushUndoEvent(repo, undoentries);
			deleteStatus.Write(new DeleteStatus
			{
				State = DeleteState.FINISHED,
				Percent = m_percent,
				entryIds = m_deletedIds.ToArray()
			});
		}

		private void PushUndoEvent(WARepository repo, UndoEntry[] undoentries)
		{
			// Undo is recorded only when the recycle bin is on and the job is not purging.
			if (repo.RepositoryOptions.UseRecycleBin && m_deleteOption == EntryNameOption.Default)
			{
				UndoManager.PushUndoEvent(m_repo, new UndoContents(UndoCommand.DELETE, undoentries, UndoItemType.ENTRIES));
			}
		}

		/// <summary>
		/// Stores the status cell before starting the thread, since DoDeletion writes to it at
		/// once.
		/// </summary>
		public void StartDeletion(IStorageCell<DeleteStatus> deleteStatus)
		{
			this.deleteStatus = deleteStatus;
			m_thread.Start();
		}

		public int Percent
		{
			get
			{
				return m_percent;
			}
		}
	}
}
