/*
 * Keeps per-repository undo stacks of entry actions for one web session, reverses and replays
 * those actions against the repository through the LFSO91Lib database objects, and builds the
 * confirmation text shown before each step. ExecuteUndoCommand pops the newest record, keeps it in
 * the redo slot unless it is a copy in a repository without the recycle bin, and hands it to the
 * helper that reverses its command. ExecuteRedoCommand sends the slot through the opposite helper
 * and pushes the record back onto the stack on success. The helpers write their result text into
 * m_DescriptionLastAction and the ids of touched folders into m_folders; both are cleared at the
 * start of every undo or redo, so callers read them only after the command returns. The move and
 * rename helpers rewrite m_data1 in the stored record so that one record can be replayed in either
 * direction.
 */
using System.Collections.Generic;
using System.Web;
using System.Configuration;
using LFSO91Lib;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Holds per-repository undo stacks with index 0 as the most recent action, plus one slot for
	/// the last undone action that can be redone. The redo slot applies only to the repository it
	/// was undone in. The changed-folder list is shared across all repositories.
	/// </summary>
	public class UndoManager : System.IDisposable
	{
		/// <summary>
		/// Maps a repository name to its undo list, with the newest record at index 0: pushes
		/// insert at the front and pops remove from the front. A repository with no key and one
		/// with an empty list both report no events.
		/// </summary>
		private IDictionary<string, List<UndoContents>> _undoContents;
		/// <summary>
		/// The redo slot. ExecuteUndoCommand fills it with the very record it pops, and the undo
		/// helpers then edit that record in place (swapping m_data1 values, dropping shortcut
		/// items) so that a redo runs it the other way. Null means nothing can be redone.
		/// </summary>
		private UndoContents m_LastUndoPerformed;
		/// <summary>
		/// Repository the redo slot was filled for; ExecuteRedoCommand refuses to run when the
		/// caller names a different one.
		/// </summary>
		private string m_LastUndoRepository;
		/// <summary>
		/// Raw, unencoded result text of the latest undo or redo, holding the exception text on
		/// failure; GetDescriptionOfLastAction encodes it, while the static wrappers hand it out as
		/// it is.
		/// </summary>
		private string m_DescriptionLastAction = "";
		/// <summary>
		/// Ids of folders whose contents the latest undo or redo changed. The deletion and copy
		/// helpers skip ids already present, but the move and rename helpers add without checking,
		/// so duplicates can appear.
		/// </summary>
		private List<int> m_folders = new List<int>();

		public UndoManager()
		{
			_undoContents = new Dictionary<string, List<UndoContents>>();
		}
		/// <summary>
		/// Returns the manager held by the object that WebAccessSession.GetSessionObject() returns
		/// for the current request.
		/// </summary>
		public static UndoManager GetUndoManager(System.Web.SessionState.HttpSessionState Session)
		{
			WebAccessSession webSession = WebAccessSession.GetSessionObject();
			return webSession.UndoManager;
		}

		/// <summary>
		/// Inserts the record at the front, then trims to the limit read from the
		/// NumberOfUndoEventsRemembered app setting, which defaults to 10. Only the element at the
		/// limit index is removed, so each push drops at most one oldest record: with limit 10 and
		/// 10 records, the insert makes 11 and RemoveAt(10) drops the oldest, leaving 10.
		/// </summary>
		public bool PushUndoEvent(string repository, UndoContents uc)
		{
			if (false == _undoContents.ContainsKey(repository))
				_undoContents[repository] = new List<UndoContents>();
			_undoContents[repository].Insert(0, uc);
			// Some bounds can be put on to the size of the undo list
			string val = System.Configuration.ConfigurationManager.AppSettings["NumberOfUndoEventsRemembered"];
			if (val == null)
			{
				val = "10";
			}
			// The setting is parsed after the insert, so a value int.Parse rejects throws while
			// the new record is already on the list.
			if (_undoContents[repository].Count > int.Parse(val))
				_undoContents[repository].RemoveAt(int.Parse(val));

			return true;
		}

		/// <summary>
		/// Builds the record from the command and source object and inserts it at the front; unlike
		/// the other overload, it applies no length limit.
		/// </summary>
		public bool PushUndoEvent(string repository, string command, object srcObj)
		{
			if (false == _undoContents.ContainsKey(repository))
				_undoContents[repository] = new List<UndoContents>();
			_undoContents[repository].Insert(0, new UndoContents(command, srcObj));
			return true;
		}

		/// <summary>
		/// Drops the repository's list together with its key, whereas ClearEvents keeps the key and
		/// only empties the list. Either way HasEvents then returns false, and neither touches the
		/// redo slot.
		/// </summary>
		public void ClearUndoEvents(string repository)
		{
			if (_undoContents.ContainsKey(repository))
				_undoContents.Remove(repository);
		}
		/// <summary>
		/// Removes and returns the newest record, or returns null when the repository has no list
		/// or an empty one.
		/// </summary>
		public UndoContents PopUndoEvent(string repository)
		{
            if (HasEvents(repository))
            {
                UndoContents uc = _undoContents[repository][0];
                _undoContents[repository].RemoveAt(0);
				return uc;
			}
			else
				return null;
		}
		public bool HasEvents(string repository)
		{
            if (_undoContents.ContainsKey(repository))
            {
                if (_undoContents[repository].Count > 0)
                    return true;
            }
            return false;
		}
		/// <summary>
		/// True whenever the redo slot holds a record, whatever repository is passed;
		/// ExecuteRedoCommand also requires the repository to match the one recorded at undo time.
		/// </summary>
		public bool HasRedoEvent(string repository)
		{
			return !(m_LastUndoPerformed == null);
		}

		public void ClearEvents(string repository)
		{
            if (_undoContents.ContainsKey(repository))
            {
                _undoContents[repository].Clear();
            }
		}

		/// <summary>
		/// Encodes the stored text for use inside an HTML attribute; it is empty after ClearData
		/// until an undo or redo helper sets it.
		/// </summary>
		public string GetDescriptionOfLastAction()
		{
			return HttpUtility.HtmlAttributeEncode(m_DescriptionLastAction);
		}


         /// <summary>
        ///  Get the message for clicking the Ok button in the confirmation dialog
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="undo">
        /// true for undo, false for redo
        /// </param>
        /// <returns></returns>
        public string GetDisplayWarning(string repository, bool undo)
        {
            // Returns an empty string when no confirmation is needed. That happens when there is
            // nothing to undo or redo, when the record is not of type ENTRIES, when the command
            // has no case here (such as RENAME), or when the user setting for that dialog equals
            // "6". The text describes what the coming undo or redo will do, not what the recorded
            // action did.
            string message = "";

            WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
            LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);
            UserSettings.UserSettings userSettings = webSession.ConnectionManager.GetUserSettings(Database);

            if (undo)
            {
                if (HasEvents(repository))
                {
                    // Peeks at the newest record without popping it, so this is the same record
                    // ExecuteUndoCommand pops next.
                    UndoContents uc = _undoContents[repository][0];
                    if (uc.m_type == UndoItemType.ENTRIES)
                    {
                        // Undoing a copy or create deletes the entries, so those cases get the
                        // delete text, gated by the RecycleEntries setting.
                        switch (uc.m_command)
                        {
                            //This try to insert back the item ,which need to be deleted 
                            case UndoCommand.COPY:
                            case UndoCommand.CREATE:
                                if (!string.Equals(userSettings["[HIDDENDIALOGS]RecycleEntries"], "6"))
                                    message = GetDeleteMessage(repository, uc.m_items);
                                break;
                            // Undoing a move sends the entries to the folders in m_data1, so
                            // GetMoveCopyMessage shows their current parent as the source and that
                            // folder as the target.
                            case UndoCommand.MOVE:
                                if (!string.Equals(userSettings["[HIDDENDIALOGS]ConfirmMoveCopy"], "6"))
                                    message = GetMoveCopyMessage(repository, uc.m_items, UndoCommand.MOVE);
                                break;
                            // Undoing a delete restores the entries, described by
                            // UndoDeleteMessage; this prompt is gated by the ConfirmMoveCopy
                            // setting.
                            case UndoCommand.DELETE:
                                {
                                    if (!string.Equals(userSettings["[HIDDENDIALOGS]ConfirmMoveCopy"], "6"))
                                        message = UndoDeleteMessage(repository, uc.m_items);
                                    break;
                                }
                        }
                    }

                }
            }
            else
            {
                // Redo reads the redo slot instead of the stack, and the cases are mirrored.
                // Redoing a delete deletes again and gets the delete text; redoing a copy or
                // create restores the entries and gets the restore text. For a move, the undo has
                // already swapped m_data1, so the target shown is the folder the undo took the
                // entries out of.
                if ((null != m_LastUndoPerformed) && (m_LastUndoPerformed.m_type == UndoItemType.ENTRIES))
                {
                    switch (m_LastUndoPerformed.m_command)
                    {
                        case UndoCommand.DELETE:
                            if (!string.Equals(userSettings["[HIDDENDIALOGS]RecycleEntries"], "6"))
                                    message = GetDeleteMessage(repository, m_LastUndoPerformed.m_items);
                            break;
                        case UndoCommand.MOVE:
                            if (!string.Equals(userSettings["[HIDDENDIALOGS]ConfirmMoveCopy"], "6"))
                                    message = GetMoveCopyMessage(repository, m_LastUndoPerformed.m_items, m_LastUndoPerformed.m_command);
                            break;
                          case UndoCommand.COPY:
                        case UndoCommand.CREATE:
                            if (!string.Equals(userSettings["[HIDDENDIALOGS]ConfirmMoveCopy"], "6"))
                                message = UndoDeleteMessage(repository, m_LastUndoPerformed.m_items);
                            break;
                    }
                }
            }
            return message;
        }
        
        
        /// <summary>
        /// Forms the message for the delete
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        private string GetDeleteMessage(string repository, object[] items)
        {
            // Every item must be an UndoEntry, since the cast throws otherwise; each id is then
            // looked up in the repository to read its type and name.
            int[] iDArr = new int[items.Length];

            //Copy the IDs Array
            for (int i = 0; i < items.Length; i++)
            {
                iDArr[i] = ((UndoEntry)items[i]).m_id;
            }
            WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
            LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);
            string dissMessage;

            string moveToRecycleBin = Obnevio.WebAccess.Resources.StringTable.GetString("MOVE_TO_RECYCLE_BIN_FORMATTER");
            string deletePermanently = Obnevio.WebAccess.Resources.StringTable.GetString("PERMANTELY_DELETE_FORMATTER");

            // A single entry is named: a shortcut gets the permanent-delete text and any other
            // type gets the recycle-bin text.
            if (iDArr.Length == 1)
            {
                ILFEntry entry = (ILFEntry)Database.GetEntryByID(iDArr[0]);
                if (entry.EntryType == LFSO91Lib.Entry_Type.etShortcut)
                    dissMessage = HttpUtility.HtmlAttributeEncode(string.Format(deletePermanently, entry.DisplayName));
                else
                    dissMessage = HttpUtility.HtmlAttributeEncode(string.Format(moveToRecycleBin, entry.DisplayName));
            }
            else
            {
                //Find the values of the selected items
                int numFolders = 0, numDocumes = 0, numShortcut = 0;

                // Several entries are counted instead: documents, folders together with
                // etSqlQuerySearch entries, and shortcuts. Entries of any other type add to no
                // count. An empty items array also lands here and formats the recycle-bin text
                // with an empty string.
                for (int i = 0; i < iDArr.Length; i++)
                {
                    ILFEntry ent = (ILFEntry)Database.GetEntryByID(iDArr[i]);
                    if (ent.EntryType == Entry_Type.etDocument)
                        numDocumes++;
                    else if (ent.EntryType == Entry_Type.etFolder || ent.EntryType == Entry_Type.etSqlQuerySearch)
                        numFolders++;
                    else if (ent.EntryType == Entry_Type.etShortcut)
                        numShortcut++;
                }

                // Worked example: 2 folders, 3 documents and 1 shortcut give the folders text
                // followed by the and-documents text inside the recycle-bin text, then two line
                // breaks and the shortcut text. With shortcuts only, the shortcut count takes the
                // place of the folder and document text inside the recycle-bin text.
                string items_delete = "";
                if (numFolders > 0)
                {
                    items_delete = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("FOLDERS_FORMATTER"), numFolders);
                }

                if (numDocumes > 0)
                {
                    if (items_delete.Equals(""))
                    {
                        items_delete = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("DOCUMENTS_FORMATTER"), numDocumes);
                    }
                    else
                    {
                        items_delete += string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("AND_DOCUMENTS_FORMATTER"), numDocumes);
                    }
                }
                dissMessage = HttpUtility.HtmlAttributeEncode(string.Format(moveToRecycleBin, items_delete));
                // The break tags and the shortcut text are appended after HtmlAttributeEncode has
                // run, so the tags remain markup and the shortcut text is not encoded.
                if (numShortcut > 0)
                {
                    if (items_delete.Equals(""))
                    {
                        items_delete = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("SHORTCUTS_FORMATTER"), numShortcut);
                        dissMessage = HttpUtility.HtmlAttributeEncode(string.Format(moveToRecycleBin, items_delete));
                    }
                    else
                        dissMessage = dissMessage + "<br /><br />" + string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("DELETE_SHORTCUTS_PERMANTELY_FORMATTER"), numShortcut);
                }
            }

            return dissMessage;
        }

        /// <summary>
        /// Forms the message for the undo-delete
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="items"></param>
        /// <returns></returns> 
        private string UndoDeleteMessage(string repository, object[] items)
        {
            // Builds the restore text from the first item's m_data1, a path string that contains
            // the name, and its m_data2, the entry name. With several items, only their count is
            // named and the first item's path supplies the folder.
            if (items.Length <= 0)
            {
                return string.Empty;
            }

            WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();

            LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);

            bool moreItems = items.Length > 1;

            //Get the entry id
            string EntryStr = (items[0] as UndoEntry).m_data1;
            string DelEntryName = (items[0] as UndoEntry).m_data2;

            string idDispname = moreItems ? string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("X_ENTRIES_FORMATTER"), items.Length)
                                          : string.Format("'{0}'", HttpUtility.HtmlAttributeEncode(DelEntryName));
            //trim till the last till first character ie. with out delindex string.
            int LastIndex = EntryStr.LastIndexOf(DelEntryName);
            // Cuts the path just before the character that precedes the last occurrence of the
            // name. For "\Folder\Doc" with name "Doc", the index is 8 and "\Folder" is kept. For a
            // root entry "\Doc", the index is 1, which is not above 1, so the single character "\"
            // is kept. A name that is not found (index -1) also keeps just the first character.
            EntryStr = EntryStr.Substring(0, LastIndex > 1 ? LastIndex - 1 : 1);

            // No text, and therefore no confirmation, when the name or the trimmed path is empty.
            if (string.IsNullOrEmpty(DelEntryName) || string.IsNullOrEmpty(EntryStr))
            {
                return string.Empty;
            }
            return string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("RESTORE_ENTRY_CONFIRM_FORMATTER"), idDispname, HttpUtility.HtmlAttributeEncode(EntryStr));

        }
        
        /// <summary>
        /// Forms the message for Move and Copy
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="items"></param>
        /// <returns></returns>        
        private string GetMoveCopyMessage(string repository, object[] items, UndoCommand command)
        {
            if (items.Length <= 0)
            {
                return string.Empty;
            }
            WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
            LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);

            // The first entry stands for all of them: its current parent is the source, and the
            // folder whose id is in the first item's m_data1 is the target. With several entries
            // only their count is named.
            int[] iDArr = new int[items.Length];
            for (int i = 0; i < items.Length; i++)
                iDArr[i] = ((UndoEntry)items[i]).m_id;

            ILFEntry ent = (ILFEntry)Database.GetEntryByID(iDArr[0]);
            ILFEntry dest_folder = (ILFEntry)Database.GetEntryByID(System.Convert.ToInt32(((UndoEntry)items[0]).m_data1));

            bool moreItems = items.Length > 1;
            string idDispname = moreItems ? string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("X_ENTRIES_FORMATTER"), items.Length)
                                          : string.Format("'{0}'", HttpUtility.HtmlAttributeEncode(ent.Name));
            string SourceFolderdest = moreItems ? ((ILFFolder)ent.ParentFolder).Name : ((ILFFolder)ent.ParentFolder).Name;
            string Targetfolder = dest_folder.Name;

            // should be MOVE or COPY
            if (command == UndoCommand.MOVE)
            {
                // The move text takes the entry description, source and target, while the copy
                // text takes only the entry description and target; any other command yields no
                // text.
                return string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MOVE_ENTRY_CONFIRM_FORMATTER"), idDispname, HttpUtility.HtmlAttributeEncode(SourceFolderdest), HttpUtility.HtmlAttributeEncode(Targetfolder));
            }
            else if (command == UndoCommand.COPY)
            {
                return string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("COPY_ENTRY_CONFIRM_FORMATTER"), idDispname, HttpUtility.HtmlAttributeEncode(Targetfolder));
            }
            return string.Empty;

        }

        /// <summary>
        /// Check whether the confirm message needed.
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="undo">
        /// True if for undo, false if for redo</param>
        /// <returns></returns>

        public bool IsConfirmationNeeded(string repository, bool undo)
        {
            // Builds the full warning text, including its repository lookups, just to test whether
            // it is non-empty.
            return GetDisplayWarning(repository, undo).Length > 0;
        }

        public List<int> GetFoldersOfLastAction()
        {
            // Returns the list itself, not a copy. ClearData empties it at the start of the next
            // undo or redo, so callers that keep it should copy it, as the static wrappers do.
            return m_folders;
        }

        public bool UndoEntryDeletion(string repository, int[] entryIDArr, string[] entrypath)
        {
            // Restores each id from the recycle bin to the path at the same index, so entryIDArr
            // and entrypath must be the same length. It serves undo of a delete and redo of a copy
            // or create.
            string descriptionLastAction = "";
            try
            {
                WebAccess.Common.Util.WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
                LFSO91Lib.LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);
                LFSO91Lib.LFRecycleBin recycleBin = Database.GetRecycleBin(false);

                // Runs from the last index to the first. descriptionLastAction is set only after
                // an entry has been restored and read back, so on an exception it tells whether at
                // least one restore got through. With three ids, if index 2 restores and index 1
                // fails, the partial-failure text is chosen.
                for (int i = entryIDArr.Length - 1; i > -1; --i)
                {
                    recycleBin.RestoreByID(entryIDArr[i], entrypath[i]);
                    LFSO91Lib.ILFEntry restoredEnt = (LFSO91Lib.ILFEntry)Database.GetEntryByID(entryIDArr[i]);

                    descriptionLastAction = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("RESTORED_DELETED_ITEM"), entrypath[i]);


                    // Each restored entry's parent folder is recorded once, for the caller to
                    // refresh.
                    if (restoredEnt != null)
                    {
                        int parentFolderId = (restoredEnt.ParentFolder as LFSO91Lib.ILFEntry).ID;
                        if (!m_folders.Contains(parentFolderId))
                        {
                            m_folders.Add(parentFolderId);
                        }
                    }
                }
                // For more than one entry, the per-entry text is replaced by one summary text.
                if (entryIDArr.Length > 1)
                {
                    descriptionLastAction = Obnevio.WebAccess.Resources.StringTable.GetString("RESTORED_ALL_DELETED_ITEM");
                }
                m_DescriptionLastAction = descriptionLastAction;

                return true;
            }
            catch (System.Exception ex)
            {
                // The exception is formatted into the text, and the method returns false instead
                // of throwing; entries already restored stay restored.
                if (descriptionLastAction.Length > 0)
                {
                    descriptionLastAction = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("COULD_NOT_RESTORE_ALL_DELETED_ITEMS"), ex);
                }
                else
                {
                    descriptionLastAction = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("COULD_NOT_RESTORE_DELETED_ITEMS"), ex);
                }
                m_DescriptionLastAction = descriptionLastAction;
                return false;
            }
        }

        public bool RedoEntryDeletion(string repository, int[] entryIDArr)
        {
            // Deletes each entry by id; this serves redo of a delete and undo of a create. Any
            // exception yields one failure text, whether or not some entries were already deleted.
            string descriptionLastAction = "";
            try
            {
                WebAccess.Common.Util.WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
                LFSO91Lib.LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);
                string dirName = "";

                //store the EntryName for undoredction
                if (entryIDArr.Length == 1)
                {
                    // The name of a single entry is read before the loop deletes it, for the
                    // result text.
                    dirName = ((ILFEntry)Database.GetEntryByID(entryIDArr[0])).Name;
                }
                //go from last to first so that undo will insert in the correct order
                for (int i = entryIDArr.Length - 1; i > -1; --i)
                {
                    // The parent id is read from the entry before DeleteEntryByID removes it.
                    int parentFolderId = (((ILFEntry)Database.GetEntryByID(entryIDArr[i])).ParentFolder as ILFEntry).ID;
                    if (!m_folders.Contains(parentFolderId))
                    {
                        m_folders.Add(parentFolderId);
                    }
                    Database.DeleteEntryByID(entryIDArr[i]);
                }
                if (entryIDArr.Length == 1)
                {
                    descriptionLastAction = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("DELETED_ENTRY"), dirName);
                }
                else
                {
                    descriptionLastAction = Obnevio.WebAccess.Resources.StringTable.GetString("DELETED_ALL_UNDO");
                }
                m_DescriptionLastAction = descriptionLastAction;
                return true;
            }
            catch (System.Exception ex)
            {
                m_DescriptionLastAction = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("COULD_NOT_UNDO_RESTORE_ALL_DELETED_ITEMS"), ex);
                return false;
            }
        }

        public bool UndoEntryRename(string repository, int EntryID, string NewName)
        {
            // Renames the entry to NewName, which is the name stored in the record, then writes
            // the name it had just before into the record's m_data1. This swap lets one record
            // cycle: after a rename from A to B with "A" stored, undo renames B to A and stores
            // "B", and redo renames A to B and stores "A".
            string message = "";
            try
            {
                WebAccess.Common.Util.WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
                LFSO91Lib.LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);

                LFSO91Lib.ILFEntry ent = (LFSO91Lib.ILFEntry)Database.GetEntryByID(EntryID);
                string OldName = ent.Name;
                ent.Name = NewName;
                ent.Update();

                (m_LastUndoPerformed.m_items[0] as UndoEntry).m_data1 = OldName;
                // The swap just above writes into m_LastUndoPerformed, which ExecuteUndoCommand
                // set to the record it popped, so the redo slot now holds the name a redo
                // restores.
                message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("UNDO_RENAME_ENTRY"), OldName, NewName);
                // The parent folder id is added without a duplicate check.
                m_folders.Add(((LFSO91Lib.ILFFolder)ent.ParentFolder).ID);
                m_DescriptionLastAction = message;
                return true;

            }
            catch (System.Exception ex)
            {
                message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("UNDO_COULD_NOT_RENAME_ENTRY"), ex);
            }
            // Reached only from the catch block; the method reports failure through the stored
            // text instead of throwing.
            m_DescriptionLastAction = message;
            return false;


        }

        public bool RedoEntryRename(string repository, int EntryID, string NewName)
        {
            // Same steps as UndoEntryRename, run from ExecuteRedoCommand on the redo slot. It
            // renames to the name the undo stored and stores the name it replaces, so the record
            // pushed back onto the stack can undo this redo.
            string message = "";
            try
            {
                WebAccess.Common.Util.WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
                LFSO91Lib.LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);

                LFSO91Lib.ILFEntry ent = (LFSO91Lib.ILFEntry)Database.GetEntryByID(EntryID);
                string OldName = ent.Name;
                ent.Name = NewName;
                ent.Update();

                (m_LastUndoPerformed.m_items[0] as UndoEntry).m_data1 = OldName;
                message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("UNDO_RENAME_ENTRY"), OldName, NewName);
                m_folders.Add(((LFSO91Lib.ILFFolder)ent.ParentFolder).ID);
                m_DescriptionLastAction = message;
                return true;
            }
            catch (System.Exception ex)
            {
                message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("UNDO_COULD_NOT_RENAME_ENTRY"), ex);
            }
            m_DescriptionLastAction = message;
            return false;
        }

        public bool UndoEntryMove(string repository, int[] entryIDArr, string[] entrydata)
        {
            // Moves each entry into the folder whose id sits at the same index of entrydata,
            // parsed with int.Parse, so a non-numeric value throws and is reported as a failure.
            // Each record item's m_data1 is then overwritten with the id of the folder the entry
            // left, so a redo moves it back there.
            string message = "";
            try
            {
                WebAccess.Common.Util.WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
                LFSO91Lib.LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);

                LFSO91Lib.LFFolder dest_folder = null;
                //last to first so that undo does it in the correct order
                for (int i = entryIDArr.Length - 1; i > -1; --i)
                {
                    // Indexes run from last to first. Only the first entry processed (the last
                    // index) sets the source name and the single-entry text. With several entries,
                    // that text is replaced after the loop by one naming dest_folder, which by
                    // then is the target of index 0.
                    LFSO91Lib.ILFEntry ent = (LFSO91Lib.ILFEntry)Database.GetEntryByID(entryIDArr[i]);
                    dest_folder = (LFSO91Lib.LFFolder)Database.GetEntryByID(int.Parse(entrydata[i]));
                    string SourceFolder = "";
                    string SourceFolderId = "";
                    if (i == (entryIDArr.Length - 1))
                    {
                        SourceFolder = ((LFSO91Lib.ILFFolder)ent.ParentFolder).Name;
                    }
                    //Get the parent folder id; the entries are moved back to this location by using it.
                    SourceFolderId = ((LFSO91Lib.ILFFolder)ent.ParentFolder).ID.ToString();

                    ent.Move(dest_folder, false);

                    if (i == (entryIDArr.Length - 1))
                    {
                        message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MOVE_ENTRY"), ent.Name, SourceFolder, ((LFSO91Lib.ILFFolder)dest_folder).Name);
                    }
                    // Target ids are added once per entry, so moving several entries into one
                    // folder adds its id several times.
                    m_folders.Add(((LFSO91Lib.ILFFolder)dest_folder).ID);
                    //after successful undo store the last folder that we go in undo
                    (m_LastUndoPerformed.m_items[i] as UndoEntry).m_data1 = SourceFolderId;
                }
                if (entryIDArr.Length != 1)
                {
                    if (null != dest_folder)
                    {
                        message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MOVE_MULTIPLE_ENTRY"), ((LFSO91Lib.ILFFolder)dest_folder).Name);
                    }
                }

                m_DescriptionLastAction = message;
                return true;
            }
            catch (System.Exception ex)
            {

                // message is set only after the last-index entry has moved, so a non-empty message
                // means some entries moved before the exception. Those stay moved and their record
                // items already hold swapped ids, while items not reached keep their old ones.
                if (message.Length > 0)
                {
                    message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("COULD_NOT_MOVE_ALL_ENTRY"), ex);
                }
                else
                {
                    message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("COULD_NOT_MOVE_ANY_ENTRY"), ex);
                }
            }
            m_DescriptionLastAction = message;
            return false;

        }

        public bool RedoEntryMove(string repository, int[] entryIDArr, string[] entrydata)
        {
            // Same steps as UndoEntryMove, run on the redo slot. entrydata carries the ids the
            // undo wrote, so entries return to the folders the undo took them out of, and the ids
            // swapped in again let the re-pushed record undo this redo.
            string message = "";
            try
            {
                WebAccess.Common.Util.WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
                LFSO91Lib.LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);

                LFSO91Lib.LFFolder dest_folder = null;
                //last to first so that undo does it in the correct order
                for (int i = entryIDArr.Length - 1; i > -1; --i)
                {
                    LFSO91Lib.ILFEntry ent = (LFSO91Lib.ILFEntry)Database.GetEntryByID(entryIDArr[i]);
                    dest_folder = (LFSO91Lib.LFFolder)Database.GetEntryByID(int.Parse(entrydata[i]));
                    string SourceFolder = "";
                    string SourceFolderId = "";
                    if (i == (entryIDArr.Length - 1))
                    {
                        SourceFolder = ((LFSO91Lib.ILFFolder)ent.ParentFolder).Name;
                    }
                    //Get the parent folder id; the entries are moved back to this location by using it.
                    SourceFolderId = ((LFSO91Lib.ILFFolder)ent.ParentFolder).ID.ToString();

                    ent.Move(dest_folder, false);

                    if (i == (entryIDArr.Length - 1))
                    {
                        message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MOVE_ENTRY"), ent.Name, SourceFolder, ((LFSO91Lib.ILFFolder)dest_folder).Name);
                    }
                    m_folders.Add(((LFSO91Lib.ILFFolder)dest_folder).ID);
                    //after successful undo store the last folder that we go in undo
                    (m_LastUndoPerformed.m_items[i] as UndoEntry).m_data1 = SourceFolderId;
                }
                if (entryIDArr.Length != 1)
                {
                    if (null != dest_folder)
                    {
                        message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MOVE_MULTIPLE_ENTRY"), ((LFSO91Lib.ILFFolder)dest_folder).Name);
                    }
                }

                m_DescriptionLastAction = message;
                return true;
            }
            catch (System.Exception ex)
            {

                if (message.Length > 0)
                {
                    message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("COULD_NOT_MOVE_ALL_ENTRY"), ex);
                }
                else
                {
                    message = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("COULD_NOT_MOVE_ANY_ENTRY"), ex);
                }
            }
            m_DescriptionLastAction = message;
            return false;

        }


        public bool UndoEntryCopy(string repository, int[] entryIDArr, string[] entrydata)
        {
            // Deletes the entries created by the recorded copy, last index first, recording each
            // parent folder once. Only COPY records come here; undo of a CREATE goes to
            // RedoEntryDeletion.
            string descriptionLastAction = "";

            try
            {
                WebAccess.Common.Util.WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();
                LFSO91Lib.LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);
                //here we go last to first so that undo also does it in the correct order
                for (int i = entryIDArr.Length - 1; i > -1; --i)
                {
                    LFSO91Lib.ILFEntry copied_entry = (LFSO91Lib.ILFEntry)Database.GetEntryByID(entryIDArr[i]);
                    int PaentFolderId = ((LFSO91Lib.ILFFolder)copied_entry.ParentFolder).ID;
                    // A shortcut is removed from the redo record so that redo does not try to
                    // restore it. Removing index i works because the loop counts down: items [a,
                    // b, c] with c a shortcut become [a, b], and index 1 still names b. When the
                    // recycle bin is off, ExecuteUndoCommand has left the slot null and this step
                    // is skipped.
                    if (copied_entry.IsShortcut && null != m_LastUndoPerformed)
                    {
                        var arrlist = new List<object>(m_LastUndoPerformed.m_items);
                        arrlist.RemoveAt(i);
                        m_LastUndoPerformed.m_items = arrlist.ToArray();
                        if (0 == m_LastUndoPerformed.m_items.Length)
                        {
                            // Once this is null, later shortcuts have no record to be dropped
                            // from.
                            m_LastUndoPerformed = null;
                        }
                    }
                    copied_entry.Delete();
                    if (!m_folders.Contains(PaentFolderId))
                    {
                        m_folders.Add(PaentFolderId);
                    }
                }
                // entrydata[0], the first item's m_data1, is the name shown for a single entry.
                if (entryIDArr.Length == 1)
                {
                    descriptionLastAction = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("DELETED_ENTRY"), entrydata[0]);
                }
                else
                {
                    descriptionLastAction = Obnevio.WebAccess.Resources.StringTable.GetString("REMOVED_MULTIPLE_ENTRIES");
                }
                m_DescriptionLastAction = descriptionLastAction;
                return true;
            }
            catch (System.Exception ex)
            {
                if (descriptionLastAction.Length > 0)
                {
                    descriptionLastAction = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("FAILED_TO_UNDO_SOME_COPY"), ex);
                }
                else
                {
                    descriptionLastAction = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("FAILED_TO_UNDO_ALL_COPY"), ex);
                }
            }
            m_DescriptionLastAction = descriptionLastAction;
            return false;
        }

        /// <summary>
        /// Resets the per-action outputs. Both Execute methods call it first, so the message and
        /// folders belong to the latest call.
        /// </summary>
        private void ClearData()
        {
            m_folders.Clear();
            m_DescriptionLastAction = "";
        }


        /// <summary>
        /// Main method that does Redo
        /// </summary>
        /// <param name="repository"></param>
        /// <returns></returns>
        public bool ExecuteRedoCommand(string repository)
        {
            // Replays the redo slot through the helper opposite to the one undo used. DELETE
            // deletes again, MOVE and RENAME apply the swapped data, and COPY and CREATE restore
            // from the recycle bin using each item's m_data1 as the path.
            bool sucessAction = false;

            ClearData();
            // Throws when the slot is empty or belongs to another repository, storing the same
            // text as the exception message; the slot is left as it was.
            if (null == m_LastUndoPerformed || repository != m_LastUndoRepository)
            {
                // no event to redo
                m_DescriptionLastAction = Obnevio.WebAccess.Resources.StringTable.GetString("NO_ITEMS_TO_REDO");
                throw new System.Exception(m_DescriptionLastAction);
            }
            switch (m_LastUndoPerformed.m_type)
            {
                case UndoItemType.ENTRIES:
                    int[] entryID = new int[m_LastUndoPerformed.m_items.Length];
                    string[] data1 = new string[m_LastUndoPerformed.m_items.Length];

                    for (int i = 0; i < m_LastUndoPerformed.m_items.Length; i++)
                    {
                        entryID[i] = (m_LastUndoPerformed.m_items[i] as UndoEntry).m_id;
                        data1[i] = (m_LastUndoPerformed.m_items[i] as UndoEntry).m_data1;
                    }

                    if (m_LastUndoPerformed.m_command == UndoCommand.DELETE)
                    {
                        sucessAction = RedoEntryDeletion(repository, entryID);
                    }
                    else if (m_LastUndoPerformed.m_command == UndoCommand.MOVE)
                    {
                        sucessAction = RedoEntryMove(repository, entryID, data1);
                    }
                    else if (m_LastUndoPerformed.m_command == UndoCommand.COPY)
                    {
                        sucessAction = UndoEntryDeletion(repository, entryID, data1);
                    }
                    else if (m_LastUndoPerformed.m_command == UndoCommand.RENAME)
                    {
                        // A rename record with other than one item changes nothing and reports
                        // false.
                        if (entryID.Length == 1)
                        {
                            //in redo there is on cycling of command,old/new are set as such
                            sucessAction = RedoEntryRename(repository, (m_LastUndoPerformed.m_items[0] as UndoEntry).m_id,
                                                                 (m_LastUndoPerformed.m_items[0] as UndoEntry).m_data1);
                        }
                    }
                    else if (m_LastUndoPerformed.m_command == UndoCommand.CREATE)
                    {
                        sucessAction = UndoEntryDeletion(repository, entryID, data1);
                    }
                    break;
                // PAGES records and any other type do nothing here and return false, leaving the
                // slot filled.
                case UndoItemType.PAGES:
                    break;
                default:
                    break;
            }

            //after a successful undo push the command again to undocoontents so that we can undo again.
            if (sucessAction)
            {
                // On success, the record as edited by the helper goes back to the front of the
                // undo stack, subject to the configured limit. The slot is then emptied, so the
                // same action cannot be redone twice. On failure, the record stays in the slot.
                PushUndoEvent(repository, m_LastUndoPerformed);
                m_LastUndoPerformed = null;
            }
            return sucessAction;
        }

        /// <summary>
        /// Main method tha does Undo
        /// </summary>
        /// <param name="repository"></param>
        /// <returns></returns>
        public bool ExecuteUndoCommand(string repository)
        {
            //Clear the data for every new action.
            ClearData();
            // The database is fetched only to read whether its recycle bin is enabled.
            WebAccessSession webSession = WebAccess.Common.Util.WebAccessSession.GetSessionObject();    
            LFDatabase Database = webSession.ConnectionManager.GetRepositoryByName(repository);

            // With nothing to undo, the text is stored and an exception is thrown; the stack and
            // the slot stay unchanged.
            if (!HasEvents(repository))
            {
                // no event to undo
                m_DescriptionLastAction = Obnevio.WebAccess.Resources.StringTable.GetString("NO_ITEMS_TO_UNDO");
                throw new System.Exception(m_DescriptionLastAction);
            }

            UndoContents contents = PopUndoEvent(repository);
            // Either branch overwrites any earlier redo slot, so only the latest undo can be
            // redone.
            if ((contents.m_command != UndoCommand.COPY) || (((ILFDatabaseOptions)Database.DatabaseOptions).UseRecycleBin))
            {
                // store the contents if it is easy to reverse the operation.
                // it's easy to reverse not only move, rename and delete
                // but also copy when the recycle bin is turned on
                m_LastUndoPerformed = contents;
                m_LastUndoRepository = repository;
            }
            else
            {
                m_LastUndoPerformed = null;
            }

            switch (contents.m_type)
            {
                //Basically in undo we need to find if its an Enrty/Page and proceed with this.
                case UndoItemType.ENTRIES:
                    // The record is already off the stack here, so a helper that returns false
                    // does not put it back; after a successful undo it can still be redone from
                    // the slot.
                    int[] eIDArr = new int[contents.m_items.Length];
                    string[] data1Arr = new string[contents.m_items.Length];

                    for (int i = 0; i < contents.m_items.Length; i++)
                    {
                        eIDArr[i] = (contents.m_items[i] as UndoEntry).m_id;
                        data1Arr[i] = (contents.m_items[i] as UndoEntry).m_data1;
                    }
                    //if it is delete, rename, move, create or copy then proceed with a different method to undo
                    if (contents.m_command == UndoCommand.DELETE)
                    {
                        return UndoEntryDeletion(repository, eIDArr, data1Arr);
                    }
                    else if (contents.m_command == UndoCommand.COPY)
                    {
                        return UndoEntryCopy(repository, eIDArr, data1Arr);
                    }
                    else if (contents.m_command == UndoCommand.MOVE)
                    {
                        return UndoEntryMove(repository, eIDArr, data1Arr);
                    }
                    else if (contents.m_command == UndoCommand.RENAME)
                    {
                        // A rename record with other than one item falls through and returns
                        // false.
                        if (eIDArr.Length == 1)
                        {
                            return UndoEntryRename(repository, (contents.m_items[0] as UndoEntry).m_id, (contents.m_items[0] as UndoEntry).m_data1);
                        }
                    }
                    else if (contents.m_command == UndoCommand.CREATE)
                    {
                        // Undoing a create deletes the created entries by id.
                        return RedoEntryDeletion(repository, eIDArr);
                    }
                    break;
                // PAGES records are popped and may be stored in the slot, but nothing is reversed
                // and the method returns false.
                case UndoItemType.PAGES:
                    break;
                default:
                    break;
            }
            return false;
        }
        public void Dispose()
        {

        }

        /// <summary>The undo list of the web app session that holds the repository connection.</summary>
        private static UndoManager Of(WARepository repo)
        {
            // Finds the session by the connection's ASP session id rather than by the current
            // request, and throws InvalidOperationException once that session is gone.
            WebAccessSession webSession = WebAccessSession.GetSessionObject(repo.ASPSessionID);
            if (webSession == null)
            {
                throw new System.InvalidOperationException("The web app session of the repository connection has ended.");
            }
            return webSession.UndoManager;
        }

        public static bool PushUndoEvent(WARepository repo, UndoContents uc)
        {
            // The repository's Name is the key into the per-repository stacks.
            return Of(repo).PushUndoEvent(repo.Name, uc);
        }

        public static bool HasEvents(WARepository repo)
        {
            return Of(repo).HasEvents(repo.Name);
        }

        /// <summary>Undoes the last action; message tells what was done, folders gets the folders it changed.</summary>
        public static bool ExecuteUndoCommand(WARepository repo, ref string message, List<int> folders)
        {
            // An exception from the instance method propagates before message is assigned, leaving
            // the caller's string untouched. message receives the unencoded text, and folders gets
            // the changed folder ids appended to whatever it already holds.
            UndoManager manager = Of(repo);
            bool done = manager.ExecuteUndoCommand(repo.Name);
            message = manager.m_DescriptionLastAction;
            folders.AddRange(manager.GetFoldersOfLastAction());
            return done;
        }

        /// <summary>Redoes the action undone last; message tells what was done, folders gets the folders it changed.</summary>
        public static bool ExecuteRedoCommand(WARepository repo, ref string message, List<int> folders)
        {
            // Works like the undo wrapper, including letting the exception through when the redo
            // slot is empty or belongs to another repository.
            UndoManager manager = Of(repo);
            bool done = manager.ExecuteRedoCommand(repo.Name);
            message = manager.m_DescriptionLastAction;
            folders.AddRange(manager.GetFoldersOfLastAction());
            return done;
        }


	}
}
