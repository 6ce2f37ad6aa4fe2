/*
 * Builds the data for the start-business-process dialog from the query string values "r"
 * (repository), "eid" (entry ids) and "tab". For a single id it passes the entry through
 * EntryHelper.GetRealEntry to build a path prefixed with the repository name, and it looks up an
 * icon path. For several ids it shows a localized multiple-entries label and no icon. The path
 * goes to the Angular master page as dialog data, along with a title key and help URL.
 * CurrentSession is created lazily and needs RepositoryName, which OnLoad assigns before first
 * use.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public class BusinessProcess : AngularDialog
    {
        protected Session m_session;
        private WAUserSettings m_userSettingsObj;
        protected string BusinessProcessArray { get; set; }
        protected string EntryIds { get; set; }
        protected string EntryPath { get; set; }
        protected string EntryIcon { get; set; } 
        protected int SelectedTab { get; set; }

        protected bool IsDirty
        {
            get { return Request.QueryString["isDirty"] == "true"; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //for Tab
            SelectedTab = 0;
            // Only the exact value "1" selects the second tab; any other or absent value keeps tab
            // 0.
            if (Request.QueryString["tab"] == "1")
            {
                SelectedTab = 1;
            }

            RepositoryName = Request.QueryString["r"];
            EntryIds = Request.QueryString["eid"];
            // Ids may be separated by commas or semicolons, so "12;15" yields two elements.
            string[] lEntryArray = Request.QueryString["eid"].Split(',', ';');
            
            WARepository queryArgs = ConnectionManager.GetRepositoryHelper(this.Page.Session,
                                                        RepositoryName);

            // A trailing separator counts as a second element: "12," splits into ["12", ""] and
            // takes the multiple-entries branch.
            if (lEntryArray.Length < 2)
            {
                // This first touch of CurrentSession builds the session from RepositoryName, which
                // is assigned a few lines above.
                EntryInfo lEntryInfo = EntryHelper.GetRealEntry(Entry.GetEntryInfo(int.Parse(lEntryArray[0]), CurrentSession));
                EntryPath = RepositoryName + lEntryInfo.Path;
                EntryIcon = EntryHelper.GetIconPathFromEntry(queryArgs, int.Parse(lEntryArray[0]));
            }
            else
            {
                EntryPath = StringTable.GetString("MULTIPLE_ENTRIES_SELECTED") + ":";
                EntryIcon = "";
            }

            Master.DialogData = new Dictionary<string, object> { { "entryPath", EntryPath } };
            Master.TitleKey = "START_BP";
            Master.HelpFile = WAConfigHelper.GetHelpUrl("#BusinessProcesses.htm");
        }

        #region PUBLIC PROPERTY SECTION

        /// <summary>
        /// The session is cached in m_session after the first lookup, and the repository name is
        /// HTML-decoded before it is passed on.
        /// </summary>
        public Session CurrentSession
        {
            get
            {
                if (m_session == null)
                {
                    m_session = ConnectionManager.GetSessionHelper(WASession, Server.HtmlDecode(RepositoryName));
                }
                return m_session;
            }
        }

        public string RepositoryName
        {
            get;
            set;
        }

        #endregion

        public void SaveValues()
        {
        }

        public WAUserSettings UserSettings
        {
            get
            {
                return this.m_userSettingsObj;
            }
            set
            {
                this.m_userSettingsObj = value;
            }
        }

        /// <summary>
        /// Casting base.Master throws InvalidCastException if the page is bound to a master of
        /// another type.
        /// </summary>
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
    };
}
