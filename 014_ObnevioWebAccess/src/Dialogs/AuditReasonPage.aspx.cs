/*
 * Builds the data for an audit reason dialog. It reads the repository name ("r") and an audit
 * event name ("a") from the request, then resolves the event type. It loads the repository's audit
 * reasons for that event and hands them, as text and id pairs, to the Angular master dialog
 * together with a title key. A "ShareDocument" event is not matched by the enum parse here, so it
 * is carried as the number in AuditEventShareDocument and looked up as an Export for its reasons.
 * Any exception is logged and rethrown.
 */
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;

namespace Obnevio.WebAccess.Dialogs
{
    public class AuditReasonPage : AngularDialog
    {
        protected HtmlSelect ReasonDD;
        /// <summary>
        /// Cast into AuditEventType when the request names "ShareDocument", then compared against
        /// the cast event value to choose both the reason list and the title.
        /// </summary>
        const int AuditEventShareDocument = 151;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                string reponame = Request["r"];
                string auditEventType = Request["a"];

                WARepository repo = ConnectionManager.GetConnectionManager(Page.Session).GetRepositoryByName(reponame, false);

                AuditReasonPage.DialogData dialogData = new AuditReasonPage.DialogData();

                AuditEventType eventType;
                // Enum.TryParse is case-sensitive here and also accepts numeric text. A null or
                // unmatched name falls through to the ShareDocument check, and anything else ends
                // in ArgumentException.
                if (!Enum.TryParse(auditEventType, out eventType))
                {
                    if (string.Equals(auditEventType, "ShareDocument"))
                    {
                        eventType = (AuditEventType)AuditEventShareDocument;
                    }
                    else
                    {
                        throw new ArgumentException("Failed to parse audit reason.");
                    }
                }

                // The shared-document value is swapped for AuditEventType.Export only for this
                // lookup; the title choice below still treats it as sharing.
                foreach (AuditReason reason in repo.GetAuditReasons((int)eventType == AuditEventShareDocument
                                                                            ? AuditEventType.Export : eventType
                                                                    ))
                {
                    dialogData.reasons.Add(new KeyValuePair<string, int>(reason.ReasonText, reason.Id));
                }

                // Any non-empty isDelete value overrides the event-based title. Otherwise Print
                // and sharing get their own titles, and every other event, Export included, gets
                // the exporting title.
                if (string.IsNullOrEmpty(Request["isDelete"]))
                {
                    if (eventType == AuditEventType.Print)
                        Master.TitleKey = "AUDIT_REASON_PAGE_PRINTING_TITLE";
                    else if ((int)eventType == AuditEventShareDocument)
                        Master.TitleKey = "AUDIT_REASON_PAGE_SHARING_TITLE";
                    else
                        Master.TitleKey = "AUDIT_REASON_PAGE_EXPORTING_TITLE";
                }
                else
                {
                    Master.TitleKey = "AUDIT_REASON_DELETE_PAGE_TITLE";
                }

                Master.DialogData = dialogData; 
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                // throw; rethrows the same exception with its original stack trace after it has
                // been logged.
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

        class DialogData
        {
            public List<KeyValuePair<string, int>> reasons = new List<KeyValuePair<string, int>>();
        }
    }
}
