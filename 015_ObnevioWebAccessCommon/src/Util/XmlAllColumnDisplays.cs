/*
 * Keeps a user's saved column layouts for individual folders, for all folders, for the recycle bin
 * and for search, and converts them to and from one serialized string. On the way out,
 * ToUserAttributeString collects each distinct column list once in BuildLayoutObjects, numbers
 * those lists from 1, and has every section refer to its list by that number rather than repeating
 * the columns. On the way in, FromUserAttributeString indexes the stored lists by id and rebuilds
 * each section from the list its id names. A null section means nothing is stored for it, and that
 * section is skipped in both directions.
 */
using Interop = LFSO91Lib;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Obnevio.WebAccess.Common.Util.ColumnDisplaySerialization;

namespace Obnevio.WebAccess.Common.Util
{
    public class XmlAllColumnDisplays
    {
        /// <summary>
        /// Starts with an empty folder list and no layout for the other three sections, which is
        /// also what FromUserAttributeString returns when nothing can be read.
        /// </summary>
        public XmlAllColumnDisplays()
        {
            this.Folders = new List<XmlUniqueFolderLayout>();
            this.AllFolders = null;
            this.RecycleBin = null;
            this.Search = null;
        }

        public XmlAllColumnDisplays(List<XmlUniqueFolderLayout> folders, XmlAllFoldersLayout allfolders, XmlRecycleBinLayout recycleBin, XmlSearchLayout search)
        {
            this.Folders = folders;
            this.AllFolders = allfolders;
            this.RecycleBin = recycleBin;
            this.Search = search;
        }

        public XmlUniqueFolderLayout GetFolderByLFFolder(Interop.LFFolder fol)
        {
            return this.GetFolderById(fol.ID);
        }

        /// <summary>
        /// List.Find gives the first entry whose FolderID matches, or null when no folder has a
        /// stored layout.
        /// </summary>
        public XmlUniqueFolderLayout GetFolderById(int id)
        {
            return Folders.Find(x => x.FolderID == id);
        }

        /// <summary>
        /// A FolderID of -1 is treated as the recycle bin: its columns replace RecycleBin and
        /// nothing is added to Folders. Any other id first drops every existing entry with that id,
        /// so the list keeps at most one layout per folder after this call. The result is always
        /// true.
        /// </summary>
        public bool SetFolder(XmlUniqueFolderLayout value)
        {
            if (value.FolderID == -1)
            {
                RecycleBin = new XmlRecycleBinLayout(value.Columns);
                return true;
            }
            RemoveFolderById(value.FolderID);
            Folders.Add(value);
            return true;
        }

        /// <summary>
        /// RemoveAll reports how many entries matched, so the result is false only when no layout
        /// was stored for the id.
        /// </summary>
        public bool RemoveFolderById(int id)
        {
            int numremoved = Folders.RemoveAll(x => x.FolderID == id);
            return numremoved > 0;
        }

        public List<XmlUniqueFolderLayout> Folders
        {
            get;
            set;
        }

        public XmlAllFoldersLayout AllFolders
        {
            get;
            set;
        }

        public XmlRecycleBinLayout RecycleBin
        {
            get;
            set;
        }

        public XmlSearchLayout Search
        {
            get;
            set;
        }

        /// <summary>
        /// The layout list has to be built before any section state, because each state stores the
        /// 1-based position of its column list in that same list.
        /// </summary>
        public string ToUserAttributeString()
        {
            InternalColumnDisplayXML xmlOb = new InternalColumnDisplayXML();
            List<List<InternalColumnState>> internalLayouts = BuildLayoutObjects(Folders, AllFolders, RecycleBin, this.Search);
            xmlOb.folders = GetInternalFolderStates(internalLayouts, Folders);
            xmlOb.layouts = GetInternalLayoutStateArray(internalLayouts);
            xmlOb.allFoldersState = GetAllInternalFolderStates(internalLayouts, AllFolders);
            xmlOb.rbState = GetInternalRecycleBinState(internalLayouts, RecycleBin);
            xmlOb.searchState = GetInternalSearchBinState(internalLayouts, this.Search);
            return xmlOb.Serialize();
        }

        /// <summary>
        /// If parsing or any later step throws, the exception is swallowed. Sections assigned
        /// before the failure keep their values, and the rest keep the constructor defaults: an
        /// empty folder list and null for the others.
        /// </summary>
        public static XmlAllColumnDisplays FromUserAttributeString(String xml)
        {
            XmlAllColumnDisplays obj = new XmlAllColumnDisplays();
            try
            {
                InternalColumnDisplayXML received = InternalColumnDisplayXML.DeserializeFromString(xml);
                Dictionary<int, InternalColumnLayoutState> layoutTable = new Dictionary<int,InternalColumnLayoutState>();
                // A later layout with an already seen id overwrites the earlier one in the table.
                foreach (InternalColumnLayoutState layout in received.layouts)
                {
                    layoutTable[layout.id] = layout;
                }
                obj.Folders = GetXmlFolderColumnDisplayStates(layoutTable, received.folders);
                obj.AllFolders = GetXmlAllFolderColumnDisplayState(layoutTable, received.allFoldersState);
                obj.RecycleBin = GetXmlRecycleBinColumnDisplayState(layoutTable, received.rbState);
                obj.Search = GetXmlSearchColumnDisplayState(layoutTable, received.searchState);
            }
            catch (Exception)
            {
                //default to whatever there was before
            }
            return obj;
        }

        /// <summary>
        /// A layoutid with no matching layout makes the dictionary lookup throw, which ends up in
        /// the catch of FromUserAttributeString. Folders are rebuilt in stored order, and each gets
        /// its own copy of the column infos.
        /// </summary>
        private static List<XmlUniqueFolderLayout> GetXmlFolderColumnDisplayStates(Dictionary<int, InternalColumnLayoutState> layoutTable, InternalFolderState[] folderStates)
        {
            List<XmlUniqueFolderLayout> result = new List<XmlUniqueFolderLayout>();
            if (folderStates == null)
            {
                return result;
            }
            for (int i = 0; i < folderStates.Length; i++)
            {
                InternalColumnLayoutState source = layoutTable[folderStates[i].layoutid];
                result.Add(new XmlUniqueFolderLayout(folderStates[i].id, source.ColumnDisplay.Select(x => new XmlSingleColumnInfo(x)).ToList()));
            }
            return result;
        }

        private static XmlAllFoldersLayout GetXmlAllFolderColumnDisplayState(Dictionary<int, InternalColumnLayoutState> layoutTable, InternalAllFolderState allFolderState)
        {
            if (allFolderState == null)
            {
                return null;
            }
            InternalColumnLayoutState chosenLayoutState = layoutTable[allFolderState.layoutid];
            return new XmlAllFoldersLayout(chosenLayoutState.ColumnDisplay.Select(x => new XmlSingleColumnInfo(x)).ToList());
        }

        private static XmlRecycleBinLayout GetXmlRecycleBinColumnDisplayState(Dictionary<int, InternalColumnLayoutState> layoutTable, InternalRecycleBinState rbState)
        {
            if (rbState == null)
            {
                return null;
            }
            InternalColumnLayoutState chosenLayoutState = layoutTable[rbState.layoutid];
            return new XmlRecycleBinLayout(chosenLayoutState.ColumnDisplay.Select(x => new XmlSingleColumnInfo(x)).ToList());
        }

        private static XmlSearchLayout GetXmlSearchColumnDisplayState(Dictionary<int, InternalColumnLayoutState> layoutTable, InternalSearchState searchState)
        {
            if (searchState == null)
            {
                return null;
            }
            InternalColumnLayoutState chosenLayoutState = layoutTable[searchState.layoutid];
            return new XmlSearchLayout(chosenLayoutState.ColumnDisplay.Select(x => new XmlSingleColumnInfo(x)).ToList());
        }

        /// <summary>
        /// Column lists are compared element by element with SequenceEqual, and only unseen ones
        /// are added. The order is folders in list order, then all folders, recycle bin and search.
        /// For example, two folders with identical columns share position 0, and a recycle bin with
        /// different columns takes position 1.
        /// </summary>
        private static List<List<InternalColumnState>> BuildLayoutObjects(List<XmlUniqueFolderLayout> folders, XmlAllFoldersLayout allfolders, XmlRecycleBinLayout recycleBin, XmlSearchLayout search)
        {
            List<List<InternalColumnState>> layouts = new List<List<InternalColumnState>>();
            if (folders != null)
            {
                foreach (XmlUniqueFolderLayout folder in folders)
                {
                    List<InternalColumnState> curLayout = folder.Columns.Select(x => new InternalColumnState(x)).ToList();
                    if (!layouts.Exists(x => x.SequenceEqual(curLayout)))
                    {
                        layouts.Add(curLayout);
                    }
                }
            }
            if (allfolders != null)
            {
                List<InternalColumnState> allfoldersLayout = allfolders.Columns.Select(x => new InternalColumnState(x)).ToList();
                if (!layouts.Exists(x => x.SequenceEqual(allfoldersLayout)))
                {
                    layouts.Add(allfoldersLayout);
                }
            }
            if (recycleBin != null)
            {
                List<InternalColumnState> rbLayout = recycleBin.Columns.Select(x => new InternalColumnState(x)).ToList();
                if (!layouts.Exists(x => x.SequenceEqual(rbLayout)))
                {
                    layouts.Add(rbLayout);
                }
            }
            if (search != null)
            {
                List<InternalColumnState> searchLayout = search.Columns.Select(x => new InternalColumnState(x)).ToList();
                if (!layouts.Exists(x => x.SequenceEqual(searchLayout)))
                {
                    layouts.Add(searchLayout);
                }
            }
            return layouts;
        }

        /// <summary>
        /// Produces one state per folder entry, including repeated FolderIDs, pairing each folder
        /// id with the id of its deduplicated column list. A null folder list stays null rather
        /// than becoming an empty array.
        /// </summary>
        private static InternalFolderState[] GetInternalFolderStates(List<List<InternalColumnState>> values, List<XmlUniqueFolderLayout> folders)
        {
            if (folders == null)
            {
                return null;
            }
            List<InternalFolderState> folderStateList = new List<InternalFolderState>();
            for (int n = 0; n < folders.Count; ++n)
            {
                // The columns are converted again the same way BuildLayoutObjects converts them,
                // so that GetID can find the equal list.
                List<InternalColumnState> columns = folders[n].Columns.Select(x => new InternalColumnState(x)).ToList();
                folderStateList.Add(new InternalFolderState(folders[n].FolderID, GetID(values, columns)));
            }
            return folderStateList.ToArray();
        }

        private static InternalAllFolderState GetAllInternalFolderStates(List<List<InternalColumnState>> values, XmlAllFoldersLayout allFolderValue)
        {
            if (allFolderValue == null)
            {
                return null;
            }
            List<InternalColumnState> columns = allFolderValue.Columns.Select(x => new InternalColumnState(x)).ToList();
            InternalAllFolderState afstate = new InternalAllFolderState(GetID(values, columns));
            return afstate;
        }

        private static InternalRecycleBinState GetInternalRecycleBinState(List<List<InternalColumnState>> values, XmlRecycleBinLayout rbValue)
        {
            if (rbValue == null)
            {
                return null;
            }
            List<InternalColumnState> columns = rbValue.Columns.Select(x => new InternalColumnState(x)).ToList();
            InternalRecycleBinState rbstate = new InternalRecycleBinState(GetID(values, columns));
            return rbstate;
        }

        /// <summary>
        /// Despite the parameter name, this takes the search layout and produces the search state.
        /// </summary>
        private static InternalSearchState GetInternalSearchBinState(List<List<InternalColumnState>> values, XmlSearchLayout rbValue)
        {
            if (rbValue == null)
            {
                return null;
            }
            List<InternalColumnState> columns = rbValue.Columns.Select(x => new InternalColumnState(x)).ToList();
            InternalSearchState sstate = new InternalSearchState(GetID(values, columns));
            return sstate;
        }

        /// <summary>
        /// Ids are position plus one, so they start at 1 and match the numbers GetID returns for
        /// the same list.
        /// </summary>
        private static InternalColumnLayoutState[] GetInternalLayoutStateArray(List<List<InternalColumnState>> values)
        {
            List<InternalColumnLayoutState> returnResult = new List<InternalColumnLayoutState>();
            for (int n = 0; n < values.Count; ++n)
            {
                InternalColumnLayoutState cdState = new InternalColumnLayoutState();
                cdState.id = n + 1;
                cdState.ColumnDisplay = values[n].ToArray();
                returnResult.Add(cdState);
            }
            return returnResult.ToArray();
        }

        /// <summary>
        /// Returns the 1-based position of the first list equal element by element to the value, or
        /// -1 when none matches. With lists built by BuildLayoutObjects from the same sections,
        /// every section's columns are present.
        /// </summary>
        private static int GetID(List<List<InternalColumnState>> values, List<InternalColumnState> value)
        {
            for (int n = 0; n < values.Count; ++n)
            {
                if (values[n] != null && values[n].SequenceEqual(value))
                {
                    return n + 1;
                }
            }
            return -1;
        }
    }
}
