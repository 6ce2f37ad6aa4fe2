/*
 * Fills the rename dialog for one entry. With a positive id "i", it opens the entry read-write and
 * sends its name as both the old and the new name in a dictionary to the Angular master page.
 * Without a valid id the dictionary goes out empty and no title is set.
 */
using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public class RenameDialog : AngularDialog
    {
        public string RepositoryName;
        public int EntryID;
        public string OldName;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                string titleKey;
                Dictionary<string, object> data = new System.Collections.Generic.Dictionary<string, object>();
                if (int.TryParse(Request.QueryString["i"], out EntryID) && EntryID > 0)
                {
                    RepositoryName = Request.QueryString["r"];
                    EntryID = int.Parse(Request.QueryString["i"]);
                    WARepository repoSession = ConnectionManager.GetRepositoryHelper(Page.Session, RepositoryName);

                    EntryInfo entry = repoSession.OpenEntries.GetEntry(EntryID, OpenOption.ReadWrite, ShortcutOption.NoPreference);
                    data["oldName"] = entry.Name;
                    // Names over 20 characters are cut to their first 16 plus "...", so a
                    // 25-character name shows as 19 characters in the title.
                    titleKey = entry.Name.Length > 20 ? entry.Name.Substring(0, 16) + "..." : entry.Name;
                    Master.TitleKey = string.Format(StringTable.GetString("RENAME_FORMATTER"), titleKey);
                    data["newName"] = entry.Name;
                }
                Master.DialogData = data;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
