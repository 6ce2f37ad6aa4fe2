/*
 * Sets the rights dialog's title on load. When a fieldId request value is present, it switches to
 * the properties-security title and attaches an empty DialogData. Errors are logged and rethrown.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class Security : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                string fieldIdRequest = Request["fieldId"];

                Master.TitleKey = "MANAGEMENT_RIGHTS";

                Security.DialogData dialogData = new Security.DialogData();

                // Without fieldId the master's DialogData is never assigned here and the title
                // stays MANAGEMENT_RIGHTS; the fieldId value itself is only tested for presence.
                if (!string.IsNullOrEmpty(fieldIdRequest))
                {
                    Master.TitleKey = "MANAGEMENT_PROPERTIES_SECURITY";
                    Master.DialogData = dialogData;
                }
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

        [Serializable]
        public class DialogData
        {
        }
    }
}
