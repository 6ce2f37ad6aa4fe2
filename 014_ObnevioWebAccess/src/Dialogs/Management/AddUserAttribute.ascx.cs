/*
 * Prepares the user-attribute dialog on load. After resolving the repository from the repo request
 * value, it either looks up an existing account attribute through a TrusteeAttributeHandler, keyed
 * by both the id and name request values, or creates an empty WebAttributes. The result goes to
 * the master page as DialogData with a title key, and failures are logged and rethrown unchanged.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class AddUserAttribute : AngularDialog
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
                string strId = Request["id"];
                string name = Request["name"];
                Master.TitleKey = "MANAGEMENT_ADD_ATTRIBUTE";

                AddUserAttribute.DialogData dialogData = new AddUserAttribute.DialogData();
                // Only the id is checked for content; the name value is passed through as read, so
                // it is null when absent from the request.
                if (edit && !string.IsNullOrEmpty(strId))
                {
                    TrusteeAttributeHandler trusteeAttributeHandler = new TrusteeAttributeHandler(m_repo);
                    dialogData.Attribute = trusteeAttributeHandler.GetAccountAttributeByName(strId, name);
                    // The properties title replaces the add title only on the edit path.
                    Master.TitleKey = "MANAGEMENT_PROPERTIES";
                }
                else
                {
                    dialogData.Attribute = new WebAttributes();
                }

                Master.DialogData = dialogData;
            }            
            catch (Exception ex)
            {
                Obnevio.WebAccess.Common.Logger.LogImportantException(ex);
                throw;
            }
        }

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
            public WebAttributes Attribute;
        }
    }

}
