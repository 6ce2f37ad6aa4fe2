/*
 * Prepares the add-group dialog: a new WebLFGroup is wrapped in DialogData and placed on the
 * master page together with the add-group title key, and no existing group is read.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Resources;
using System;

namespace Obnevio.WebAccess.Dialogs.Management
{
    /// <summary>
    /// modal for tasks: Add Repository Groups
    /// </summary>
    public partial class AddRepositoryGroup : AngularDialog
    {
        /// <summary>
        /// Serializable wrapper whose Group field becomes the master page's DialogData content.
        /// </summary>
        [Serializable]
        public class DialogData
        {
            public WebLFGroup Group;
        }
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                RepositoryName = Request["repo"];
                // The repository is resolved from the repo query value through the session's
                // connection manager; any exception from the lookup lands in the catch below, is
                // logged and rethrown.
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);
                DialogData groupData = new DialogData();

                groupData.Group = new WebLFGroup();
                // A new group is always of type ObnevioGroup; nothing else is preset.
                groupData.Group.Type = WebTrusteeType.ObnevioGroup;                                

                Master.TitleKey = "MANAGEMENT_ADD_REPOSITORY_GROUP";

                Master.DialogData = groupData;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
