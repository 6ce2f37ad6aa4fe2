using System;
using LFSO91Lib;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Works out which classification levels a user may pick for an entry or a new child and fills
    /// a drop-down with them.
    /// </summary>
    public partial class ClassificationLevels
    {
        private LFSO91Lib.ILFEntry m_entry;
        private LFSO91Lib.ILFDatabase m_lfdb;
        private int m_level;
        private int m_pLevel;
        private int m_minLevel;
        /// <summary>
        /// Equal to int.MaxValue, meaning no upper limit until a parent level sets one.
        /// </summary>
        private int m_maxLevel = 2147483647;
        private ILFCollection m_allLevels;
        private bool m_isFolder;
        private bool m_hasChildDoc;
        private bool m_classLevelsConfigured;

        /// <summary>
        /// The minimum level that the user is allowed to set. 
        /// For a document, this is 0.
        /// For a folder, this is the highest classification
        /// level among its contained entries (children cannot
        /// have greater classification than the folder).
        /// </summary>
        public int MinLevel
        {
            get
            {
                return m_minLevel;
            }
        }

        /// <summary>
        /// The maximum level that the user is allowed 
        /// to set. This is the parent folder's level
        /// (since children cannot have greater
        /// classification than the folder), or no limit
        /// when the parent folder has no level.
        /// </summary>
        public int MaxLevel
        {
            get
            {
                return m_maxLevel;
            }
        }

        /// <summary>
        /// The classification level of the parent folder
        /// </summary>
        public int ParentLevel
        {
            get
            {
                return m_pLevel;
            }
        }

        public bool DatabaseHasClassificationLevels
        {
            get
            {
                return m_classLevelsConfigured;
            }
        }

        /// <summary>
        /// Constructor for when an entry is being updated
        /// </summary>
        public ClassificationLevels(ILFEntry entry)
        {
            m_entry = entry;
            m_lfdb = m_entry.Database;
            m_allLevels = m_lfdb.GetAllClassificationLevels();
            m_classLevelsConfigured = m_allLevels.Count > 0;
            m_level = entry.ClassificationLevel;

            LFFolder pFolder = entry.ParentFolder;
            // A missing parent counts as level 0, which leaves the maximum unlimited.
            m_pLevel = pFolder != null ? pFolder.ClassificationLevel : 0;
            // Only an entry that is a folder counts as a folder.
            m_isFolder = (entry is ILFFolder);

            GetMinClassLevel();
            GetMaxClassLevel();
        }

        /// <summary>
        /// Construct for when a new entry is being created
        /// </summary>
        public ClassificationLevels(LFFolder parentFolder)
        {
            m_lfdb = parentFolder.Database;
            m_allLevels = m_lfdb.GetAllClassificationLevels();
            m_classLevelsConfigured = m_allLevels.Count > 0;
            m_pLevel = parentFolder.ClassificationLevel;

            GetMaxClassLevel();
        }

        /// <summary>
        /// Sets the minimum allowed classification level
        /// </summary>
        private void GetMinClassLevel()
        {
            if (m_isFolder)
            {
                ILFFolder f = m_entry as ILFFolder;

                LFEntryListingParams p = new LFEntryListingParamsClass();

                p.AddStandardColumn(Column_Type.COL_TYPE_CLASSIFICATION_LEVEL);

                LFEntryListing entries = f.GetEntryListing(p, int.MaxValue);
                for (int i = 1; i <= entries.RowCount; i++)
                {
                    object datum = entries.get_DatumByColType(i, Column_Type.COL_TYPE_CLASSIFICATION_LEVEL);
                    object docType = entries.get_DatumByColType(i, Column_Type.COL_TYPE_ENTRY_TYPE);
                    if (!(datum is DBNull))
                    {
                        // Entries with no level are skipped; the minimum becomes the highest level
                        // found among the folder's listed children.
                        m_minLevel = Math.Max(m_minLevel, Convert.ToInt32(datum));

                        // Only a child document that has a level blocks the None choice in
                        // PopulateControls.
                        if ((Entry_Type)docType == Entry_Type.LFENTRY_RECORD)
                        {
                            m_hasChildDoc = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the maximum allowed classification level
        /// </summary>
        private void GetMaxClassLevel()
        {
            if (m_pLevel > 0) // if the parent level is 0, set max level to unlimited.
            {
                m_maxLevel = m_pLevel;
            }
        }

        public void PopulateControls(DropDownList myClassSelect, HtmlGenericControl parentClassControl)
        {
            string noneString = StringTable.GetString("NONE");
            string parentClassString = noneString; // default "Parent Classification" value.
            ListItem selectedItem = null;
            // Add the 'None' item if MinLevel is 0, or
            // this is a folder without contained documents (so 0 is allowable)
            if ((m_minLevel == 0) || ((m_isFolder) && (!m_hasChildDoc)))
            {
                selectedItem = new ListItem(noneString, "0");
                myClassSelect.Items.Add(selectedItem);
            }

            // iterate all levels, add them as options
            foreach (LFClassificationLevel cl in m_allLevels)
            {
                string lName = cl.Name;
                int lLevel = cl.LevelNumber;

                // The parent's name is taken even for levels outside the allowed range.
                if (lLevel == m_pLevel)
                {
                    parentClassString = lName;
                }

                if ((lLevel >= m_minLevel)
                    && (lLevel <= m_maxLevel))
                {
                    ListItem item = new ListItem(lName, lLevel.ToString());
                    // For a new entry, m_entry is null and the parent's level is preselected.
                    if ((lLevel == m_level)
                        || ((m_entry == null) && (lLevel == m_pLevel))) // new entry case
                    {
                        selectedItem = item;
                    }

                    myClassSelect.Items.Add(item);
                }
            } // end foreach

            // This throws if neither None nor any matching level was added, such as when no level
            // is in range.
            myClassSelect.SelectedValue = selectedItem.Value;
            if (parentClassControl != null)
            {
                parentClassControl.InnerHtml = parentClassString;
            }
        }

        public static string GetHelpUrl()
        {
            return Configuration.GetHelpUrl("#ClassificationLevel.htm", "../");
        }
    }
}
