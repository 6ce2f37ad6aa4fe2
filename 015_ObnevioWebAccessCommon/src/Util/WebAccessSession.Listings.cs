using System;
using System.Collections.Generic;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Searches;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// What the older listing, search, clipboard and undo code (on LFSO91Lib) keeps per web app
    /// session: its searches, clipboard and undo lists, the column layouts of the signed-in
    /// repository, the listings and pages last shown, and the template fields looked up.
    /// </summary>
    public partial class WebAccessSession
    {
        private const string ColumnDisplayAttribute = "[XmlColumnDisplay]Data";

        private readonly object m_stateLock = new object();
        private readonly object m_activePagesLock = new object();
        private readonly object m_cachedFieldTypesLock = new object();
        private readonly Dictionary<string, Field_Type> m_cachedFieldTypes = new Dictionary<string, Field_Type>(StringComparer.OrdinalIgnoreCase);
        private UndoManager m_undoManager;
        private ClipboardManager m_clipboardManager;
        private SearchCache m_searchCache;
        private IXmlColumnDisplayCollection m_columnDisplay;

        public UndoManager UndoManager
        {
            get { lock (m_stateLock) { return m_undoManager ?? (m_undoManager = new UndoManager()); } }
        }

        public ClipboardManager ClipboardManager
        {
            get { lock (m_stateLock) { return m_clipboardManager ?? (m_clipboardManager = new ClipboardManager(this)); } }
        }

        /// <summary>The searches run through the older API in this session.</summary>
        public SearchCache SearchCache
        {
            get { lock (m_stateLock) { return m_searchCache ?? (m_searchCache = new SearchCache()); } }
        }

        /// <summary>
        /// The listing column layouts in the signed-in repository: the user's own
        /// ("[XmlColumnDisplay]Data") over Everyone's. Read once; UpdateColumnDisplay writes the
        /// user's back.
        /// </summary>
        public IXmlColumnDisplayCollection ColumnDisplay
        {
            get
            {
                lock (m_stateLock)
                {
                    if (m_columnDisplay == null)
                    {
                        UserSettings.UserSettings settings = ConnectionManager.GetLoggedInUserSettings();
                        string own = settings.GetAttribute(ColumnDisplayAttribute);
                        XmlAllColumnDisplays user = string.IsNullOrEmpty(own) ? new XmlAllColumnDisplays() : XmlAllColumnDisplays.FromUserAttributeString(own);
                        m_columnDisplay = new XmlEffectiveColumnDisplayCollection(user, settings.GetEveryAttributeColumnDisplay());
                    }
                    return m_columnDisplay;
                }
            }
        }

        /// <summary>Writes the user's column layouts (as changed through ColumnDisplay) to the repository.</summary>
        public void UpdateColumnDisplay()
        {
            IXmlColumnDisplayCollection columnDisplay = ColumnDisplay;
            UserSettings.UserSettings settings = ConnectionManager.GetLoggedInUserSettings();
            settings.SetXmlAttribute(ColumnDisplayAttribute, columnDisplay.ToUserAttributeString());
            settings.Update();
        }

        /// <summary>The folder listing last shown (its id is 0 until one is kept).</summary>
        public ActiveListingObject CurrentActiveListingObject { get; set; } =
            new ActiveListingObject(null, 0, 0, null, DateTime.MinValue, null, null, null, null);

        /// <summary>The search result listing last shown (its id is 0 until one is kept).</summary>
        public ActiveSearchListingObject CurrentActiveSearchListingObject { get; set; } =
            new ActiveSearchListingObject(null, null, 0, 0, 0, 0, 0, null, 0, null, false);

        /// <summary>The recycle bin listing last shown.</summary>
        public LFRecycleBinListing ActiveRecycleBinListing { get; set; }

        /// <summary>Guards ActivePages.</summary>
        public object ActivePagesLock
        {
            get { return m_activePagesLock; }
        }

        /// <summary>The pages of the document last opened in the viewer.</summary>
        public ActivePagesObject ActivePages { get; set; }

        public void ClearActivePages()
        {
            lock (m_activePagesLock)
            {
                ActivePages = null;
            }
        }

        /// <summary>Forgets the cached listing of one entry of a repository, so the next use reads it again.</summary>
        public void RemoveGenericEntryListing(string repositoryName, int entryId)
        {
            ConnectionManager.GetRepositoryByName(repositoryName, false).SingleEntryListingCache.RemoveGenericEntryListing(entryId);
        }

        /// <summary>A template field of the repository by name, or null when the repository has no such field.</summary>
        public ILFTemplateField RetrieveTemplateField(LFDatabase db, string fieldName)
        {
            try
            {
                return db.GetTemplateFieldByName(fieldName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Guards the dictionary of GetCachedFieldTypes.</summary>
        public object CachedFieldTypesLock
        {
            get { return m_cachedFieldTypesLock; }
        }

        /// <summary>The types of the template fields looked up in this session, by field name.</summary>
        public IDictionary<string, Field_Type> GetCachedFieldTypes()
        {
            return m_cachedFieldTypes;
        }
    }
}
