/*
 * Prepares the Add or Edit Classification Level dialog. OnLoad resolves the repository named by
 * "repo", reads "edit" and "levelId", and picks the matching title. It then either loads the
 * existing level through the management helper or starts a blank one, and passes the level to the
 * master dialog as DialogData. Any error is logged and rethrown.
 */
using System;
using System.Security;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Management
{
    /// <summary>
    /// The code-behind class for the Add Classification Level dialog.
    /// </summary>
    public class AddClassificationLevel : Obnevio.WebAccess.AngularDialog
    {
        /// <summary>
        /// Kept on the instance, though in this class only OnLoad reads them.
        /// </summary>
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                this.RepositoryName = Request["repo"];
                this.m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(this.RepositoryName, false);
                bool edit = StringUtil.GetBooleanValue(Request["edit"], false);
                // -1 is the fallback when "levelId" is absent and stands for no chosen level.
                int classificationLevelId = StringUtil.GetIntValue(Request["levelId"], -1);

                // The title follows the edit flag alone, so edit=true without a levelId shows the
                // edit title over a blank level.
                Master.TitleKey = edit ? "MANAGEMENT_EDIT_CLASSIFICATION_LEVEL" : "MANAGEMENT_ADD_CLASSIFICATION_LEVEL";

                DialogData dialogData = new DialogData();

                // Loading needs both the edit flag and a real id. Otherwise a new, empty
                // WebClassificationLevel is sent.
                if (edit && classificationLevelId != -1)
                {
                    IClassificationLevel classificationLevelMgmt = WebAccess.Common.Management.MetadataManagementHelper.GetClassificationLevel(this.m_repo);
                    dialogData.Level = classificationLevelMgmt.GetClassificationLevel(classificationLevelId);
                }
                else
                {
                    dialogData.Level = new WebClassificationLevel();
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
        /// The Master dialog associated with this page.
        /// </summary>
        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        /// <summary>
        /// The data passed to this page to be read from the DOM.
        /// </summary>
        [Serializable]
        public class DialogData
        {
            /// <summary>
            /// The level that the client edits; empty for a new level.
            /// </summary>
            public WebClassificationLevel Level;
        }
    }
}
