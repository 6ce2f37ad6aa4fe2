/*
 * Opens an entry picker rooted at a folder. The root id comes from "rootId" (default 1), the
 * repository from "r" and the title key from "tk". SetDialogData loads the root folder and passes
 * it, with the repository name, to the Angular master dialog.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs
{
    public class EntryPicker : AngularDialog
    {
        private string RepositoryName { get; set; }
        private string m_pageTitleKey;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                int rootId = 1;

                if (!string.IsNullOrEmpty(Request["rootId"]))
                {
                    // int.Parse throws on non-numeric text, and the catch logs and rethrows that
                    // exception.
                    rootId = int.Parse(Request["rootId"]);
                }

                RepositoryName = Request["r"];
                m_pageTitleKey = Request["tk"];
                SetDialogData(rootId);

                // "tk" is used as the title key exactly as sent; a missing value leaves the key
                // null.
                Master.TitleKey = m_pageTitleKey;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        private void SetDialogData(int rootId)
        {
            WARepository repository = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);
            FolderInfo folderInfo = Folder.GetFolderInfo(rootId, repository.Session);

            DialogData parms = new DialogData();

            parms.rootFolder = new RootFolder
            {
                name = folderInfo.Id == 1 ? repository.DisplayName : folderInfo.Name,
                id = folderInfo.Id,
                record = folderInfo.IsRecordFolder,
                type = (int)folderInfo.EntryType
            };

            parms.repository = RepositoryName;
            Master.DialogData = parms;
        }

        public new AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        [Serializable]
        private class DialogData
        {
            public string repository;
            public RootFolder rootFolder;
        }
    }
}
