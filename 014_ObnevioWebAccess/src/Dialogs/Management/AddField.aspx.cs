/*
 * Sets the title for the create-field dialog. Only in edit mode does it switch to the properties
 * title and attach an empty DialogData.
 */
using Obnevio.WebAccess.Common;
using System;

namespace Obnevio.WebAccess.Dialogs.Management
{
    ///<summary>
    /// Modal for tasks: Create Fields
    /// </summary>
    public partial class AddField : AngularDialog
    {
        /// <summary>
        /// Carries no members, so in edit mode the master page receives an empty object.
        /// </summary>
        [Serializable]
        public class DialogData
        {

        }
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                bool isEdit = Common.StringUtil.GetBooleanValue(Request["edit"], false);
                string strTemplate = Request["field"];
                DialogData dialogData = new DialogData();
                Master.TitleKey = "MANAGEMENT_ADD_FIELD";

                // Outside edit mode Master.DialogData is left unassigned by this page.
                if (isEdit)
                {
                    Master.TitleKey = "MANAGEMENT_PROPERTIES";
                    Master.DialogData = dialogData;
                }

            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
