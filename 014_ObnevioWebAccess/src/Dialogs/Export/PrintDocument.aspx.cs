/*
 * Prepares the Print dialog. It checks that the session has the print feature right and works out
 * whether an audit reason must be asked for. It then gives that flag and the title to the Angular
 * master dialog before running the base load.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Security;

using System.Windows;
using Brettle.Web.NeatUpload;

using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Controls;
using Obnevio.WebAccess.Controls91;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Export
{
    /// <summary>
    /// The code-behind class for the Print dialog.
    /// </summary>	
    public class PrintDocument : Obnevio.WebAccess.AngularDialog
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl MainForm;
        protected Obnevio.WebAccess.Controls91.WatermarkSelection Watermarks;

        protected override void OnLoad(EventArgs e)
        {
            string repoName = Request["r"];

            WARepository waRepo = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repoName, false);

            if (!waRepo.SessionAdapter.HasAllFeatureRights(FeatureRights.Print))
            {
                // Server.Transfer moves the request to the error page and ends this page's
                // execution, so the dialog data below is not built.
                Server.Transfer("~/Error.aspx?err=" + StringTable.GetString("ACTION_INSUFFICIENT_RIGHTS_ERROR"));
            }

            PrintDocument.DialogData dialogData = new PrintDocument.DialogData();
            dialogData.needsAuditReason = NeedsAuditReason(waRepo, AuditClasses.Export, AuditEventType.PrintDocument);
            Master.DialogData = dialogData;
            Master.TitleKey = Obnevio.WebAccess.Resources.StringTable.GetString("PRINT");

            // The base load runs last, after DialogData and the title are set.
            base.OnLoad (e);
        }

        protected bool NeedsAuditReason(WARepository repo, AuditClasses auditClass, AuditEventType auditEvent)
        {
            // True only when every bit of auditClass is set in the session's success audit mask
            // and at least one reason is configured for the event. A mask without the Export bit
            // gives false even when reasons exist.
            return (repo.SessionAdapter.SuccessAuditMask & auditClass) == auditClass && repo.GetAuditReasons(auditEvent).Count() > 0;
        }

        /// <summary>
        /// The Master dialog associated with this page.
        /// </summary>
        public new AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        /// <summary>
        /// Carries only the audit-reason flag to the master dialog.
        /// </summary>
        private class DialogData
        {
            public bool needsAuditReason;
        }
    }

}
