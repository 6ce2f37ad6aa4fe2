/*
 * Prepares the link dialog on load. It resolves the repository named in the repo request value
 * through the session's connection manager. It then either fetches an existing document link by id
 * or starts a new empty WebDocLink, and hands the result to the master page as DialogData with a
 * title key. Any failure is logged and rethrown with throw, which keeps the original stack trace.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class AddLink : AngularDialog
    {
        #region variables and properties
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }
        #endregion

        #region event handlers

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);

                bool edit = StringUtil.GetBooleanValue(Request["edit"], false);
                string strlinkId = Request["linkId"];

                Master.TitleKey = "MANAGEMENT_ADD_LINK";

                AddLink.DialogData dialogData = new AddLink.DialogData();
                // Edit mode needs both the edit flag and a non-empty linkId; an edit request
                // without a linkId falls through to the add path and keeps the add title.
                if (edit && !string.IsNullOrEmpty(strlinkId))
                {
                    IDocLink docLink = MetadataManagementHelper.GetDocLink(m_repo);
                    dialogData.Link = docLink.GetDocLinkById(strlinkId);
                    Master.TitleKey = "MANAGEMENT_LINK_PROPERTIES";
                }
                else
                {
                    dialogData.Link = new WebDocLink();
                }
                Master.DialogData = dialogData;
     
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
        
        /// <summary>
        /// Hides the base Master with a typed view; the cast throws InvalidCastException if the
        /// page's master is not an AngularMasterDialog.
        /// </summary>
        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)(base.Master);
            }
        }

        #endregion

        [Serializable]
        public class DialogData
        {
            public WebDocLink Link;
        }
    }
}
