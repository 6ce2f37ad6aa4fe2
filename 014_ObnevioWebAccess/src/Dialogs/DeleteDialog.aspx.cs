/*
 * Prepares the delete dialog for the repository named by "r". It sends whether the repository uses
 * a recycle bin, along with the numeric values of the finished and failed delete states, to the
 * Angular master dialog, then runs the base load. Failures are logged and rethrown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public class DeleteDialog : AngularDialog
    {
        protected ProgressBar progressBar;
        
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                WARepository repo = WASession.ConnectionManager.GetRepositoryByName(Request.QueryString["r"], false);
                // DeleteState members are cast to int, so any change to their values changes the
                // numbers placed in the dialog data.
                Master.DialogData = new DialogData
                {
                    recycleBinEnabled = repo.RepositoryOptions.UseRecycleBin,
                    finishedState = (int)DeleteState.FINISHED,
                    failedState = (int)DeleteState.FAILED
                };
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public new AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
        
        private class DialogData
        {
            public Boolean recycleBinEnabled { get; set; }
            public Int32 finishedState { get; set; }
            public Int32 failedState { get; set; }
        }
    }
}
