/*
 * Builds dialog data that grants both add and delete rights and passes it to the client through
 * the master page. After the base load, it sets the title key to MANAGE_FILE_TITLE; failures are
 * logged and rethrown.
 */
using System;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class UploadToBPMServer : AngularDialog
    {
        [Serializable]
        class DialogParams
        {
            public bool hasAddRight { get; set; }
            public bool hasDeleteRight { get; set; }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                DialogParams dpm = new DialogParams();
                
                dpm.hasAddRight = true;
                dpm.hasDeleteRight = true;

                Master.DialogData = dpm;
                // Set title
                Master.TitleKey = "MANAGE_FILE_TITLE";
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                throw;
            }
        }

    }
}
