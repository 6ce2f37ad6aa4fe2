/*
 * Imports Outlook items, or the attachments inside them, into a document repository through
 * connectors; it also attaches repository documents to the item open in an inspector and serves
 * drag-outs of selected items over notifications. Entry points run on the UI thread and store each
 * COM item in _allEmailItems under a fresh Guid. They then start a background STA thread that
 * receives only the Guids. Workers reach the items by marshalling back through InvokeOnUIThread,
 * which saves each item as a temporary .msg file for parsing. Each import thread procedure removes
 * its Guids in a finally block, and the drag thread does so at its end. _lockObject lets only one
 * attachment import run at a time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Xml;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Outlook;
using Obnevio.Metadata.ComponentModel;
using Obnevio.OfficePlugin.Base;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common;
using Obnevio.OfficePlugin.Common.ComponentModel;
using Obnevio.OfficePlugin.Connector;
using Obnevio.OfficePlugin.Connector.LFSOWrapper;
using Obnevio.OfficePlugin.Operation.ComponentModel;
using Obnevio.OfficePlugin.Operation.ComponentModel.Outlook;
using Obnevio.OfficePlugin.Resource.Properties;
using Obnevio.OfficePlugin.UI;
using Obnevio.OfficePlugin.UI.Event;
using message = Microsoft.Office.Interop.Outlook;

namespace Obnevio.OfficePlugin
{
	/// <summary>
	/// The base class of outlook operations.
	/// </summary>
	internal abstract partial class OutlookOperationBase : IWindowEventObserver, IDisposable
	{
		/// <summary>
		/// Captured in the constructor, this is the dispatcher that InvokeOnUIThread treats as the
		/// UI thread; every Outlook COM call made from a worker thread is routed through it.
		/// </summary>
		private Dispatcher _dispatcher;
		/// <summary>
		/// Guards SaveAttachmentThreadProc only. It is taken with Monitor.TryEnter, so a second
		/// attachment import is refused with a message instead of waiting in a queue.
		/// </summary>
		private object _lockObject;
		protected Microsoft.Office.Interop.Outlook.Application application;
		protected WindowEventHook _windowEventHook;
		/// <summary>
		/// True while UpdateLFProfileCallback is refreshing the opened-folder profile. It is set
		/// and cleared on that worker thread and read by UpdateCustomizedControl.
		/// </summary>
		private bool threadRunning;
		/// <summary>
		/// Counts the UpdateCustomizedControl calls that found a refresh still running; it returns
		/// to zero when a refresh is started or when the profiles are reset.
		/// </summary>
		private int timeOutTimes;
		/// <summary>
		/// Maps a per-request Guid to the Outlook COM item it stands for, so worker threads carry
		/// plain Guids and never the COM objects themselves. Entries are added by the entry points
		/// and removed through ClearCacheItem once a thread finishes.
		/// </summary>
		private ConcurrentDictionary<Guid, object> _allEmailItems = new ConcurrentDictionary<Guid, object>();
		/// <summary>
		/// Does the per-item saving for both import paths. It also raises AttachDocument and
		/// PickupOutlookFolder, which this class handles.
		/// </summary>
		protected OutlookPluginTaskProvider taskProvider = new OutlookPluginTaskProvider();
		/// <summary>
		/// Holds one reset event per clipboard-class window handle. Mouse-capture end sets the
		/// event and releases the drag thread waiting on it. The events are disposed in Dispose.
		/// </summary>
		private ConcurrentDictionary<IntPtr, ManualResetEvent> dragdrops = new ConcurrentDictionary<IntPtr, ManualResetEvent>();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="application">Outlook application instance.</param>
		protected OutlookOperationBase(Microsoft.Office.Interop.Outlook.Application application)
		{
			// Turns on visual styles for the WinForms dialogs that this class and its workers
			// create later.
			System.Windows.Forms.Application.EnableVisualStyles();
			this.application = application;
			_windowEventHook = new WindowEventHook(this);
			// CurrentDispatcher returns the dispatcher of the calling thread, so the object has to
			// be built on Outlook's UI thread; built anywhere else, InvokeOnUIThread would marshal
			// to the wrong thread.
			_dispatcher = Dispatcher.CurrentDispatcher;
			_lockObject = new object();
			taskProvider.AttachDocument += TaskProvider_AttachDocument;
			taskProvider.PickupOutlookFolder += TaskProvider_PickupOutlookFolder;
		}

		/// <summary>
		/// The finalizer path passes false, so taskProvider is left alone. The drag events, the
		/// window hook and the COM reference are still released.
		/// </summary>
		~OutlookOperationBase()
		{
			Dispose(false);
		}

		private void TaskProvider_PickupOutlookFolder(object sender, PickupOutlookFolderArgs e)
		{
			// When PickFolder returns null, e keeps its earlier values and HasChanged stays as it
			// was.
			MAPIFolder folder = application.Session.PickFolder();
			if (folder != null)
			{
				e.OutlookPath = folder.FullFolderPath;
				e.HasChanged = true;
			}
		}

		/// <summary>
		/// Runs the call on the UI thread (directly when already on it) and waits for its result;
		/// an exception it throws is thrown here. BeginInvoke without arguments is the dispatcher
		/// call Mono implements.
		/// </summary>
		private object InvokeOnUIThread(Delegate method, object[] args)
		{
			// On the dispatcher thread the call runs directly. Queuing it and then waiting on the
			// event from that same thread would block forever. In this branch an exception reaches
			// the caller wrapped in TargetInvocationException, because DynamicInvoke wraps it.
			if (_dispatcher.CheckAccess())
			{
				return method.DynamicInvoke(args);
			}
			object result = null;
			System.Exception error = null;
			using (ManualResetEvent done = new ManualResetEvent(false))
			{
				// The lambda writes result and error through captured locals, which the waiting
				// thread reads after done is signalled.
				_dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
				{
					try
					{
						result = method.DynamicInvoke(args);
					}
					catch (System.Reflection.TargetInvocationException ex)
					{
						// Keeps the exception the target threw rather than its reflection wrapper,
						// so the worker sees the same exception type the COM call raised.
						error = ex.InnerException;
					}
					done.Set();
				}));
				// Blocks the worker until the UI thread has run the call. The event is disposed
				// only after this wait returns, once the lambda has set it.
				done.WaitOne();
			}
			if (error != null)
			{
				// The exception captured on the UI thread is thrown again on the calling worker
				// thread.
				throw error;
			}
			return result;
		}

		/// <summary>
		/// Returns the path of the saved .msg file, or null when the save failed, because the
		/// delegate's catch returns null.
		/// </summary>
		private string SaveMailToLocal(string outputFolder, Guid id)
		{
			OutlookObjectDelegate callback = new OutlookObjectDelegate(SaveMailToLocalDelegate);
			return InvokeOnUIThread(callback, new object[] { outputFolder, id }) as string;
		}

		/// <summary>
		/// The outputFolder argument exists only to fit the shared delegate signature.
		/// OpenSpecifiedMailDelegate displays the item and does not write a file.
		/// </summary>
		private void OpenSpecifiedMail(string outputFolder, Guid id)
		{
			OutlookObjectDelegate callback = new OutlookObjectDelegate(OpenSpecifiedMailDelegate);
			InvokeOnUIThread(callback, new object[] { outputFolder, id });
		}

		/// <summary>
		/// Saves the cached Outlook item as a unicode msg file in the given folder.
		/// </summary>
		private object SaveMailToLocalDelegate(string outputFolder, Guid id)
		{
			try
			{
				// A fresh Guid as the file name keeps saves into the same temp folder from
				// colliding, even for items with the same subject.
				string filePath = Path.Combine(outputFolder, Guid.NewGuid().ToString() + ".msg");
				// An id that was already removed makes the indexer throw KeyNotFoundException. The
				// catch below turns that into a null result.
				object item = _allEmailItems[id];
				// Boxed once here because SaveAs takes the format as an object argument.
				object saveType = OlSaveAsType.olMSGUnicode;

				// Each Outlook item interface declares its own SaveAs, so the item is cast to
				// every supported type and the first non-null cast in the chain below does the
				// save.
				MailItem mailItem = item as MailItem;
				ReportItem reportItem = item as ReportItem;
				MeetingItem meetingItem = item as MeetingItem;
				AppointmentItem appointmentItem = item as AppointmentItem;
				TaskItem taskItem = item as TaskItem;
				ContactItem contactItem = item as ContactItem;
				DistListItem distListItem = item as DistListItem;
				TaskRequestAcceptItem acceptItem = item as TaskRequestAcceptItem;
				TaskRequestDeclineItem declineItem = item as TaskRequestDeclineItem;
				TaskRequestItem requestItem = item as TaskRequestItem;
				TaskRequestUpdateItem updateItem = item as TaskRequestUpdateItem;
				JournalItem journalItem = item as JournalItem;
				NoteItem noteItem = item as NoteItem;
				PostItem postItem = item as PostItem;

				if (mailItem != null) mailItem.SaveAs(filePath, saveType);
				else if (reportItem != null) reportItem.SaveAs(filePath, saveType);
				else if (meetingItem != null) meetingItem.SaveAs(filePath, saveType);
				else if (appointmentItem != null) appointmentItem.SaveAs(filePath, saveType);
				else if (taskItem != null) taskItem.SaveAs(filePath, saveType);
				else if (contactItem != null) contactItem.SaveAs(filePath, saveType);
				else if (distListItem != null) distListItem.SaveAs(filePath, saveType);
				else if (acceptItem != null) acceptItem.SaveAs(filePath, saveType);
				else if (declineItem != null) declineItem.SaveAs(filePath, saveType);
				else if (requestItem != null) requestItem.SaveAs(filePath, saveType);
				else if (updateItem != null) updateItem.SaveAs(filePath, saveType);
				else if (journalItem != null) journalItem.SaveAs(filePath, saveType);
				else if (noteItem != null) noteItem.SaveAs(filePath, saveType);
				else if (postItem != null) postItem.SaveAs(filePath, saveType);

				return filePath;
			}
			catch (System.Exception ex)
			{
				// Failures are traced only at debug level. Callers learn of them solely through
				// the null return; for example, SaveMailItemsToLF turns it into a
				// FileNotFoundException entry in the progress dialog.
				EventLogger.TraceDebug(ex);
				return null;
			}
		}

		/// <summary>
		/// Displays the cached Outlook item.
		/// </summary>
		private object OpenSpecifiedMailDelegate(string outputFolder, Guid id)
		{
			try
			{
				// An id no longer in the cache does nothing at all, with no message shown.
				if (_allEmailItems.ContainsKey(id))
				{
					object item = _allEmailItems[id];

					MailItem mailItem = item as MailItem;
					ReportItem reportItem = item as ReportItem;
					MeetingItem meetingItem = item as MeetingItem;
					AppointmentItem appointmentItem = item as AppointmentItem;
					TaskItem taskItem = item as TaskItem;
					ContactItem contactItem = item as ContactItem;
					DistListItem distListItem = item as DistListItem;
					TaskRequestAcceptItem acceptItem = item as TaskRequestAcceptItem;
					TaskRequestDeclineItem declineItem = item as TaskRequestDeclineItem;
					TaskRequestItem requestItem = item as TaskRequestItem;
					TaskRequestUpdateItem updateItem = item as TaskRequestUpdateItem;
					JournalItem journalItem = item as JournalItem;
					NoteItem noteItem = item as NoteItem;
					PostItem postItem = item as PostItem;

					// As in the save chain, only the first matching item type is displayed.
					if (mailItem != null) mailItem.Display();
					else if (reportItem != null) reportItem.Display();
					else if (meetingItem != null) meetingItem.Display();
					else if (appointmentItem != null) appointmentItem.Display();
					else if (taskItem != null) taskItem.Display();
					else if (contactItem != null) contactItem.Display();
					else if (distListItem != null) distListItem.Display();
					else if (acceptItem != null) acceptItem.Display();
					else if (declineItem != null) declineItem.Display();
					else if (requestItem != null) requestItem.Display();
					else if (updateItem != null) updateItem.Display();
					else if (journalItem != null) journalItem.Display();
					else if (noteItem != null) noteItem.Display();
					else if (postItem != null) postItem.Display();
				}
			}
			catch (System.Exception ex)
			{
				// Unlike a failed save, a failed display is shown to the user, because this runs
				// in direct reaction to a click in the progress dialog.
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
			return null;
		}

		/// <summary>
		/// The new thread inherits the caller's culture and UI culture so that resource strings and
		/// formatting match Outlook's. IsBackground keeps it from holding the process open. STA is
		/// set because the thread shows WinForms dialogs, which require a single-threaded
		/// apartment.
		/// </summary>
		private void CreateImportThread(ParameterizedThreadStart threadStart, object obj)
		{
			Thread thread = new Thread(threadStart);
			thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
			thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start(obj);
		}

		/// <summary>
		/// Removal is marshalled to the UI thread, the thread that also adds entries. The null
		/// argument fills the outputFolder slot of the shared delegate.
		/// </summary>
		private void ClearCacheItem(Guid id)
		{
			InvokeOnUIThread(new OutlookObjectDelegate(ClearCacheItemDelegate), new object[] { null, id });
		}

		private object ClearCacheItemDelegate(string outputFolder, Guid id)
		{
			object removed;
			// TryRemove returns false for an id that is missing, so clearing the same Guid twice
			// does no harm.
			return _allEmailItems.TryRemove(id, out removed);
		}

		/// <summary>
		/// Refuses when the connector is read-only or lacks the Import feature right. The warning
		/// box is shown here, so callers only log and return.
		/// </summary>
		private bool CheckSecurity(IOPConnector connector)
		{
			if (connector.IsReadOnly() || !connector.HasFeatureRight(CommonFeatureRights.Import))
			{
				MessageBoxUtil.ShowWarning(Resources.Error_PermissionDeny, Resources.ERROR_CAPTAIN);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Runs on an import thread. It saves every cached item to a temp .msg file, parses it, and
		/// lists its attachments. The user then picks attachments in a dialog, and the picked ones
		/// are imported to the opened folder, to a cloud repository or to a repository chosen in a
		/// dialog.
		/// </summary>
		private void SaveAttachmentThreadProc(object obj)
		{
			EventLogger.TraceDebug("Start point of saving attachment thread process.");
			// TryEnter without a timeout returns at once. While another attachment import holds
			// the lock, this one tells the user and ends.
			if (!Monitor.TryEnter(_lockObject))
			{
				MessageBoxUtil.ShowMessage(Resources.ImportIsRunning, Resources.RES13607);
				EventLogger.LogWarning("Import is running!");
				return;
			}

			OutlookItemsArgs args = obj as OutlookItemsArgs;
			if (args == null)
			{
				// The lock is released by hand here because the try/finally that normally releases
				// it has not begun yet.
				Monitor.Exit(_lockObject);
				EventLogger.LogWarning("Not ready to save attachment!");
				return;
			}

			// Both lists are declared before the try so that the finally block can dispose the
			// parsed messages and delete the temp files, even after a failure partway through the
			// loop.
			List<OutlookStorage.Message> messages = new List<OutlookStorage.Message>();
			List<string> localFiles = new List<string>();
			try
			{
				// Keyed by a new Guid for each attachment, so the selection dialog can hand back
				// its picks by id. Each tuple holds the attachment, the cache id of the item it
				// came from, and the parsed message that owns it.
				Dictionary<Guid, Tuple<OutlookStorage.IGenericAttachment, Guid, OutlookStorage.Message>> allAttachments =
					new Dictionary<Guid, Tuple<OutlookStorage.IGenericAttachment, Guid, OutlookStorage.Message>>();
				string tempFolder = IOUtil.GetTempFolder();
				foreach (Guid itemId in args.Items)
				{
					// A failed save adds a null path. Parsing that path is expected to throw,
					// which sends the run into the catch and finally blocks.
					string localFile = SaveMailToLocal(tempFolder, itemId);
					localFiles.Add(localFile);
					OutlookStorage.Message message = new OutlookStorage.Message(localFile);
					messages.Add(message);
					foreach (OutlookStorage.IGenericAttachment attachment in message.AllAttachments)
					{
						// Only attachments that can be separated and have a file name are offered.
						// For example, a mail with two such attachments and one unnamed attachment
						// yields two entries.
						if (attachment.CanBeSeparated && !string.IsNullOrEmpty(attachment.FileName))
						{
							allAttachments.Add(Guid.NewGuid(), Tuple.Create(attachment, itemId, message));
						}
					}
				}

				// Returning here still runs the finally block, which clears the cache, disposes
				// the messages, deletes the files and releases the lock.
				if (allAttachments.Count == 0)
				{
					MessageBoxUtil.ShowMessage(Resources.NoAttachmentSelected, Resources.RES13607);
					return;
				}

				// Attachments with the same file name stay separate entries because the key is the
				// Guid, not the name.
				Dictionary<Guid, string> attachmentNames = new Dictionary<Guid, string>();
				foreach (KeyValuePair<Guid, Tuple<OutlookStorage.IGenericAttachment, Guid, OutlookStorage.Message>> pair in allAttachments)
				{
					attachmentNames.Add(pair.Key, pair.Value.Item1.FileName);
				}

				List<Guid> selectedIds = new List<Guid>();
				// The dialog learns whether the opened folder is available and starts with the
				// caller's SaveToOpenFolder choice.
				using (SaveAttachmentsDialog selectDialog = new SaveAttachmentsDialog(attachmentNames, args.OpenedFolderProfile.IsAvailable(), args.SaveToOpenFolder))
				{
					if (selectDialog.ShowDialog() != DialogResult.OK)
					{
						return;
					}
					// The choice made in the dialog replaces the caller's, and it decides the
					// destination branch below.
					args.SaveToOpenFolder = selectDialog.SaveToOpenFolder;
					selectedIds = selectDialog.SelectedAttachments;
				}

				if (selectedIds.Count == 0)
				{
					return;
				}

				List<Tuple<OutlookStorage.IGenericAttachment, Guid, OutlookStorage.Message>> selectedAttachments =
					new List<Tuple<OutlookStorage.IGenericAttachment, Guid, OutlookStorage.Message>>();
				foreach (Guid selectedId in selectedIds)
				{
					// Maps each chosen id back to its tuple, in the order the dialog returned
					// them.
					selectedAttachments.Add(allAttachments[selectedId]);
				}

				// Only the DefaultFolder bit is ever set here, so the ApplyToAll presets in
				// SaveAttachmentsToLF stay off on this path.
				EmailImportFlags flags = args.SaveToDefaultFolder ? EmailImportFlags.DefaultFolder : EmailImportFlags.None;
				// There are three destinations. If SaveToOpenFolder is set, the opened folder is
				// used, and nothing is imported when there is no profile. Otherwise a cloud
				// repository is used when one is required, and the repository selection dialog is
				// used in all other cases.
				if (args.SaveToOpenFolder)
				{
					if (args.OpenedFolderProfile != null)
					{
						EventLogger.TraceDebug("save attachment to opened folder");
						using (OutlookImportProgress progress = new OutlookImportProgress(args.Owner))
						{
							progress.OpenImportMail += new OpenImportMailHandler(OnOpenImportMail);
							IOPConnector connector = null;
							try
							{
								EventLogger.TraceDebug("create connection from profile");
								// A null connector skips the import without any message. The
								// finally block still disposes whatever connector was created.
								connector = args.OpenedFolderProfile.CreateConnector();
								if (connector != null)
								{
									// The proxy wraps the connector for the rest of the import.
									// The proxy, not the inner connector, is what the finally
									// block disposes.
									connector = new ConnectorProxy(connector);
									EventLogger.TraceDebug("the connection to {0} is established", connector.Name);
									// The target path is looked up from the profile's FolderId on
									// the live connection rather than taken from the cached
									// profile.
									string folderPath = connector.GetEntry(args.OpenedFolderProfile.FolderId).Path;
									EventLogger.TraceDebug("save attachments to folder {0}", folderPath);
									SaveAttachmentsToLF(progress, connector, folderPath, selectedAttachments, flags, args.OpenedFolderProfile.ClientProcessId);
								}
							}
							finally
							{
								if (connector != null)
								{
									connector.Dispose();
									connector = null;
								}
								EventLogger.TraceDebug("done");
							}
						}
					}
				}
				else
				{
					if (App.Instance.RequireCloudConfigured())
					{
						EventLogger.TraceDebug("save attachments to cloud");
						IOPConnector cloudConnector = null;
						using (CloudURLDialog cloudDialog = new CloudURLDialog())
						{
							if (cloudDialog.ShowDialog(new SystemMethod.OPWindowOwner(args.Owner)) != DialogResult.OK)
							{
								return;
							}
							// The connector is read from the dialog before the dialog is disposed.
							// The using block below owns it from then on and disposes it.
							cloudConnector = cloudDialog.Connector;
						}

						using (cloudConnector)
						{
							EventLogger.TraceDebug("establish connection to {0}", cloudConnector.Name);
							using (OutlookImportProgress progress = new OutlookImportProgress(args.Owner))
							{
								progress.OpenImportMail += new OpenImportMailHandler(OnOpenImportMail);
								// An empty parent path makes SaveAttachmentsToLF fall back to the
								// connector's recent import folder, or to the root "\\".
								SaveAttachmentsToLF(progress, cloudConnector, string.Empty, selectedAttachments, flags, null);
							}
						}
						EventLogger.TraceDebug("done");
						return;
					}

					EventLogger.TraceDebug("save attachment to lf repository.");
					using (OutlookImportProgress progress = new OutlookImportProgress(args.Owner))
					{
						progress.OpenImportMail += new OpenImportMailHandler(OnOpenImportMail);
						using (RepositorySelectionDialog repositoryDialog = new RepositorySelectionDialog())
						{
							// When TryPassThroughSelection succeeds the dialog is never shown.
							// Only a shown dialog that is closed without OK cancels the import.
							if (!repositoryDialog.TryPassThroughSelection() && repositoryDialog.ShowDialog() != DialogResult.OK)
							{
								EventLogger.LogInformation("Close on repository selection dialog is clicked.");
								return;
							}

							using (IOPConnector connector = repositoryDialog.Connector)
							{
								EventLogger.TraceDebug("save attachments to repository {0}", connector.Name);
								SaveAttachmentsToLF(progress, connector, string.Empty, selectedAttachments, flags, null);
							}
						}
					}
					EventLogger.TraceDebug("done");
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
			finally
			{
				// Cleanup runs in this order: clear the cache entries on the UI thread, dispose
				// the parsed messages while ignoring their errors, delete the temp .msg files, and
				// release the lock last, so that a new attachment import cannot start until all
				// cleanup is done.
				foreach (Guid itemId in args.Items)
				{
					ClearCacheItem(itemId);
				}

				foreach (OutlookStorage.Message message in messages)
				{
					try
					{
						((OutlookStorage)message).Dispose();
					}
					catch
					{
					}
				}

				foreach (string localFile in localFiles)
				{
					IOUtil.DeleteFile(localFile);
				}

				Monitor.Exit(_lockObject);
				EventLogger.TraceDebug("End point of saving attchment thread process.");
			}
		}

		/// <summary>
		/// Saves each cached item to a temp .msg file, parses it, and collects its separable, named
		/// attachments. It then passes them to the tuple-list overload, which does the import. The
		/// parsed messages are disposed when it ends.
		/// </summary>
		private void SaveAttachmentsToLF(IUpdateImportProgress dialog, IOPConnector connector, string parentEntryPath, List<Guid> mails, EmailImportFlags flags, int? clientProcessId)
		{
			List<OutlookStorage.Message> messages = new List<OutlookStorage.Message>();
			List<string> localFiles = new List<string>();
			try
			{
				List<Tuple<OutlookStorage.IGenericAttachment, Guid, OutlookStorage.Message>> attachments =
					new List<Tuple<OutlookStorage.IGenericAttachment, Guid, OutlookStorage.Message>>();
				string tempFolder = IOUtil.GetTempFolder();
				foreach (Guid mailId in mails)
				{
					string localFile = SaveMailToLocal(tempFolder, mailId);
					localFiles.Add(localFile);
					OutlookStorage.Message message = new OutlookStorage.Message(localFile);
					messages.Add(message);
					foreach (OutlookStorage.IGenericAttachment attachment in message.AllAttachments)
					{
						if (attachment.CanBeSeparated && !string.IsNullOrEmpty(attachment.FileName))
						{
							attachments.Add(Tuple.Create(attachment, mailId, message));
						}
					}
				}

				// With no importable attachments it returns before the progress dialog is started.
				if (attachments.Count == 0)
				{
					return;
				}

				SaveAttachmentsToLF(dialog, connector, parentEntryPath, attachments, flags, clientProcessId);
			}
			finally
			{
				foreach (OutlookStorage.Message message in messages)
				{
					try
					{
						((OutlookStorage)message).Dispose();
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Checks import rights, then builds one ImporterParam from the connector's options. A
		/// first pass writes every attachment to its own temp file, and a second pass imports the
		/// files one by one through taskProvider, updating the dialog around each item.
		/// </summary>
		private void SaveAttachmentsToLF(IUpdateImportProgress dialog, IOPConnector connector, string parentEntryPath, List<Tuple<OutlookStorage.IGenericAttachment, Guid, OutlookStorage.Message>> attachments, EmailImportFlags flags, int? clientProcessId)
		{
			EventLogger.TraceDebug("Begin to save attachment.");
			if (!CheckSecurity(connector))
			{
				EventLogger.LogWarning(Resources.Error_PermissionDeny);
				return;
			}

			// The dialog is told the total count before any work, so progress is measured against
			// every attachment passed in.
			dialog.StartImport(attachments.Count);
			OPConnectorOptions options = connector.GetOptions();
			ImporterParam param = new ImporterParam();
			param.ImportFlags = flags;
			param.Connector = connector;
			// The recent import folder replaces an empty path, and it also replaces a given path
			// when ForceToRecentImportFolder is set. For example, opened folder "\\Cases" with
			// forcing on and recent folder "\\Mail" gives "\\Mail". With both paths empty, the
			// root "\\" is used.
			if (string.IsNullOrEmpty(parentEntryPath) || options.ForceToRecentImportFolder)
			{
				parentEntryPath = options.RecentImportFolder;
			}
			if (string.IsNullOrEmpty(parentEntryPath))
			{
				parentEntryPath = "\\";
			}
			param.ParentEntryPath = parentEntryPath;
			param.EnableIndexPages = options.EnableIndexPages;
			param.TypeFilter = options.ImportConversionList;
			// An empty conversion list in the options falls back to the connector type's default
			// list.
			if (string.IsNullOrEmpty(param.TypeFilter))
			{
				param.TypeFilter = OPConnectorOptions.DefaultConversionList;
			}
			// Each email link type in the options is copied into the importer's own link type, so
			// the param does not depend on the option objects.
			param.LinkTypes = new List<ObnevioLinkType>();
			foreach (CommonLinkType linkType in options.EmailLinkTypes)
			{
				param.LinkTypes.Add(new ObnevioLinkType(((CommonObnevioItem)linkType).Id, ((CommonObnevioItem)linkType).Name, linkType.CounterpartName, linkType.IsSource));
			}
			param.VolumeId = options.DefaultVolume;
			param.IndexPages = options.IndexPages;
			param.GenerateLFPages = options.ImportPDFPages;
			param.GenerateText = options.ExtractOfficeDocumentText;

			string template = options.DefaultTemplate;
			// The UseParentTemplate marker is matched without regard to case. It replaces the
			// template with the parent entry's own template, which requires that the parent path
			// resolve on the connector.
			if (!string.IsNullOrEmpty(template) && string.Equals(template, ObnevioTemplate.UseParentTemplate, StringComparison.OrdinalIgnoreCase))
			{
				CommonEntry parentEntry = connector.GetEntry(parentEntryPath);
				CommonMetadataValue parentMetadata = connector.GetEntryMetadata(parentEntry.Id);
				template = parentMetadata.TemplateName;
			}
			string emailTemplate = options.EmailDefaultTemplate;
			// With no email-specific template, emails use the same template as everything else,
			// after the parent lookup above.
			if (string.IsNullOrEmpty(emailTemplate))
			{
				emailTemplate = template;
			}
			param.Template = template;
			param.EmailTemplate = emailTemplate;
			param.AttachmentsMetadataApplyAll = options.AutoApplyEmailFields;
			param.MailItemLinkToMessage = options.MailItemLinkToMessage;
			param.MailItemLinkType = new ObnevioLinkType(((CommonObnevioItem)options.EmailLinkType).Id, ((CommonObnevioItem)options.EmailLinkType).Name, options.EmailLinkType.CounterpartName, options.EmailLinkType.IsSource);
			param.FileDistributionList = options.FileDistribution;
			// The first configured email link type, when there is one, is also used for
			// distribution lists.
			if (param.LinkTypes.Count > 0)
			{
				param.DistributionListLinkType = param.LinkTypes[0];
			}
			param.Signature.SignOnImport = options.SignOnImport;
			param.UseDefaultImportSignature = options.UseDefaultImportSignature;
			// The signing certificate is loaded from the thumbprint stored in the options.
			param.Signature.SignatureInfo.Certificate = ObnevioCertificateDetails.Load(options.ImportCertificateThumbprint);
			param.Signature.SignatureInfo.ImageData = options.ImportSigningImage;
			param.Signature.SignatureInfo.Reason = options.ImportSignComment;
			// With the ApplyToAll bit set, both apply-all choices start out on, so the Show flags
			// below are computed false and no per-item apply-all prompt appears.
			if ((flags & EmailImportFlags.ApplyToAll) == EmailImportFlags.ApplyToAll)
			{
				param.MetadataApplyAll = true;
				param.NameConflictApplyAll = true;
			}

			List<AttachmentProperties> attachmentProperties = new List<AttachmentProperties>();
			string tempFolder = IOUtil.GetTempFolder();
			// Every attachment is written to disk before any import begins, so the import loop
			// works only from temp files and their recorded properties.
			for (int i = 0; i < attachments.Count; i++)
			{
				OutlookStorage.IGenericAttachment attachment = attachments[i].Item1;
				string name = Path.GetFileNameWithoutExtension(attachment.FileName);
				string extension = LongPath.GetExtension(attachment.FileName);
				// An embedded message takes its name from its own FileName, or from the untitled
				// resource when that is empty, and always uses the .msg extension.
				OutlookStorage.Message embeddedMessage = attachment as OutlookStorage.Message;
				bool embeddedMsg = false;
				if (embeddedMessage != null)
				{
					name = string.IsNullOrEmpty(embeddedMessage.FileName) ? Resources.MailSubject_Untitled : embeddedMessage.FileName;
					extension = ".msg";
					embeddedMsg = true;
				}

				// A Guid file name keeps files from colliding in the shared temp folder. The
				// original name travels separately in Name.
				string storePath = Path.Combine(tempFolder, Guid.NewGuid().ToString() + extension);
				attachment.Save(storePath);
				attachmentProperties.Add(new AttachmentProperties
				{
					CanBeDeleted = attachment.CanBeDeleted,
					CanBeSeparated = attachment.CanBeSeparated,
					EmbeddedMSG = embeddedMsg,
					Extension = extension,
					Name = name,
					StorePath = storePath
				});
			}

			// The cancel check sits at the top of each pass, so the attachment in progress always
			// finishes. If the user cancels during the second of five, the third through fifth are
			// skipped.
			for (int i = 0; i < attachmentProperties.Count; i++)
			{
				if (dialog.Cancelled)
				{
					EventLogger.LogInformation("Cancel on import progress dialog is clicked.");
					break;
				}

				dialog.BeforeImportDocument();
				AttachmentProperties properties = attachmentProperties[i];
				if (properties != null)
				{
					// For three attachments hasMore is true at i=0 and i=1 and false at i=2, so
					// the apply-all choices are offered only while more items remain and the user
					// has not already made them.
					bool hasMore = i != attachmentProperties.Count - 1;
					param.ShowNameConflictApplyAll = hasMore && !param.NameConflictApplyAll;
					param.ShowMetadataApplyAll = hasMore && !param.MetadataApplyAll;
					// Both parsers are disposed after each attachment. The message parser wraps
					// the parent message, the third tuple item, so the attachment keeps its
					// context from the email.
					using (AttachmentParser attachmentParser = new AttachmentParser(properties, tempFolder))
					using (OutlookStorageParser messageParser = new OutlookStorageParser(attachments[i].Item3))
					{
						// The returned param replaces the old one, so choices made for one item,
						// such as apply-all or cancel, carry into the next iteration.
						param = taskProvider.SaveAttachmentToLF(param, attachmentParser, messageParser, dialog, clientProcessId);
						if (param.Error != null)
						{
							// The error is reported with the cache id of the owning item, so the
							// progress dialog can open that item through OnOpenImportMail.
							dialog.ReportError(param.Error, attachments[i].Item2);
							LogError(param.Error);
						}
					}
				}
				else
				{
					dialog.ReportError(new ImportError { Exception = new FileNotFoundException(), ItemName = "N/A" }, attachmentProperties[i].Id);
					EventLogger.LogWarning("The local copy is not found!");
				}

				dialog.AfterImportDocument();
				EventLogger.TraceDebug("finish one attachment.");
				// A cancel requested inside the provider, for example from a metadata prompt, is
				// forwarded to the progress dialog after the item is finished.
				if (param.Cancelled)
				{
					dialog.CancelImport();
				}
			}

			// StopImport is reached both after the last item and after a cancel ends the loop
			// early.
			dialog.StopImport();
			EventLogger.TraceDebug("Finish to save attachment.");
		}

		/// <summary>
		/// Imports whole cached items on an import thread. It asks for a cloud connector when one
		/// is required and otherwise uses the repository selection dialog. It takes no lock, so
		/// several of these imports can run at once.
		/// </summary>
		private void SaveMailItemsThreadProc(object obj)
		{
			EventLogger.TraceDebug("Start point of saving mail items thread process.");
			OutlookItemsArgs args = obj as OutlookItemsArgs;
			try
			{
				EmailImportFlags flags = args.SaveToDefaultFolder ? EmailImportFlags.DefaultFolder : EmailImportFlags.None;
				if (App.Instance.RequireCloudConfigured())
				{
					IOPConnector cloudConnector = null;
					using (CloudURLDialog cloudDialog = new CloudURLDialog())
					{
						if (cloudDialog.ShowDialog(new SystemMethod.OPWindowOwner(args.Owner)) != DialogResult.OK)
						{
							return;
						}
						cloudConnector = cloudDialog.Connector;
					}

					using (OutlookImportProgress progress = new OutlookImportProgress(args.Owner))
					using (cloudConnector)
					{
						progress.OpenImportMail += new OpenImportMailHandler(OnOpenImportMail);
						// The empty parent path sends the import to the connector's recent import
						// folder, or to the root when that is also empty.
						SaveMailItemsToLF(progress, cloudConnector, "", args.Items, flags, null);
					}
					return;
				}

				using (OutlookImportProgress progress = new OutlookImportProgress(args.Owner))
				using (RepositorySelectionDialog repositoryDialog = new RepositorySelectionDialog())
				{
					if (!repositoryDialog.TryPassThroughSelection() && repositoryDialog.ShowDialog() != DialogResult.OK)
					{
						return;
					}

					using (IOPConnector connector = repositoryDialog.Connector)
					{
						progress.OpenImportMail += new OpenImportMailHandler(OnOpenImportMail);
						SaveMailItemsToLF(progress, connector, "", args.Items, flags, null);
					}
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
			finally
			{
				// The cache entries are cleared even when a dialog was cancelled or an exception
				// was shown.
				foreach (Guid itemId in args.Items)
				{
					ClearCacheItem(itemId);
				}
				EventLogger.TraceDebug("End point of saving mail items thread process.");
			}
		}

		/// <summary>
		/// Imports cached items into the folder described by the opened-folder snapshot passed in
		/// args. If that profile is no longer available, nothing is imported, but the cache is
		/// still cleared.
		/// </summary>
		private void SaveMailItemsToLFThreadProc(object obj)
		{
			EventLogger.TraceDebug("Start point of saving mail items to LF open folder thread process.");
			OutlookItemsArgs args = obj as OutlookItemsArgs;
			try
			{
				if (args.OpenedFolderProfile.IsAvailable())
				{
					using (OutlookImportProgress progress = new OutlookImportProgress(args.Owner))
					{
						IOPConnector connector = null;
						try
						{
							// The connector is built from the profile snapshot taken when the
							// command ran, not from the current profile.
							connector = args.OpenedFolderProfile.CreateConnector();
							if (connector != null)
							{
								connector = new ConnectorProxy(connector);
								string folderPath = connector.GetEntry(args.OpenedFolderProfile.FolderId).Path;
								progress.OpenImportMail += new OpenImportMailHandler(OnOpenImportMail);
								SaveMailItemsToLF(progress, connector, folderPath, args.Items,
									args.SaveToDefaultFolder ? EmailImportFlags.DefaultFolder : EmailImportFlags.None,
									args.OpenedFolderProfile.ClientProcessId);
							}
						}
						finally
						{
							if (connector != null)
							{
								connector.Dispose();
								connector = null;
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
			finally
			{
				foreach (Guid itemId in args.Items)
				{
					ClearCacheItem(itemId);
				}
			}
			// Logged after the finally block, so it is not reached when the finally itself throws.
			EventLogger.TraceDebug("End point of saving mail items to LF open folder thread process.");
		}

		/// <summary>
		/// Imports whole items one at a time. It sets up the param as the attachment overload does,
		/// with one difference: ForceToRecentImportFolder is not consulted, so a parent path given
		/// by the caller is always kept.
		/// </summary>
		private void SaveMailItemsToLF(IUpdateImportProgress dialog, IOPConnector connector, string parentEntryPath, List<Guid> mails, EmailImportFlags flags, int? clientProcessId)
		{
			EventLogger.TraceDebug("Begin to save mail items.");
			if (!CheckSecurity(connector))
			{
				EventLogger.LogWarning(Resources.Error_PermissionDeny);
				return;
			}

			dialog.StartImport(mails.Count);
			OPConnectorOptions options = connector.GetOptions();
			ImporterParam param = new ImporterParam();
			param.ImportFlags = flags;
			param.Connector = connector;
			if (string.IsNullOrEmpty(parentEntryPath))
			{
				parentEntryPath = options.RecentImportFolder;
			}
			if (string.IsNullOrEmpty(parentEntryPath))
			{
				parentEntryPath = "\\";
			}
			param.ParentEntryPath = parentEntryPath;
			param.EnableIndexPages = options.EnableIndexPages;
			param.TypeFilter = options.ImportConversionList;
			if (string.IsNullOrEmpty(param.TypeFilter))
			{
				param.TypeFilter = OPConnectorOptions.DefaultConversionList;
			}
			param.LinkTypes = new List<ObnevioLinkType>();
			foreach (CommonLinkType linkType in options.EmailLinkTypes)
			{
				param.LinkTypes.Add(new ObnevioLinkType(((CommonObnevioItem)linkType).Id, ((CommonObnevioItem)linkType).Name, linkType.CounterpartName, linkType.IsSource));
			}
			param.VolumeId = options.DefaultVolume;
			param.IndexPages = options.IndexPages;
			param.GenerateLFPages = options.ImportPDFPages;
			param.GenerateText = options.ExtractOfficeDocumentText;

			string template = options.DefaultTemplate;
			if (!string.IsNullOrEmpty(template) && string.Equals(template, ObnevioTemplate.UseParentTemplate, StringComparison.OrdinalIgnoreCase))
			{
				CommonEntry parentEntry = connector.GetEntry(parentEntryPath);
				CommonMetadataValue parentMetadata = connector.GetEntryMetadata(parentEntry.Id);
				template = parentMetadata.TemplateName;
			}
			string emailTemplate = options.EmailDefaultTemplate;
			if (string.IsNullOrEmpty(emailTemplate))
			{
				emailTemplate = template;
			}
			param.Template = template;
			param.EmailTemplate = emailTemplate;
			param.AttachmentsMetadataApplyAll = options.AutoApplyEmailFields;
			param.MailItemLinkToMessage = options.MailItemLinkToMessage;
			param.MailItemLinkType = new ObnevioLinkType(((CommonObnevioItem)options.EmailLinkType).Id, ((CommonObnevioItem)options.EmailLinkType).Name, options.EmailLinkType.CounterpartName, options.EmailLinkType.IsSource);
			param.FileDistributionList = options.FileDistribution;
			if (param.LinkTypes.Count > 0)
			{
				param.DistributionListLinkType = param.LinkTypes[0];
			}
			param.Signature.SignOnImport = options.SignOnImport;
			param.UseDefaultImportSignature = options.UseDefaultImportSignature;
			param.Signature.SignatureInfo.Certificate = ObnevioCertificateDetails.Load(options.ImportCertificateThumbprint);
			param.Signature.SignatureInfo.ImageData = options.ImportSigningImage;
			param.Signature.SignatureInfo.Reason = options.ImportSignComment;
			if ((flags & EmailImportFlags.ApplyToAll) == EmailImportFlags.ApplyToAll)
			{
				param.MetadataApplyAll = true;
				param.NameConflictApplyAll = true;
			}

			string tempFolder = IOUtil.GetTempFolder();
			// Each item is saved to a temp .msg file on the UI thread only when its turn comes, so
			// cancelling also skips saving the items that remain.
			for (int i = 0; i < mails.Count; i++)
			{
				if (dialog.Cancelled)
				{
					EventLogger.LogInformation("Cancel on import progress dialog is clicked.");
					break;
				}

				Guid mailId = mails[i];
				dialog.BeforeImportDocument();
				EventLogger.TraceDebug("save email to local");
				string localFile = SaveMailToLocal(tempFolder, mailId);
				// A null or empty path means the UI-thread save failed or the item was gone. That
				// item is reported as a FileNotFoundException named "N/A", and the loop goes on.
				if (!string.IsNullOrEmpty(localFile))
				{
					// Same rule as for attachments. With a single mail the apply-all prompts never
					// appear.
					bool hasMore = i != mails.Count - 1;
					param.ShowNameConflictApplyAll = hasMore && !param.NameConflictApplyAll;
					param.ShowMetadataApplyAll = hasMore && !param.MetadataApplyAll;
					using (MessageParser messageParser = new MessageParser(localFile, tempFolder))
					{
						EventLogger.TraceDebug("before save to obnevio");
						// The returned param carries the apply-all and cancel state forward to the
						// next mail.
						param = taskProvider.SaveMailItemToLF(param, messageParser, dialog, clientProcessId);
						if (param.Error != null)
						{
							dialog.ReportError(param.Error, mailId);
							LogError(param.Error);
						}
					}
				}
				else
				{
					dialog.ReportError(new ImportError { Exception = new FileNotFoundException(), ItemName = "N/A" }, mailId);
					EventLogger.LogWarning("The local copy is not found!");
				}

				dialog.AfterImportDocument();
				EventLogger.TraceDebug("finish one email");
				if (param.Cancelled)
				{
					dialog.CancelImport();
				}
			}

			dialog.StopImport();
			EventLogger.TraceDebug("Finish to save mail items.");
		}

		/// <summary>
		/// Displays the item behind a progress-dialog entry. This works only while the entry is
		/// still cached, which is until the import thread's finally block clears it.
		/// </summary>
		private void OnOpenImportMail(OpenImportDocumentEventArgs args)
		{
			OpenSpecifiedMail(null, args.ItemId);
		}

		/// <summary>
		/// Adds the documents the user picked to the item in the active inspector. For a shortcut
		/// export from a web repository it inserts hyperlinks into the body. In every other case it
		/// exports each document to a temp file and attaches that file.
		/// </summary>
		private void TaskProvider_AttachDocument(object sender, AttachDocumentEventArgs e)
		{
			// Without entries or a connector, e.Success stays untouched and nothing is attached.
			if (e.SelectedEntries == null || e.SelectedEntries.Length == 0)
			{
				return;
			}
			if (e.Connector == null)
			{
				return;
			}

			// When no supported item is open in an inspector, the handler returns without touching
			// e.Success.
			object item = GetActiveInspectorItem();
			if (item == null)
			{
				return;
			}

			CommonAuditReason auditReason = null;
			// An audit reason is asked for only for non-shortcut exports on a server that audits
			// exports and has reasons defined. The first reason is preselected, and cancelling
			// that dialog aborts the whole attach.
			if (e.Format != ExportDocFormat.Shortcut
				&& e.Connector.HasServerFeature(CommonServerFeature.Auditing)
				&& e.Connector.IsAudited(CommonAuditClasses.Export))
			{
				ICollection<CommonAuditReason> reasons = e.Connector.GetAuditReasons();
				if (reasons.Count > 0)
				{
					using (AuditExportingDialog auditDialog = new AuditExportingDialog())
					{
						auditDialog.Reasons = reasons.ToArray();
						auditDialog.SelectedIndex = 0;
						if (auditDialog.ShowDialog() != DialogResult.OK)
						{
							return;
						}
						auditReason = auditDialog.Reasons[auditDialog.SelectedIndex];
					}
				}
			}

			// Web shortcuts become hyperlinks in the body instead of attachments, and e.Success is
			// set true without checking each link.
			if (e.Format == ExportDocFormat.Shortcut && e.Connector.RepositoryAdapter.IsWeb)
			{
				AttachmentHyperlinkItem[] links = new AttachmentHyperlinkItem[e.SelectedEntries.Length];
				for (int i = 0; i < e.SelectedEntries.Length; i++)
				{
					bool isCloud = e.Connector.RepositoryAdapter.IsCloud;
					bool isElectronic = !string.IsNullOrEmpty(e.SelectedEntries[i].Extension);
					StringBuilder address = new StringBuilder(64);
					// For example, on a cloud server an electronic entry 42 gives
					// "<server>ElectronicFile.aspx?db=<name>&id=42", and on any other server
					// "<server>index.aspx?db=<name>#id=42". A version of 3 then appends
					// ";view=pages;version=3".
					address.Append(e.Connector.RepositoryAdapter.GetWebServer());
					if (isCloud)
					{
						address.Append(isElectronic ? "ElectronicFile.aspx" : "DocView.aspx");
					}
					else
					{
						address.Append("index.aspx");
					}
					address.Append("?");
					address.Append("db=");
					address.Append(e.Connector.RepositoryAdapter.Name);
					if (isCloud)
					{
						address.Append(isElectronic ? "&id=" : "&docid=");
					}
					else
					{
						address.Append("#id=");
					}
					address.Append(Convert.ToString(e.SelectedEntries[i].EntryId));
					if (e.SelectedEntries[i].Version > 0)
					{
						address.Append(";");
						address.Append("view=pages;version=");
						address.Append(Convert.ToString(e.SelectedEntries[i].Version));
					}

					links[i] = new AttachmentHyperlinkItem();
					links[i].Name = e.SelectedEntries[i].Name;
					links[i].Address = address.ToString();
				}

				InsertTextToEmailBody(item, links);
				e.Success = true;
				return;
			}

			// A failed document sets success to false but does not stop the rest, so e.Success
			// reports whether every entry was attached.
			bool success = true;
			for (int i = 0; i < e.SelectedEntries.Length; i++)
			{
				AttachmentDocument document = e.SelectedEntries[i];
				// Illegal characters are removed from the name before it is used in the temp file
				// path.
				string fileName = IOUtil.RemoveIllegalFileNameChar(document.Name);
				string localPath = IOUtil.GetTempFilePath(fileName);
				try
				{
					string extension = e.SelectedEntries[i].Extension;
					// Versioned entries either become a small XML shortcut file with the extension
					// "lfe", or are exported as that version with "pdf" as the fallback extension.
					// Unversioned entries are exported through ExportEdoc, which returns the
					// extension to use.
					if (e.SelectedEntries[i].Version > 0)
					{
						if (e.Format == ExportDocFormat.Shortcut)
						{
							// Both the settings and the stream writer use UTF-16, so the
							// declaration the XmlWriter emits matches the bytes that are written.
							XmlWriterSettings settings = new XmlWriterSettings();
							settings.Encoding = Encoding.Unicode;
							using (FileStream stream = LongFile.Create(localPath))
							using (StreamWriter streamWriter = new StreamWriter(stream, Encoding.Unicode))
							using (XmlWriter writer = XmlWriter.Create(streamWriter, settings))
							{
								writer.WriteStartElement("obnevio");
								writer.WriteStartElement("repository");
								writer.WriteAttributeString("name", e.Connector.Name);
								writer.WriteStartElement("entry");
								writer.WriteAttributeString("id", XmlConvert.ToString(document.EntryId));
								writer.WriteAttributeString("version", XmlConvert.ToString(document.Version));
								writer.WriteEndElement();
								writer.WriteEndElement();
								writer.WriteEndElement();
							}
							extension = "lfe";
						}
						else
						{
							e.Connector.ExportDocumentVersion(document.EntryId, document.Version, auditReason, localPath);
							if (string.IsNullOrEmpty(extension))
							{
								extension = "pdf";
							}
						}
					}
					else
					{
						extension = e.Connector.ExportEdoc(document.EntryId, e.Format, auditReason, localPath);
					}

					// The extension is appended only when missing, then the name is shortened to
					// Limits.LocalNameLength. For example, "Report" with "pdf" becomes
					// "Report.pdf" and the temp file is renamed to match, while "Report.pdf" is
					// left as it is.
					string displayName = IOUtil.GetShortName(fileName.EndsWith("." + extension) ? fileName : fileName + "." + extension, Limits.LocalNameLength);
					if (fileName != displayName)
					{
						string renamedPath = Path.Combine(LongPath.GetDirectoryName(localPath), displayName);
						LongFile.Move(localPath, renamedPath);
						localPath = renamedPath;
					}
					// The short path form is what the attachment call receives.
					localPath = LongPath.ToShortPathName(localPath);

					// olByValue stores a copy of the file in the item, which is why the temp file
					// can be deleted in the finally block below.
					object attachmentType = OlAttachmentType.olByValue;
					object position = System.Reflection.Missing.Value;

					// Every cast is tested on its own rather than in an else-if chain, and the
					// item is attached to whichever types it matches.
					MailItem mailItem = item as MailItem;
					if (mailItem != null) mailItem.Attachments.Add(localPath, attachmentType, position, displayName);
					ReportItem reportItem = item as ReportItem;
					if (reportItem != null) reportItem.Attachments.Add(localPath, attachmentType, position, displayName);
					MeetingItem meetingItem = item as MeetingItem;
					if (meetingItem != null) meetingItem.Attachments.Add(localPath, attachmentType, position, displayName);
					AppointmentItem appointmentItem = item as AppointmentItem;
					if (appointmentItem != null) appointmentItem.Attachments.Add(localPath, attachmentType, position, displayName);
					TaskItem taskItem = item as TaskItem;
					if (taskItem != null) taskItem.Attachments.Add(localPath, attachmentType, position, displayName);
					ContactItem contactItem = item as ContactItem;
					if (contactItem != null) contactItem.Attachments.Add(localPath, attachmentType, position, displayName);
					DistListItem distListItem = item as DistListItem;
					if (distListItem != null) distListItem.Attachments.Add(localPath, attachmentType, position, displayName);
					TaskRequestAcceptItem acceptItem = item as TaskRequestAcceptItem;
					if (acceptItem != null) acceptItem.Attachments.Add(localPath, attachmentType, position, displayName);
					TaskRequestDeclineItem declineItem = item as TaskRequestDeclineItem;
					if (declineItem != null) declineItem.Attachments.Add(localPath, attachmentType, position, displayName);
					TaskRequestItem requestItem = item as TaskRequestItem;
					if (requestItem != null) requestItem.Attachments.Add(localPath, attachmentType, position, displayName);
					TaskRequestUpdateItem updateItem = item as TaskRequestUpdateItem;
					if (updateItem != null) updateItem.Attachments.Add(localPath, attachmentType, position, displayName);
					JournalItem journalItem = item as JournalItem;
					if (journalItem != null) journalItem.Attachments.Add(localPath, attachmentType, position, displayName);
					PostItem postItem = item as PostItem;
					if (postItem != null) postItem.Attachments.Add(localPath, attachmentType, position, displayName);
				}
				catch (System.Exception ex)
				{
					EventLogger.LogException(ex);
					MessageBoxUtil.ShowWarning(ex.Message, Resources.WARNING_CAPTAIN);
					success = false;
				}
				finally
				{
					// The temp file and its folder are removed whether the attach succeeded or
					// failed.
					IOUtil.DeleteFileWithFolder(localPath);
				}
			}

			e.Success = success;
		}

		/// <summary>
		/// Returns the current item of the active inspector only when OutlookUtil supports it. With
		/// no inspector, the null dereference is caught and logged at debug level, and null is
		/// returned.
		/// </summary>
		private object GetActiveInspectorItem()
		{
			try
			{
				Inspector inspector = application.ActiveInspector();
				object item = inspector.CurrentItem;
				if (OutlookUtil.IsSupportedItem(item))
				{
					return item;
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.TraceDebug(ex);
			}
			return null;
		}

		/// <summary>
		/// Returns null when there is no active explorer or reading its selection throws.
		/// </summary>
		private Selection GetActiveExplorerSelection()
		{
			Selection selection = null;
			try
			{
				Explorer explorer = application.ActiveExplorer();
				if (explorer != null)
				{
					selection = explorer.Selection;
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.TraceDebug(ex);
			}
			return selection;
		}

		/// <summary>
		/// Logs the error's exception, wrapped with the item name when there is one, then recurses
		/// into the sub-errors depth-first. An error whose Exception is null still has its
		/// sub-errors logged.
		/// </summary>
		private static void LogError(ImportError error)
		{
			if (error.Exception != null)
			{
				if (!string.IsNullOrEmpty(error.ItemName))
				{
					System.Exception wrapped = new System.Exception(string.Format(Resources.OutlookImporter_ErrorFormat, error.Exception.Message, error.ItemName), error.Exception);
					EventLogger.LogException(wrapped);
				}
				else
				{
					EventLogger.LogException(error.Exception);
				}
			}

			foreach (ImportError subError in error.SubErrors)
			{
				LogError(subError);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// The drag events are disposed and the map cleared on both the finalizer path and the
			// Dispose path.
			foreach (KeyValuePair<IntPtr, ManualResetEvent> pair in dragdrops)
			{
				if (pair.Value != null)
				{
					pair.Value.Dispose();
				}
			}
			dragdrops.Clear();

			if (_windowEventHook != null)
			{
				_windowEventHook.Dispose();
				_windowEventHook = null;
			}

			// taskProvider is disposed only on an explicit Dispose. During finalization it may
			// already have been collected.
			if (disposing && taskProvider != null)
			{
				taskProvider.Dispose();
				taskProvider = null;
			}

			// The Outlook application reference is released after the hook and the provider.
			if (application != null && Marshal.IsComObject(application))
			{
				// The application reference (a runtime reference only where Outlook is a COM object)
				// is released last, after the hook and provider that may still use it.
				Marshal.ReleaseComObject(application);
				application = null;
			}
		}

		/// <summary>
		/// Among these capability checks, only the opened-folder checks depend on state, namely
		/// whether the current profile is available; the rest return a constant.
		/// </summary>
		protected bool CanSaveToLF()
		{
			return true;
		}

		protected bool CanSaveToLFOpenFolder()
		{
			return OutlookOpenedFolderProfile.Current.IsAvailable() && CanSaveToLF();
		}

		protected bool CanSaveToDefaultFolder()
		{
			return true;
		}

		protected bool CanSaveToLFOpenFolderInspector()
		{
			return OutlookOpenedFolderProfile.Current.IsAvailable();
		}

		protected bool CanSaveToDefaultFolderInspector()
		{
			return true;
		}

		protected bool CanSaveAttachToLF()
		{
			return true;
		}

		protected bool CanSaveAttachToLFInspector()
		{
			return true;
		}

		protected bool SaveToLFOpenFolderVisible()
		{
			return true;
		}

		protected bool SaveToDefaultFolderVisible()
		{
			return true;
		}

		/// <summary>
		/// Uses the folder title, or the repository name when the title is empty, shortened to 30
		/// characters. Both paths reset the change status, so UpdateUIRequired returns false until
		/// the profile changes again.
		/// </summary>
		protected string SaveToOpenFolderLabel()
		{
			OutlookOpenedFolderProfile profile = GetCopyofProfile();
			if (profile != null && profile.IsAvailable())
			{
				string title = profile.FolderTitle;
				if (string.IsNullOrEmpty(title))
				{
					title = profile.Repository;
				}
				title = IOUtil.GetShortName(title, 30);
				OutlookOpenedFolderProfile.Current.ResetChangeStatus();
				return string.Format(Resources.Outlook_Save_To_Obnevio_OpenFolder_Format, title);
			}

			OutlookOpenedFolderProfile.Current.ResetChangeStatus();
			return Resources.Outlook_Save_To_Obnevio_OpenFolder;
		}

		protected string SaveToDefaultFolderLabel()
		{
			return Resources.Outlook_Save_To_Obnevio_PresetFolder;
		}

		protected void HandleAboutInformation()
		{
			((PluginTaskProviderBase)taskProvider).ShowAbout(string.Empty);
		}

		/// <summary>
		/// Does nothing unless the active inspector holds a supported item that can take
		/// attachments. Only then is the work handed to taskProvider.
		/// </summary>
		protected void HandleAttachLfDocument()
		{
			try
			{
				object item = GetActiveInspectorItem();
				if (item == null)
				{
					return;
				}
				if (!OutlookUtil.IsAttachmentSupportedItem(item))
				{
					return;
				}
				taskProvider.HandleAttachLfDocument();
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
		}

		/// <summary>
		/// Save mail items to LF.
		/// </summary>
		protected void SaveInspectorMailItemToLF()
		{
			try
			{
				object item = GetActiveInspectorItem();
				if (item != null)
				{
					// A fresh Guid cannot already be a key, so this indexer assignment behaves
					// like the TryAdd used elsewhere.
					Guid id = Guid.NewGuid();
					_allEmailItems[id] = item;
					List<Guid> selectedItems = new List<Guid>();
					selectedItems.Add(id);
					// The foreground window is read on the UI thread before the worker starts, so
					// the worker's dialogs are owned by the window the user acted in.
					CreateImportThread(new ParameterizedThreadStart(SaveMailItemsThreadProc),
						new OutlookItemsArgs
						{
							Items = selectedItems,
							Owner = SystemMethod.GetForegroundWindow()
						});
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
		}

		/// <summary>
		/// Save selected mail items to LF.
		/// </summary>
		protected void SaveSelectedMailItemsToLF()
		{
			try
			{
				Selection explorerSelection = GetActiveExplorerSelection();
				if (explorerSelection != null && explorerSelection.Count > 0)
				{
					int count = explorerSelection.Count;
					List<Guid> selectedItems = new List<Guid>();
					// Outlook collections are indexed from 1, so the loop runs from 1 through
					// Count inclusive.
					for (int i = 1; i <= count; i++)
					{
						// Unsupported items are skipped. If none remain, the message below is
						// shown and no thread is started.
						if (OutlookUtil.IsSupportedItem(explorerSelection[i]))
						{
							Guid id = Guid.NewGuid();
							_allEmailItems[id] = explorerSelection[i];
							selectedItems.Add(id);
						}
					}

					if (selectedItems.Count > 0)
					{
						CreateImportThread(new ParameterizedThreadStart(SaveMailItemsThreadProc),
							new OutlookItemsArgs
							{
								Items = selectedItems,
								Owner = SystemMethod.GetForegroundWindow()
							});
						return;
					}
				}
				MessageBoxUtil.ShowMessage(Resources.NoEmailSelected, Resources.RES13607);
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
		}

		/// <summary>
		/// Save mail items to LF opened folder of LF rich client.
		/// </summary>
		protected void SaveInspectorMailItemToLFOpenFolder()
		{
			EventLogger.TraceDebug("Prepare to save reading mail items to open folder.");
			try
			{
				// The profile is copied before the worker starts, so a refresh of Current during
				// the import does not change the target.
				OutlookOpenedFolderProfile profile = GetCopyofProfile();
				object item = GetActiveInspectorItem();
				if (item != null)
				{
					Guid id = Guid.NewGuid();
					_allEmailItems.TryAdd(id, item);
					List<Guid> selectedItems = new List<Guid>();
					selectedItems.Add(id);
					if (profile.IsAvailable())
					{
						CreateImportThread(new ParameterizedThreadStart(SaveMailItemsToLFThreadProc),
							new OutlookItemsArgs
							{
								Items = selectedItems,
								OpenedFolderProfile = profile,
								Owner = SystemMethod.GetForegroundWindow()
							});
					}
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
		}

		/// <summary>
		/// Save mail items to default LF folder.
		/// </summary>
		protected void SaveInspectorMailItemToDefaultFolder()
		{
			EventLogger.TraceDebug("Prepare to save reading mail items to default folder.");
			try
			{
				object item = GetActiveInspectorItem();
				if (item != null)
				{
					Guid id = Guid.NewGuid();
					_allEmailItems.TryAdd(id, item);
					List<Guid> selectedItems = new List<Guid>();
					selectedItems.Add(id);
					CreateImportThread(new ParameterizedThreadStart(SaveMailItemsThreadProc),
						new OutlookItemsArgs
						{
							Items = selectedItems,
							SaveToDefaultFolder = true,
							Owner = SystemMethod.GetForegroundWindow()
						});
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
		}

		/// <summary>
		/// Save selected mail items to designated opened folder of LF rich client.
		/// </summary>
		protected void SaveSelectedMailItemsToLFOpenFolder()
		{
			EventLogger.TraceDebug("Prepare to save selected mail items to open folder of LF client or WA.");
			try
			{
				OutlookOpenedFolderProfile profile = GetCopyofProfile();
				Selection explorerSelection = GetActiveExplorerSelection();
				if (explorerSelection != null && explorerSelection.Count > 0)
				{
					List<Guid> selectedItems = new List<Guid>();
					int count = explorerSelection.Count;
					for (int i = 1; i <= count; i++)
					{
						if (OutlookUtil.IsSupportedItem(explorerSelection[i]))
						{
							Guid id = Guid.NewGuid();
							_allEmailItems.TryAdd(id, explorerSelection[i]);
							selectedItems.Add(id);
						}
					}

					if (selectedItems.Count > 0)
					{
						if (profile.IsAvailable())
						{
							CreateImportThread(new ParameterizedThreadStart(SaveMailItemsToLFThreadProc),
								new OutlookItemsArgs
								{
									Items = selectedItems,
									OpenedFolderProfile = profile,
									Owner = SystemMethod.GetForegroundWindow()
								});
						}
						return;
					}
				}
				EventLogger.TraceDebug("No mail selected.");
				MessageBoxUtil.ShowMessage(Resources.NoEmailSelected, Resources.RES13607);
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
		}

		/// <summary>
		/// Save selected mail items to default LF folder.
		/// </summary>
		protected void SaveSelectedMailItemsToDefaultFolder()
		{
			EventLogger.TraceDebug("Prepare to save selected mail items to default folder.");
			try
			{
				Selection explorerSelection = GetActiveExplorerSelection();
				if (explorerSelection != null && explorerSelection.Count > 0)
				{
					List<Guid> selectedItems = new List<Guid>();
					int count = explorerSelection.Count;
					for (int i = 1; i <= count; i++)
					{
						if (OutlookUtil.IsSupportedItem(explorerSelection[i]))
						{
							Guid id = Guid.NewGuid();
							_allEmailItems.TryAdd(id, explorerSelection[i]);
							selectedItems.Add(id);
						}
					}

					if (selectedItems.Count > 0)
					{
						CreateImportThread(new ParameterizedThreadStart(SaveMailItemsThreadProc),
							new OutlookItemsArgs
							{
								Items = selectedItems,
								SaveToDefaultFolder = true,
								Owner = SystemMethod.GetForegroundWindow()
							});
						return;
					}
				}
				MessageBoxUtil.ShowMessage(Resources.NoEmailSelected, Resources.RES13607);
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
		}

		/// <summary>
		/// Save attachment of mail item to LF.
		/// </summary>
		protected void SaveInspectorAttachments(bool defaultFolder = false)
		{
			EventLogger.TraceDebug("Prepare to save reading attachments.");
			try
			{
				OutlookOpenedFolderProfile profile = GetCopyofProfile();
				object item = GetActiveInspectorItem();
				if (item == null)
				{
					return;
				}

				// Only a MailItem with no attachments is refused here. Other item types go on to
				// the worker, which reports when it finds no importable attachment.
				MailItem mailItem = item as MailItem;
				if (mailItem != null && mailItem.Attachments.Count == 0)
				{
					MessageBoxUtil.ShowMessage(Resources.NoAttachmentSelected, Resources.RES13607);
					return;
				}

				Guid id = Guid.NewGuid();
				_allEmailItems.TryAdd(id, item);
				List<Guid> selectedItems = new List<Guid>();
				selectedItems.Add(id);
				CreateImportThread(new ParameterizedThreadStart(SaveAttachmentThreadProc),
					new OutlookItemsArgs
					{
						Items = selectedItems,
						OpenedFolderProfile = profile,
						SaveToOpenFolder = SaveToLFOpenFolderVisible(),
						SaveToDefaultFolder = defaultFolder,
						Owner = SystemMethod.GetForegroundWindow()
					});
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
		}

		/// <summary>
		/// Save attachments of items selected in Outlook explorer to LF.
		/// </summary>
		protected void SaveSelectedAttachments(bool defaultFolder = false)
		{
			EventLogger.TraceDebug("Prepare to save selected attachments.");
			try
			{
				Selection explorerSelection = GetActiveExplorerSelection();
				if (explorerSelection != null && explorerSelection.Count > 0)
				{
					// When every selected item is a MailItem, only mails that have attachments are
					// cached. If any selected item is not a mail, every selected item is cached
					// unfiltered. For example, three mails where one has no attachments gives two
					// ids, while a mail plus an appointment gives both.
					bool filterOthers = true;
					List<MailItem> items = new List<MailItem>();
					int count = explorerSelection.Count;
					for (int i = 1; i <= count; i++)
					{
						MailItem mailItem = explorerSelection[i] as MailItem;
						if (mailItem != null)
						{
							items.Add(mailItem);
						}
						else
						{
							filterOthers = false;
						}
					}

					if (filterOthers)
					{
						if (items.Count > 0)
						{
							List<Guid> selectedItems = new List<Guid>();
							foreach (MailItem item in items)
							{
								Attachments attachments = item.Attachments;
								if (attachments != null && attachments.Count != 0)
								{
									Guid id = Guid.NewGuid();
									_allEmailItems.TryAdd(id, item);
									selectedItems.Add(id);
								}
							}

							if (selectedItems.Count == 0)
							{
								MessageBoxUtil.ShowMessage(Resources.NoAttachmentSelected, Resources.RES13607);
							}
							else
							{
								OutlookOpenedFolderProfile profile = GetCopyofProfile();
								CreateImportThread(new ParameterizedThreadStart(SaveAttachmentThreadProc),
									new OutlookItemsArgs
									{
										Items = selectedItems,
										OpenedFolderProfile = profile,
										SaveToOpenFolder = SaveToLFOpenFolderVisible(),
										SaveToDefaultFolder = defaultFolder,
										Owner = SystemMethod.GetForegroundWindow()
									});
							}
						}
						else
						{
							MessageBoxUtil.ShowMessage(Resources.NoAttachmentSelected, Resources.RES13607);
						}
					}
					else
					{
						List<Guid> selectedItems = new List<Guid>();
						for (int i = 1; i <= count; i++)
						{
							Guid id = Guid.NewGuid();
							_allEmailItems.TryAdd(id, explorerSelection[i]);
							selectedItems.Add(id);
						}

						OutlookOpenedFolderProfile profile = GetCopyofProfile();
						CreateImportThread(new ParameterizedThreadStart(SaveAttachmentThreadProc),
							new OutlookItemsArgs
							{
								Items = selectedItems,
								OpenedFolderProfile = profile,
								SaveToOpenFolder = SaveToLFOpenFolderVisible(),
								SaveToDefaultFolder = defaultFolder,
								Owner = SystemMethod.GetForegroundWindow()
							});
					}

					// Clears only the local list of wrappers. The cached entries stay until the
					// worker clears them.
					items.Clear();
				}
				else
				{
					MessageBoxUtil.ShowMessage(Resources.NoAttachmentSelected, Resources.RES13607);
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
				LFMessageBoxUtil.ShowException(Resources.ERROR_CAPTAIN, ex);
			}
		}

		/// <summary>
		/// Reports whether the shared opened-folder profile changed since SaveToOpenFolderLabel
		/// last reset its change status.
		/// </summary>
		public bool UpdateUIRequired()
		{
			return OutlookOpenedFolderProfile.Current.IsChanged;
		}

		/// <summary>
		/// Starts a profile refresh unless one is running. While one runs, calls one to three just
		/// return and the fourth resets every profile and the counter, so a refresh that never ends
		/// does not leave stale folder data in place.
		/// </summary>
		internal void UpdateCustomizedControl()
		{
			if (threadRunning)
			{
				timeOutTimes++;
				if (timeOutTimes >= 4)
				{
					OutlookOpenedFolderProfile.Current.ResetAllProfile();
					timeOutTimes = 0;
				}
				return;
			}

			timeOutTimes = 0;
			Thread thread = new Thread(new ThreadStart(UpdateLFProfileCallback));
			thread.Start();
		}

		/// <summary>
		/// Refreshes the opened folder profile from the web client, or from the rich client when
		/// the web client does not answer.
		/// </summary>
		private void UpdateLFProfileCallback()
		{
			// The refresh works on a copy and publishes it by assigning Current at the end, so
			// readers see either the old profile or the new one whole.
			threadRunning = true;
			OutlookOpenedFolderProfile profile = GetCopyofProfile();
			Dictionary<string, object> request = new Dictionary<string, object> { { "action", "getOpenFolder" } };
			// A response that contains "Url" is treated as the web client's answer. Without "Url",
			// the rich client's profile is read instead.
			Dictionary<string, object> response = App.Instance.SendNotification(request, 5000);
			object value = null;
			if (response.TryGetValue("Url", out value))
			{
				profile.WAUrl = value as string;
				if (response.TryGetValue("CurrentFolderName", out value))
				{
					profile.FolderTitle = value as string;
				}
				if (response.TryGetValue("CurrentFolderPath", out value))
				{
					profile.FolderPath = value as string;
				}
				if (response.TryGetValue("CurrentFolderID", out value))
				{
					profile.FolderId = Convert.ToInt32(value);
				}
				if (response.TryGetValue("RepoName", out value))
				{
					profile.Repository = value as string;
				}
				if (response.TryGetValue("Key", out value))
				{
					string key = value as string;
					if (!string.IsNullOrEmpty(key))
					{
						// Only the text before the first '|' is kept; for example "abc|def"
						// becomes "abc", and a key with no '|' is kept whole.
						int separator = key.IndexOf('|');
						if (separator >= 0)
						{
							profile.SharingKey = key.Substring(0, separator);
						}
						else
						{
							profile.SharingKey = key;
						}
					}
				}
				profile.ResetClientProfile();
			}
			else
			{
				// If reading the client profile fails, the error is traced and the finally block
				// fills in zeros and empty strings, so the published profile never holds values
				// from before the refresh.
				ClientProfile clientProfile = null;
				try
				{
					clientProfile = App.Instance.GetClientProfile();
				}
				catch (System.Exception ex)
				{
					EventLogger.TraceDebug(ex);
				}
				finally
				{
					profile.ClientProcessId = clientProfile == null ? 0 : clientProfile.ProcessId;
					profile.FolderId = clientProfile == null ? 0 : clientProfile.FolderId;
					profile.FolderTitle = clientProfile == null ? string.Empty : clientProfile.FolderTitle;
					profile.Repository = clientProfile == null ? string.Empty : clientProfile.RepositoryName;
					profile.ResetWAProfile();
				}
			}

			OutlookOpenedFolderProfile.Current = profile;
			threadRunning = false;
		}

		/// <summary>
		/// Callers get a clone, so the threads they start work on a fixed snapshot rather than the
		/// shared Current instance.
		/// </summary>
		protected OutlookOpenedFolderProfile GetCopyofProfile()
		{
			return (OutlookOpenedFolderProfile)OutlookOpenedFolderProfile.Current.Clone();
		}

		/// <summary>
		/// The temp file manager is disposed first, then managed and unmanaged state, and
		/// finalization is suppressed because cleanup has already run.
		/// </summary>
		public void Dispose()
		{
			TempFileManager.Instance.Dispose();
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void OnWindowEventOccured(uint accEvent, IntPtr windowHandle, int objectId, int childId, uint eventThreadId, uint eventTimeInMilliseconds)
		{
			// 8: mouse capture started, 9: mouse capture ended.
			if (accEvent == 8u)
			{
				StringBuilder className = new StringBuilder(128);
				SystemMethod.GetClassName(windowHandle, className, className.Capacity);
				if (string.Compare(className.ToString(), "CLIPBRDWNDCLASS", false) == 0)
				{
					// GetOrAdd reuses the event for a handle seen before, and Reset clears any
					// earlier signal, so a new drag is not released by the previous drag's capture
					// end.
					ManualResetEvent dropEvent = dragdrops.GetOrAdd(windowHandle, key => new ManualResetEvent(false));
					dropEvent.Reset();
					StartDragDropWindow(dropEvent);
				}
			}
			else
			{
				ManualResetEvent dropEvent;
				// A capture end on a handle that never started a drag finds no event and is
				// ignored.
				if (accEvent == 9u && dragdrops.TryGetValue(windowHandle, out dropEvent))
				{
					dropEvent.Set();
				}
			}
		}

		private void ClearSelectedItems(List<Guid> selectedItems)
		{
			InvokeOnUIThread(new ClearDragItemsDelegate(ClearSelectedItemsDelegate), new object[] { selectedItems });
		}

		private void ClearSelectedItemsDelegate(List<Guid> selectedItems)
		{
		}

		/// <summary>
		/// Collects the supported items selected in the active explorer, caches them and records
		/// their names, then starts a thread that coordinates the drop through notifications. A
		/// failed ActiveWindow call, a window other than an explorer, or an empty selection ends it
		/// quietly.
		/// </summary>
		private void StartDragDropWindow(ManualResetEvent dropEvent)
		{
			object activeWindow = null;
			try
			{
				activeWindow = application.ActiveWindow();
			}
			catch
			{
			}

			if (activeWindow == null)
			{
				return;
			}

			Explorer explorer = activeWindow as Explorer;
			if (explorer == null)
			{
				return;
			}

			int count = explorer.Selection.Count;
			if (count <= 0)
			{
				return;
			}

			List<Guid> selectedItems = new List<Guid>();
			List<string> names = new List<string>();
			for (int i = 1; i <= count; i++)
			{
				if (OutlookUtil.IsSupportedItem(explorer.Selection[i]))
				{
					Guid id = Guid.NewGuid();
					_allEmailItems.TryAdd(id, explorer.Selection[i]);
					selectedItems.Add(id);
					names.Add(OutlookUtil.GetObjectName(explorer.Selection[i]));
				}
			}

			// When no supported item was selected no thread is started, so the event for this
			// handle stays reset.
			if (selectedItems.Count == 0)
			{
				return;
			}

			DragDropParameters parameters = new DragDropParameters();
			parameters.DropEvent = dropEvent;
			parameters.SelectedItems = selectedItems;
			parameters.Names = names;
			new Thread(new ParameterizedThreadStart(DragDropWindowProc)).Start(parameters);
		}

		/// <summary>
		/// Sends "prepareDragItems" with a new drag id and the names, then waits up to 300000 ms
		/// for capture end. On a drop it sends "clearDragItems" and then "dropDragItems". If the
		/// answer holds "importtoken", it saves the items to temp .msg files and sends
		/// "putDragItems" with the token, files and names. On timeout it sends only the clear.
		/// </summary>
		private void DragDropWindowProc(object obj)
		{
			DragDropParameters parameters = obj as DragDropParameters;
			string dragId = Guid.NewGuid().ToString();
			Dictionary<string, object> prepareRequest = new Dictionary<string, object>();
			prepareRequest.Add("action", "prepareDragItems");
			prepareRequest.Add("id", dragId);
			prepareRequest.Add("names", parameters.Names.ToArray());
			App.Instance.SendNotification(prepareRequest, 5000);

			if (parameters.DropEvent.WaitOne(300000))
			{
				Dictionary<string, object> clearRequest = new Dictionary<string, object>();
				clearRequest.Add("action", "clearDragItems");
				clearRequest.Add("id", dragId);
				App.Instance.SendNotification(clearRequest, 5000);

				Dictionary<string, object> dropRequest = new Dictionary<string, object>();
				dropRequest.Add("action", "dropDragItems");
				dropRequest.Add("id", dragId);
				Dictionary<string, object> dropResponse = App.Instance.SendNotification(dropRequest, 180000);
				if (dropResponse.ContainsKey("importtoken"))
				{
					string tempFolder = IOUtil.GetTempFolder();
					List<string> files = new List<string>();
					foreach (Guid itemId in parameters.SelectedItems)
					{
						// Each save is marshalled to the UI thread, so the file list keeps the
						// order of the selection and lines up with Names.
						files.Add(SaveMailToLocal(tempFolder, itemId));
					}

					Dictionary<string, object> putRequest = new Dictionary<string, object>();
					putRequest.Add("action", "putDragItems");
					putRequest.Add("id", dragId);
					putRequest.Add("importtoken", dropResponse["importtoken"]);
					putRequest.Add("files", files.ToArray());
					putRequest.Add("names", parameters.Names.ToArray());
					App.Instance.SendNotification(putRequest, 5000);
				}
			}
			else
			{
				Dictionary<string, object> clearRequest = new Dictionary<string, object>();
				clearRequest.Add("action", "clearDragItems");
				clearRequest.Add("id", dragId);
				App.Instance.SendNotification(clearRequest, 5000);
			}

			// The cache is cleared after the protocol ends, whichever branch was taken.
			foreach (Guid itemId in parameters.SelectedItems)
			{
				ClearCacheItem(itemId);
			}
		}

		/// <summary>
		/// Carries one import request to its thread. Items holds cache Guids, not COM items, and
		/// Owner is the window the thread's dialogs attach to.
		/// </summary>
		public class OutlookItemsArgs
		{
			public List<Guid> Items { get; set; }

			public OutlookOpenedFolderProfile OpenedFolderProfile { get; set; }

			public bool SaveToOpenFolder { get; set; }

			public bool SaveToDefaultFolder { get; set; }

			public IntPtr Owner { get; set; }
		}

		/// <summary>
		/// Carries the handle's drop event, the cached ids and their display names from
		/// StartDragDropWindow to DragDropWindowProc.
		/// </summary>
		private class DragDropParameters
		{
			public List<Guid> SelectedItems { get; set; }

			public ManualResetEvent DropEvent { get; set; }

			public List<string> Names { get; set; }
		}

		/// <summary>
		/// Gathers cache ids for one archive profile and sub-folder.
		/// </summary>
		private class ArchiveEmailPackage
		{
			private List<Guid> _items = new List<Guid>();

			public ArchiveEmailPackage(ArchiveEmailProfile profile, string subFolder)
			{
				Profile = profile;
				SubFolder = subFolder;
			}

			public ArchiveEmailProfile Profile { get; private set; }

			public string SubFolder { get; set; }

			public void AddItem(Guid id)
			{
				_items.Add(id);
			}

			public List<Guid> GetItems()
			{
				return _items;
			}

			public bool IsFull()
			{
				// A Limit of zero or less means no limit. With a Limit of 50, the package is full
				// once it holds 50 ids.
				return Profile.Limit > 0 && _items.Count >= Profile.Limit;
			}

			public bool IsEmpty()
			{
				return _items.Count == 0;
			}
		}

		private delegate void ClearDragItemsDelegate(List<Guid> selectedItems);

		/// <summary>
		/// The shared signature lets the save, display and cache-removal delegates all go through
		/// InvokeOnUIThread. Display and removal simply ignore the arguments they do not need.
		/// </summary>
		private delegate object OutlookObjectDelegate(string outputFolder, Guid id);
	}
}
